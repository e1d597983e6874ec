/*
 * Exercises Pilotage, which holds cotes with targets and measures, correctors, and a coefficient
 * matrix linking them. Update_ecart turns each cote's deviation into corrector values, with
 * options to filter small deviations, weight them, drop corrections under a minimum and solve
 * origin correctors first. Most tests start from Deux_cotes_deux_correcteurs and compare the
 * results with values worked by hand. Others cover importing a file into repetitions, the
 * write-then-read round trip through General, history and export, locking, context ordering,
 * removing the last cote or corrector, and how correctors are classed against the matrix.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EnregistrementIxsato;
using pilotage_inertiel;
using Xunit;

// The parts keep counters in static fields (ids, repetitions), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PilotageTests
{
    // Two cotes, two correctors: A = C1 + 0.5 C2, B = 2 C2.
    private static Pilotage Deux_cotes_deux_correcteurs()
    {
        // A fresh Pilotage for each caller, so tests that change options or minimums do not affect
        // one another.
        var p = new Pilotage();
        p.Add_cote("A");
        p.Add_cote("B");
        p.Get_cote("A").Cible = 10;
        p.Get_cote("B").Cible = 20;
        p.Get_cote("B").It = 2;
        p.Add_correcteur("C1");
        p.Add_correcteur("C2");
        // Row is the cote index and column the corrector index, matching A = C1 + 0.5 C2 and B = 2
        // C2; the empty formula leaves the typed value in force.
        p.UpdateMatriceValue(0, 0, 1, "");
        p.UpdateMatriceValue(0, 1, 0.5, "");
        p.UpdateMatriceValue(1, 1, 2, "");
        // Repetition 0 of each cote. Deviations are target minus measure: A gives 10 - 9.8 = 0.2,
        // B gives 20 - 20.3 = -0.3.
        p.Get_cote("A").Update_mesure(0, 9.8);
        p.Get_cote("B").Update_mesure(0, 20.3);
        return p;
    }

    [Fact]
    public void Update_ecart_solves_the_corrections_and_leaves_no_deviation()
    {
        Pilotage p = Deux_cotes_deux_correcteurs();

        // Two equations and two unknowns: B gives C2 = -0.3 / 2 = -0.15, then A gives C1 = 0.2 -
        // 0.5 × -0.15 = 0.275, so nothing is left after correction.
        Assert.True(p.Update_ecart());

        Assert.Equal(0.2, p.Get_cote("A").Get_ecart(), 9);
        Assert.Equal(0.275, p.Get_correcteur("C1").Correction, 9);
        Assert.Equal(-0.15, p.Get_correcteur("C2").Correction, 9);
        Assert.Equal(0, p.Get_cote("A").Get_ecart_apres_correction(), 9);
        Assert.Equal(0, p.Get_cote("B").Get_ecart_apres_correction(), 9);
    }

    [Fact]
    public void Update_ecart_drops_a_correction_under_its_minimum_and_solves_again_without_it()
    {
        Pilotage p = Deux_cotes_deux_correcteurs();
        // C2's first value of -0.15 is smaller than 0.2 in size, so it is set to 0 and C1 is
        // solved alone: A gives 0.2, and B keeps its whole -0.3.
        p.Get_correcteur("C2").Correction_min = 0.2;
        p.supprimer_petite_correction = true;

        p.Update_ecart();

        Assert.Equal(0, p.Get_correcteur("C2").Correction);
        Assert.Equal(0.2, p.Get_correcteur("C1").Correction, 9);
        Assert.Equal(-0.3, p.Get_cote("B").Get_ecart_apres_correction(), 9);

        // the re-solve keeps the origin corrector's first-pass share
        p.Get_correcteur("C2").Correction_min = 0;
        p.Get_correcteur("C2").Origine = true;
        // With C2 as origin, its first pass gives -0.04 and C1's share becomes 0.2 - 0.5 × -0.04 =
        // 0.22, which is under 0.3, so C1 is dropped.
        p.Get_correcteur("C1").Correction_min = 0.3;
        p.Update_ecart();
        Assert.Equal(0, p.Get_correcteur("C1").Correction);
        Assert.Equal((0.5 * 0.2 + 1 * -0.15) / (0.5 * 0.5 + 1 * 1), p.Get_correcteur("C2").Correction, 9);
    }

    [Fact]
    public void Update_ecart_filters_a_deviation_within_three_standard_errors()
    {
        // A: It 1, Cp 2 gives sigma 1/12 and a bound of 0.25 for one measure, so 0.2 is noise.
        Pilotage p = Deux_cotes_deux_correcteurs();
        // B then gets the same sigma as A, 2 / (6 × 4) = 1/12, and the same 0.25 bound; -0.3
        // exceeds it, so B keeps its deviation.
        p.Get_cote("B").Cp = 4;
        p.filtrage_ecart = true;

        p.Update_ecart();

        Assert.Equal(0, p.Get_cote("A").Get_ecart_filtre());
        Assert.Equal(-0.3, p.Get_cote("B").Get_ecart_filtre(), 9);
        // C2 = -0.3 / 2 = -0.15 from B; C1 then only cancels C2's effect on A: 0 - 0.5 × -0.15 =
        // 0.075.
        Assert.Equal(0.075, p.Get_correcteur("C1").Correction, 9);
        Assert.Equal(-0.15, p.Get_correcteur("C2").Correction, 9);

        p.filtrage_ecart = false;
        // With filtering off, the filtered deviation is the raw 0.2 again.
        p.Update_ecart();
        Assert.Equal(0.2, p.Get_cote("A").Get_ecart_filtre(), 9);
    }

    [Fact]
    public void Ponderation_weights_the_deviation_by_the_number_of_measures()
    {
        Pilotage p = Deux_cotes_deux_correcteurs();
        p.ponderation_reglage = true;

        p.Update_ecart();

        // With one measure per cote the weighted deviations come out halved: 0.2 gives 0.1 and
        // -0.3 gives -0.15.
        Assert.Equal(0.1, p.Get_cote("A").Get_ecart_filtre(), 9);
        Assert.Equal(-0.15, p.Get_cote("B").Get_ecart_filtre(), 9);
    }

    [Fact]
    public void Origin_correctors_are_solved_first_and_the_others_take_what_is_left()
    {
        Pilotage p = Deux_cotes_deux_correcteurs();
        p.Get_correcteur("C2").Origine = true;

        p.Update_ecart();

        // first pass: C2 alone on both cotes, weighted least squares
        double c2 = (0.5 * 0.2 + 1 * -0.15) / (0.5 * 0.5 + 1 * 1);
        // c2 = (0.1 - 0.15) / 1.25 = -0.04; the expected formula matches B's row scaled by 1 / It
        // = 1/2.
        Assert.Equal(c2, p.Get_correcteur("C2").Correction, 9);
        Assert.Equal(0.5 * c2, p.Get_cote("A").Get_ecart_apres_origine(), 9);
        // second pass: C1 on what is left, B gives no information on C1
        Assert.Equal(0.2 - 0.5 * c2, p.Get_correcteur("C1").Correction, 9);
    }

    [Fact]
    public void Import_file_reads_each_cote_from_its_context_cell_into_the_next_free_repetition()
    {
        var p = new Pilotage();
        p.Add_cote("A");
        p.Add_cote("B");
        p.Add_cote("C");
        Cote a = p.Get_cote("A"), b = p.Get_cote("B"), c = p.Get_cote("C");
        // Arguments are the zero-based row and column, shown back as a spreadsheet cell: row 1,
        // column 2 is C2, the cell holding 12.5.
        p.Set_import_coefficent(a, 1, 2);
        p.Set_import_coefficent(b, 2, 0);
        // Row 0, column 0 holds the header text nom, which is not a number, so C gets no valid
        // measure.
        p.Set_import_coefficent(c, 0, 0);
        string file = Path.GetTempFileName();
        File.WriteAllText(file, "nom;x;valeur\nA;1;12.5\n7.25;x\n");

        List<string[]> tableau = p.Import_file(file);

        // One string array per line of the file, three in all.
        Assert.Equal(3, tableau.Count);
        Assert.Equal(12.5, a.mesure.Get_valeur(0));
        Assert.Equal(12.5.ToString(), new Valeur(12.5).ToString());
        Assert.Equal(7.25, b.mesure.Get_valeur(0));
        Assert.Equal(0, c.Get_nb_mesure_valide());
        Assert.Equal("C2", p.Get_import_coefficent_address(a));

        // A second import fills the next free repetition, index 1, instead of overwriting index 0.
        p.Import_file(file);
        Assert.Equal(2, a.Get_nb_mesure_valide());
        Assert.Equal(12.5, a.mesure.Get_valeur(1));
    }

    [Fact]
    public void A_pil2_file_written_then_read_gives_the_same_pilotage()
    {
        Pilotage p = Deux_cotes_deux_correcteurs();
        p.nom = "essai";
        p.filtrage_beta = true;
        p.correction_origine = false;
        Correcteur c2 = p.Get_correcteur("C2");
        c2.Origine = true;
        c2.Description = "tour";
        c2.Correction_min = 0.01;
        c2.Set_correction_max(0.4);
        c2.Add_historique(new M_CT(new List<double> { 0.1, 0.2 }, "C_0", 1));
        var ctx = new Contexte("finition");
        p.Add_contexte_empty(ctx);
        ctx.Add_cote(p.Get_cote("B"), p);
        ctx.Add_correcteur(c2, p);
        // Row 3, column 27 is expected to read back as AB4, column 27 coming after Z at 25.
        ctx.Update_import_coefficent(p.Get_cote("B"), 3, 27);
        // Records the current measures as one control, so A's history gets 9.8 under context C_0
        // with that control's id.
        p.Add_historique();
        string file = Path.GetTempFileName();

        General.WriteFile(file, p);
        var q = new Pilotage();
        General.ReadFile(file, q);

        Assert.Equal("essai", q.nom);
        Assert.True(q.filtrage_beta);
        Assert.False(q.correction_origine);
        Assert.Equal(new[] { "A", "B" }, q.Get_all_cote().Select(c => c.Nom));
        Assert.Equal(2, q.Get_cote("B").It);
        Assert.Equal(20, q.Get_cote("B").Cible);
        Correcteur r2 = q.Get_correcteur("C2");
        Assert.True(r2.Origine);
        Assert.Equal("tour", r2.Description);
        Assert.Equal(0.01, r2.Correction_min);
        Assert.Equal(0.4, r2.Get_correction_max());
        Assert.Equal(new List<double> { 0.1, 0.2 }, r2.correction_cumulee_historique.Single().value_list);
        // C_0 is expected to be listed before the context added by the test.
        Assert.Equal(new[] { "C_0", "finition" }, q.Get_all_contexte().Select(c => c.nom));
        Contexte rctx = q.Get_contexte("finition");
        Assert.Equal(new[] { "B" }, rctx.get_all_cote().Select(c => c.Nom));
        Assert.Equal(new[] { "C2" }, rctx.Get_all_correcteur().Select(c => c.Nom));
        Assert.Equal("AB4", rctx.Get_import_coefficent_address(q.Get_cote("B")));
        Assert.Equal(2, q.Get_contexte("C_0").get_all_cote().Count);
        Assert.Equal(0.5, q.Get_matrice_value(q.Get_cote("A"), r2));
        Assert.Equal(0, q.Get_matrice_value(q.Get_cote("B"), q.Get_correcteur("C1")));
        // Control ids survive the round trip, so each cote's history line still points to its
        // control.
        Assert.Equal(p.controle_historique[0].id, q.controle_historique.Single().id);
        M_CT h = q.Get_cote("A").Get_historique().Single();
        Assert.Equal(new List<double> { 9.8 }, h.value_list);
        Assert.Equal(q.controle_historique[0].id, h.id);
        Assert.Equal("C_0", h.contexte);

        // a shorter header is read; a cote keeps the id it was saved with, which its history lines refer to
        File.WriteAllText(file, "ENTETE;;True;False;False;;a.xls;b.csv;4;piece\nX;;D;1;1;type1;2;;;0.33;5\nXHNID;;5;1;C_0;7.5;1\n");
        General.ReadFile(file, q);
        Assert.Equal("b.csv", q.export_csv_file);
        Assert.Equal(new List<double> { 7.5 }, q.Get_cote("D").Get_historique().Single().value_list);
    }

    [Fact]
    public void Add_historique_then_export_writes_one_row_per_control()
    {
        Pilotage p = Deux_cotes_deux_correcteurs();
        // The next assertion shows the measures emptied after recording, so A must be measured
        // again for a second control.
        p.Add_historique();
        Assert.Equal(0, p.Get_cote("A").Get_nb_mesure_valide());
        p.Get_cote("A").Update_mesure(0, 10.1);
        p.Add_historique();
        string file = Path.GetTempFileName();

        // The export puts Date and Contexte columns ahead of one column per cote.
        List<Caracteristique> export = p.Export_ixsato();
        EnregistrerIxsato.Enregistrer_ixsato(file, export);

        Assert.Equal(new[] { "Date", "Contexte", "A", "B" }, export.Select(c => c.Nom));
        Assert.Equal(9.5, export[2].Tolerance_min);
        string[] tableur = File.ReadAllLines(file).Where(l => l.StartsWith("TABLEUR")).ToArray();
        Assert.Equal(3, tableur.Length);
        Assert.Equal("TABLEUR;Date;Contexte;A;B", tableur[0]);
        Assert.EndsWith(";C_0;" + 9.8 + ";" + 20.3, tableur[1]);
        // The second control has no B measure, so its cell is empty and the row ends with the
        // separator.
        Assert.EndsWith(";C_0;" + 10.1 + ";", tableur[2]);
    }

    [Fact]
    public void Lock_needs_matching_passwords_blocks_changes_and_opens_only_with_the_password()
    {
        var p = new Pilotage();
        p.Add_cote("A");

        // A confirmation that differs from the password refuses the lock and leaves the pilotage
        // open.
        Assert.False(p.Verrouille_pilotage("secret", "secrte"));
        Assert.False(p.Est_verrouille());
        Assert.True(p.Verrouille_pilotage("secret", "secret"));

        // While locked, adding, inserting and deleting cotes change nothing, and Add_cote_atIndex
        // returns null.
        p.Add_cote("B");
        Assert.Null(p.Add_cote_atIndex(0));
        p.Delete_cote(0);
        Assert.Equal(new[] { "A" }, p.Get_all_cote().Select(c => c.Nom));

        // A wrong password leaves the lock in place; only the one given when locking opens it.
        Assert.False(p.Deverrouille_pilotage("autre"));
        Assert.True(p.Est_verrouille());
        Assert.True(p.Deverrouille_pilotage("secret"));
        Assert.Equal("cote_1", p.Add_cote_atIndex(0).Nom);
        Assert.Equal(new[] { "cote_1", "A" }, p.Get_all_cote().Select(c => c.Nom));
    }

    [Fact]
    public void A_context_keeps_the_global_order_and_ignores_duplicates()
    {
        var p = new Pilotage();
        p.Add_cote("A");
        p.Add_cote("B");
        p.Add_cote("C");
        var ctx = new Contexte("x");
        p.Add_contexte_empty(ctx);
        // C, then A, then A again, then null are added; the context lists A and C in the global
        // order, with no duplicate and no null.
        ctx.Add_cote(p.Get_cote("C"), p);
        ctx.Add_cote(p.Get_cote("A"), p);
        ctx.Add_cote(p.Get_cote("A"), p);
        ctx.Add_cote(null, p);
        Assert.Equal(new[] { "A", "C" }, ctx.get_all_cote().Select(c => c.Nom));

        // Moving C up from index 2 swaps it with B, which the context does not hold, so the
        // context's order stays A, C; moving it again from index 1 puts C before A.
        p.Monter_cote_atIndex(2);
        Assert.Equal(new[] { "A", "C" }, ctx.get_all_cote().Select(c => c.Nom));
        p.Monter_cote_atIndex(1);
        Assert.Equal(new[] { "C", "A" }, ctx.get_all_cote().Select(c => c.Nom));
        p.Descendre_cote_atIndex(0);
        Assert.Equal(new[] { "A", "C" }, ctx.get_all_cote().Select(c => c.Nom));

        // Row 0 and column 25 read back as Z1; a cote with no address gives an empty string.
        ctx.Update_import_coefficent(p.Get_cote("A"), 0, 25);
        Assert.Equal("Z1", ctx.Get_import_coefficent_address(p.Get_cote("A")));
        Assert.Equal("", ctx.Get_import_coefficent_address(p.Get_cote("C")));
        // Clear empties the context's cotes but keeps its name, which ToString still returns.
        ctx.Clear();
        Assert.Empty(ctx.get_all_cote());
        Assert.Equal("x", ctx.ToString());
    }

    // The pages' "-" buttons remove the last cote or corrector.
    [Fact]
    public void Removing_the_last_corrector_or_cote_takes_it_out_of_the_contexts_and_the_matrix()
    {
        var p = new Pilotage();
        p.Add_cote("A");
        p.Add_cote("B");
        p.Add_correcteur("K1");
        p.Add_correcteur("K3");
        // K1 acts on both cotes and K3 only on B, each with a coefficient of 1.
        p.UpdateMatriceValue(0, 0, 1, "");
        p.UpdateMatriceValue(1, 0, 1, "");
        p.UpdateMatriceValue(1, 1, 1, "");
        p.Get_cote("A").Update_mesure(0, -0.2);
        p.Get_cote("B").Update_mesure(0, -0.1);

        // With no argument the last corrector, K3, is removed from the contexts and the matrix.
        p.Delete_correcteur();
        p.Update_ecart();

        Assert.Equal(new[] { "K1" }, p.Get_contexte_correcteur().Select(c => c.Nom));
        // K1 alone on both cotes: least squares gives the mean of the deviations 0.2 and 0.1,
        // which is 0.15.
        Assert.Equal(0.15, p.Get_correcteur("K1").Correction, 9);
        p.Delete_cote();
        Assert.Equal(new[] { "A" }, p.Get_contexte_cote().Select(c => c.Nom));
        // After removing B, one matrix element remains: A with K1.
        Assert.Single(p.matrice_list);
    }

    // The matrix page: header colours and typed coefficients.
    [Fact]
    public void Correctors_are_classed_against_the_context_and_a_typed_value_replaces_the_formula()
    {
        Pilotage p = Deux_cotes_deux_correcteurs();
        Assert.Equal(Cause_erreur.correcteur_OK, p.Correcteur_sans_valeur(p.Get_correcteur("C1")));
        p.Add_correcteur("C3");
        Assert.Equal(Cause_erreur.correcteur_vide, p.Correcteur_sans_valeur(p.Get_correcteur("C3")));
        // A typed 2 with the formula =1+1; three correctors then have values for two cotes, and
        // the expected class is trop_correcteurs.
        p.UpdateMatrice(p.Get_cote("A"), p.Get_correcteur("C3"), 2, "=1+1");
        Assert.Equal(Cause_erreur.trop_correcteurs, p.Correcteur_sans_valeur(p.Get_correcteur("C3")));

        p.Delete_correcteur(p.Get_correcteur("C2"));
        // Without C2, C1 and C3 act only on A, with coefficients 1 and 2, so their columns are
        // proportional.
        Assert.Equal(Cause_erreur.correcteur_colineaire, p.Correcteur_sans_valeur(p.Get_correcteur("C3")));

        // A typed value with an empty formula replaces =1+1: the formula reads back empty and the
        // value is 5.
        p.UpdateMatrice(p.Get_cote("A"), p.Get_correcteur("C3"), 5, "");
        Assert.Equal("", p.Get_matrice_formula(p.Get_cote("A"), p.Get_correcteur("C3")));
        Assert.Equal(5, p.Get_matrice_value(p.Get_cote("A"), p.Get_correcteur("C3")));
    }
}
