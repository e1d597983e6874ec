/*
 * Lets the user shift the worksheet cell addresses from which coefficients are imported, row-wise
 * and column-wise, for every side of the current context. The dialog is built with a start row,
 * row count, start column and column count, which the window binds to. On validation one vertical
 * shift and then one horizontal shift are applied through Global.pilotage, and the window closes.
 */
namespace RenraRel
{
	using pilotage_inertiel;
	using System.Windows;

	public partial class Configure_import_decalage
	{
		public int ligne_depart { get; set; }
		public int nb_ligne { get; set; }
		public int colonne_depart { get; set; }
		public int nb_colonne { get; set; }

		public Configure_import_decalage(int debutlig, int nblig, int debutcol, int nbcol)
		{
			this.ligne_depart = debutlig;
			this.nb_ligne = nblig;
			this.colonne_depart = debutcol;
			this.nb_colonne = nbcol;
			// DataContext is set before InitializeComponent so the bindings created from the
			// markup already find these four properties.
			this.DataContext = this;
			this.InitializeComponent();
		}

		/// <summary>
		/// Only sides whose import row is at or past debut move; e.g. row 10 with debut 5 and
		/// nombre 3 becomes 7, while row 4 stays put.
		/// </summary>
		private void décalerLadresseVersLeHaut(int debut, int nombre)
		{
			int i = 0;
			foreach (Cote c in Global.pilotage.Get_contexte_cote())
			{
				if (Global.pilotage.Get_current_contexte().Get_import_coefficent_row(c) >= debut)
				{
					// The column is read back unchanged, so only the row moves.
					Global.pilotage.Set_import_coefficent(c, Global.pilotage.Get_current_contexte().Get_import_coefficent_row(c) - nombre, Global.pilotage.Get_current_contexte().Get_import_coefficent_col(c));
				}
				i++;
			}
		}

		/// <summary>
		/// Same selection rule as the upward shift, but the row grows: row 10, debut 5, nombre 3
		/// gives 13.
		/// </summary>
		private void décalerLadresseVersLeBas(int debut, int nombre)
		{
			int i = 0;
			foreach (Cote c in Global.pilotage.Get_contexte_cote())
			{
				if (Global.pilotage.Get_current_contexte().Get_import_coefficent_row(c) >= debut)
				{
					Global.pilotage.Set_import_coefficent(c, Global.pilotage.Get_current_contexte().Get_import_coefficent_row(c) + nombre, Global.pilotage.Get_current_contexte().Get_import_coefficent_col(c));
				}
				i++;
			}
		}

		/// <summary>
		/// Here the selection and the shift act on the column, and the row is passed through as it
		/// is.
		/// </summary>
		private void décalerLadresseVerslaDroite(int debut, int nombre)
		{
			int i = 0;
			foreach (Cote c in Global.pilotage.Get_contexte_cote())
			{
				if (Global.pilotage.Get_current_contexte().Get_import_coefficent_col(c) >= debut)
				{
					Global.pilotage.Set_import_coefficent( c, Global.pilotage.Get_current_contexte().Get_import_coefficent_row(c), Global.pilotage.Get_current_contexte().Get_import_coefficent_col(c) + nombre);
				}
				i++;
			}
		}

		/// <summary>
		/// Column 8 with debut 6 and nombre 2 becomes 6; columns below debut are untouched.
		/// </summary>
		private void décalerLadresseVerslaGauche(int debut, int nombre)
		{
			int i = 0;
			foreach (Cote c in Global.pilotage.Get_contexte_cote())
			{
				if (Global.pilotage.Get_current_contexte().Get_import_coefficent_col(c) >= debut)
				{
					Global.pilotage.Set_import_coefficent(c, Global.pilotage.Get_current_contexte().Get_import_coefficent_row(c), Global.pilotage.Get_current_contexte().Get_import_coefficent_col(c) - nombre);
				}
				i++;
			}
		}

		/// <summary>
		/// Both axes are always shifted: the haut box picks up or down, and the droite box picks
		/// right or left.
		/// </summary>
		private void valider_Click(object sender, RoutedEventArgs e)
		{
			if (this.haut.IsChecked.Value)
			{
				this.décalerLadresseVersLeHaut(this.ligne_depart, this.nb_ligne);
			}
			else
			{
				this.décalerLadresseVersLeBas(this.ligne_depart, this.nb_ligne);
			}
			// The horizontal shift runs after the vertical one and reads each side's row again, so
			// it keeps the row just written.
			if (this.droite.IsChecked.Value)
			{
				this.décalerLadresseVerslaDroite(this.colonne_depart, this.nb_colonne);
			}
			else
			{
				this.décalerLadresseVerslaGauche(this.colonne_depart, this.nb_colonne);
			}
			this.Close();
		}
	}
}
