/*
 * Provides the panel that manages correctors and contexts: the corrector count, the
 * current-context combo box, edit mode and the add/delete commands. Each handler asks
 * Global.pilotage to change its state, then calls refresh. refresh fetches both lists again,
 * refreshes the context view, rewrites the count and selection, and redraws the grid. The grid
 * holds a back-reference to this control and raises contexteChanged, which updates only the combo
 * box and the count.
 */
namespace RenraRel
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;
    using pilotage_inertiel;
    using System.Collections.Generic;

    public partial class Correcteur_control : UserControl
	{
		public List<Correcteur> correcteur_list { get; set; }
		public List<Contexte> contexte_list { get; set; }
		public Correcteur_control()
		{
            this.DataContext = this;
            contexte_list = Global.pilotage.Get_all_contexte();
            correcteur_list = Global.pilotage.Get_all_correcteur();
            this.InitializeComponent();
            // The grid gets this control as a back-reference before its event is hooked.
            this.correcteur_reogrid.cc = this;
            this.correcteur_reogrid.contexteChanged += (ContexteChangedEventArgs e) =>
            {
                ContexteChanged(e);
            };
            // The constructor ends with a full refresh, so the count, the selection and the grid
            // match pilotage from the start.
            refresh();
		}

		private void refresh()
		{
			// Both lists are fetched again because the pilotage calls before refresh may have
			// added or removed items.
			contexte_list = Global.pilotage.Get_all_contexte();
            correcteur_list = Global.pilotage.Get_all_correcteur();
            CollectionViewSource.GetDefaultView(this.contexte_list).Refresh();
			refresh_simple();
            this.correcteur_reogrid.Refresh();
		}

        public void ContexteChanged(ContexteChangedEventArgs e)
        {
            // The grid is not redrawn here, since it is the grid that raised the change.
            CollectionViewSource.GetDefaultView(this.contexte_list).Refresh();
            refresh_simple();
        }

		public void refresh_simple()
		{
			// Failures are swallowed, for example when there is no current contexte and
			// SelectedItem is null; the count is written first, so it is kept up to date.
			try
			{
				this.txtNum.Text = correcteur_list.Count + "";
				this.cbx.SelectedItem = Global.pilotage.Get_current_contexte();
				this.cbx.Text = this.cbx.SelectedItem.ToString();
			}
			catch (Exception)
			{
			}
		}

		private void cmdUp_Click(object sender, RoutedEventArgs e)
		{
			Global.pilotage.Add_correcteur();
			refresh();
		}

		private void cmdDown_Click(object sender, RoutedEventArgs e)
		{			
			Global.pilotage.Delete_correcteur();
			refresh();
		}

		private void txtNum_TextChanged(object sender, TextChangedEventArgs e)
		{
			// A result of double.MaxValue is treated as unparsable text and leaves the count
			// unchanged; otherwise the cast truncates, so 3.7 gives 3.
			double num = Global.PointVirgule(this.txtNum.Text);
			if (num != double.MaxValue)
			{
				Global.pilotage.Set_nb_correcteur((int)num);
			}
			refresh();
		}

		private void cbx_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			ComboBox cmbo = (ComboBox)sender;
			Contexte c = (Contexte)cmbo.SelectedItem;
			Global.pilotage.Change_contexte(c);
			refresh();
		}

		private void Check_Checked(object sender, RoutedEventArgs e)
		{
			// The edit flag lives on Global.mwd, not on this control.
			Global.mwd.editMode = true;
			refresh();
		}

		private void Check_Unchecked(object sender, RoutedEventArgs e)
		{
			Global.mwd.editMode = false;
			refresh();
		}

		private void addContexte_Click(object sender, RoutedEventArgs e)
		{
			Global.pilotage.Add_contexte();
			refresh();
		}

		private void deleteContexte_Click(object sender, RoutedEventArgs e)
		{
			Global.pilotage.Delete_current_contexte();
			refresh();
		}
	}

	/// <summary>
	/// Carries no data; the event only signals that the context changed.
	/// </summary>
	public class ContexteChangedEventArgs : EventArgs
	{
		public ContexteChangedEventArgs()
		{
		}
	}
}
