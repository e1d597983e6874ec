/*
 * Lets the user set the number of cotes, pick, add or remove the current context and toggle edit
 * mode, passing each change to Global.pilotage. The cote and context lists are bound through the
 * control itself as data context, and refresh updates their views, the selector, the count box and
 * the embedded grid. The grid gets this control as its owner and calls refresh_simple back after
 * each of its own refreshes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using pilotage_inertiel;

namespace RenraRel
{
    /// <summary>
    /// Logique d'interaction pour Cote_control.xaml
    /// </summary>
    public partial class Cote_control : UserControl
    {
        public List<Cote> cote_list { get; set; }

        public List<Contexte> contexte_list { get; set; }

        public Cote_control()
        {
            // Data context and lists are set before InitializeComponent, so the XAML bindings find
            // them when they are created.
            this.DataContext = this;
            cote_list = Global.pilotage.Get_all_cote();
            contexte_list = Global.pilotage.Get_all_contexte();
            InitializeComponent();

            // Gives the grid its owner before refresh, which ends in the grid's Refresh calling
            // back into this control.
            cote_reogrid.cc = this;

            edit_mode.IsChecked = Global.mwd.editMode;

            refresh();
        }

        private void refresh() {
            // The lists are shared with pilotage, so their views are refreshed to show items added
            // or removed there.
            System.Windows.Data.CollectionViewSource.GetDefaultView(cote_list).Refresh();
            System.Windows.Data.CollectionViewSource.GetDefaultView(contexte_list).Refresh();
            refresh_simple();
            cote_reogrid.Refresh();
        }

        public void refresh_contexte() {
            System.Windows.Data.CollectionViewSource.GetDefaultView(contexte_list).Refresh();
            this.cbx.SelectedItem = Global.pilotage.Get_current_contexte();
        }

        public void refresh_simple()
        {
            this.cbx.SelectedItem = Global.pilotage.Get_current_contexte();
            this.txtNum.Text = cote_list.Count.ToString();
        }

        private void cmdUp_Click(object sender, RoutedEventArgs e)
        {
            Global.pilotage.Add_cote();
            refresh();
        }
        private void cmdDown_Click(object sender, RoutedEventArgs e)
        {
            Global.pilotage.Delete_cote();
            refresh();
        }
        private void txtNum_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Double.MaxValue is taken as no readable number, and then the count is left
            // unchanged.
            double i = Global.PointVirgule(txtNum.Text);
            if (i != double.MaxValue)
            {
                // The fractional part is dropped: 3.7 sets three cotes.
                Global.pilotage.Set_nb_cote((int)i);
            }
            refresh();
        }
        private void cbx_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cbx = (ComboBox)sender;
            Contexte c = (Contexte)cbx.SelectedItem;

            // Makes the selected context current in pilotage before everything is redrawn.
            Global.pilotage.Change_contexte(c);
            refresh();
        }

        void Check_Checked(Object sender, RoutedEventArgs e)
        {
            // Edit mode is global; refresh redraws the grid with headers shown or hidden to match.
            Global.mwd.editMode = true;
            refresh();
        }

        void Check_Unloaded(Object sender, RoutedEventArgs e)
        {
        }

        void Check_Unchecked(Object sender, RoutedEventArgs e)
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
}
