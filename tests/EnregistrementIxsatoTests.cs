/*
 * Writes two characteristics with Enregistrer_ixsato into a temporary file and checks every line
 * it produces: version, a header carrying the file path, a row of names, one row per value index,
 * and a variables line.
 */
using System.Collections.Generic;
using System.IO;
using EnregistrementIxsato;
using Xunit;

public class EnregistrementIxsatoTests
{
    [Fact]
    public void Enregistrer_ixsato_writes_header_table_and_variables_with_empty_cells_for_missing_values()
    {
        var a = new Caracteristique("A");
        a.Add(new List<string> { "1", "2" });
        a.Add("3");
        // The semicolon in this name would split a field, and the expected output shows it dropped
        // as Bx.
        var b = new Caracteristique("B;x");
        b.Add("5");
        string file = Path.GetTempFileName();

        EnregistrerIxsato.Enregistrer_ixsato(file, new List<Caracteristique> { a, b });

        string[] lines = File.ReadAllLines(file);
        Assert.Equal(6, lines.Length);
        Assert.Equal("VERSION;1.1", lines[0]);
        Assert.Equal("ENTETE;Nom du projet;" + file + ";200;5000", lines[1]);
        Assert.Equal("TABLEUR;A;;Bx", lines[2]);
        Assert.Equal("TABLEUR;1;2;5", lines[3]);
        // A's second addition is a single value, so its repetition cell and B's cell both stay
        // empty.
        Assert.Equal("TABLEUR;3;;", lines[4]);
        string[] variables = lines[5].Split(';');
        Assert.Equal("VARIABLES", variables[0]);
        Assert.Equal("3", variables[1]);
        // three column definitions of 14 fields: A, a blank repetition column, then B
        Assert.Equal(2 + 3 * 14, variables.Length);
        Assert.Equal("A", variables[3]);
        Assert.Equal("2", variables[7]);
        Assert.Equal("i", variables[17]);
        Assert.Equal("Bx", variables[31]);
    }
}
