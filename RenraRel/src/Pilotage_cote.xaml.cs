/*
 * Shows the measured dimensions and their deviations in a spreadsheet-style grid, and sends what
 * the user types or pastes into the Global.pilotage model. The ReoGrid control sits inside a
 * WindowsFormsHost, and its sheet events feed cell changes to update_data or delete_data, then to
 * Global.pilotage.Update_ecart. The model's correcteurChanged and ecartChanged events come back
 * through set_design and show_ecart, which redraw the grid. The shared init flag is raised while
 * the grid is rebuilt by code, so that those changes are not taken as user edits and column widths
 * are not saved. Columns depend on the repetition count n: 0 Cp, 1 tolerance, 2 target, 3 name,
 * 4..3+n measurements, 4+n deviation, 5+n and 8+n Ecart_Cell values, 6+n filtered, 7+n after
 * correction.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Forms;

using pilotage_inertiel;

namespace RenraRel
{
    public partial class Pilotage_cote : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Context menu for the grid; it holds a single paste entry.
        /// </summary>
        private ContextMenuStrip cmsDefault;
        unvell.ReoGrid.ReoGridControl grid;
        unvell.ReoGrid.Worksheet sheet;


        int checkbox_correcteur_row;   //indique la ligne ou il a y la case check box
        int correcteur_start_col;      //indique la colonne de début de la partie auto-correcteur
        /// <summary>
        /// True while the grid is changed by code; update_ecart and column_width_changed then do
        /// nothing.
        /// </summary>
        bool init;
        public Pilotage_cote()
        {
            InitializeComponent();
            grid = new unvell.ReoGrid.ReoGridControl();
            WindowsFormsHost host = new WindowsFormsHost();
            host.Child = grid;
            MainGrid.Children.Add(host);
            grid.DisableSettings(unvell.ReoGrid.WorkbookSettings.View_ShowHorScroll);
            sheet = grid.CurrentWorksheet;
            // The lambdas forward sheet events to the handlers below; RangeDataChanged also fires
            // on paste, so data_deleted handles filled cells as well as cleared ones.
            sheet.AfterCellEdit += (s, e) => after_cell_edit(s, e);
            sheet.AfterPaste += (s, e) => after_paste(s, e);
            sheet.ColumnsWidthChanged += (s, e) => column_width_changed(s, e);
            sheet.RangeDataChanged += (s, e) => data_deleted(s, e);
            sheet.Scaled += (s, e) => scaled(s, e);
            // Whenever the model's correction or deviation changes, the deviation columns are
            // redrawn; the measurement cells are left as they are.
            Global.pilotage.correcteurChanged += (e) => CorrecteurChanged(e);
            Global.pilotage.ecartChanged += (e) => EcartChanged(e);


            // Création du menu contextuel sur la ReGrid
            cmsDefault = new ContextMenuStrip();              

            #region Creation du menu contextuel
            // Item Coller
            cmsDefault.Items.Add("Coller", null, collerToolStripMenuItem_Click_1);
            #endregion

            // Affichage du menu contextuel
            grid.ContextMenuStrip = cmsDefault;
            // init stays raised while Update_ecart runs, so any ecartChanged redraw it causes
            // cannot trigger a second model update or a save of the column widths.
            init = true;
            sheet.SetSettings(unvell.ReoGrid.WorksheetSettings.View_ShowHeaders, Global.mwd.editMode);
            sheet.SetSettings(unvell.ReoGrid.WorksheetSettings.View_ShowRowHeader, true);
            if (!Global.pilotage.Update_ecart())
            {
                MessageBox.Show("Le systeme est impossible à résoudre");
            }
            init = false;
            // set_design must run before show_cote so that the row and column counts exist before
            // cells are written.
            set_design();
            show_cote();
        }

        private void CorrecteurChanged(CorrecteurChangedEventArgs e)
        {
            set_design();
            show_ecart();
        }

        private void EcartChanged(EcartChangedEventArgs e)
        {
            set_design();
            show_ecart();
        }

        /// <summary>
        /// Rebuilds the whole sheet from the model; Reset clears it first, so both the layout and
        /// the values are written again.
        /// </summary>
        public void Refresh()
        {
            init = true;
            sheet.Reset();
            set_design();
            show_cote();
            init = false;
        }

        /// <summary>
        /// Applies the layout: sizes, saved column widths, merges, colours, borders, striping and
        /// number format. Later style calls overwrite earlier ones on the cells they share, so the
        /// order of the blocks matters. The caller's init value is saved and restored, so a call
        /// from Refresh or the constructor keeps init raised.
        /// </summary>
        public void set_design()
        {
            bool i_save = init;
            init = true;
            sheet.SelectionForwardDirection = unvell.ReoGrid.SelectionForwardDirection.Down;
            // Reapplies the zoom that scaled stored in the model.
            sheet.ScaleFactor = Global.pilotage.zoom_pilotage_cote;
            checkbox_correcteur_row = 11 + Global.pilotage.Get_nb_repetition();
            correcteur_start_col = 10 + Global.pilotage.Get_nb_repetition();
            sheet.SetSettings(unvell.ReoGrid.WorksheetSettings.View_ShowColumnHeader, Global.mwd.editMode);
            sheet.SetSettings(unvell.ReoGrid.WorksheetSettings.View_ShowRowHeader, Global.mwd.editMode);
            sheet.SetSettings(unvell.ReoGrid.WorksheetSettings.Edit_DragSelectionToMoveCells, false);
            grid.SetSettings(unvell.ReoGrid.WorkbookSettings.View_ShowSheetTabControl, false);
            sheet.SetCols(9 + Global.pilotage.Get_nb_repetition());
            // Widths grow with the window: a width of 2400 at scale 1 gives 2, so the target
            // column becomes 140; a width of 900 gives 0.75, which Max raises to 1.
            double scale = Global.mwd.getWidth() / 1200d * Global.mwd.getScale();
            scale = Math.Max(scale, 1);
            // Widths of 0 hide the Cp and tolerance columns; their values are still written by
            // show_cote.
            sheet.ColumnHeaders[0].Width = 0; // Cp
            sheet.ColumnHeaders[1].Width = 0; // Valeur de la tolérance
            sheet.ColumnHeaders[2].Width = (ushort)(70*scale); // cible
            sheet.ColumnHeaders[3].Width = (ushort)(200* scale); // nom
            sheet.ColumnHeaders[6+ Global.pilotage.Get_nb_repetition()].Width = 0; //valeur de la colonne filtré
            // ColumnCount - 1 is column 8+n and ColumnCount - 4 is column 5+n, the two Ecart_Cell
            // columns.
            sheet.SetColumnsWidth(sheet.ColumnCount - 1, 1, (ushort)(150 * scale));
            sheet.SetColumnsWidth(sheet.ColumnCount - 4, 1, (ushort)(150 * scale));
            // Saved widths from save_design replace the defaults by index; entries past
            // ColumnCount are ignored.
            List<int> width_col = Global.pilotage.Get_taille_colonne_pilotage();
            int i = 0;
            foreach (int item in width_col)
            {
                if (i < sheet.ColumnCount)
                {
                    sheet.ColumnHeaders[i].Width = (ushort)item;
                }
                i++;
            }
            make_readOnlyCells();
            // The +1 leaves room for the title row; the sheet is as tall as the longer of the two
            // model lists.
            sheet.SetRows(Math.Max(Global.pilotage.Get_contexte_cote().Count + 1, Global.pilotage.Get_contexte_correcteur().Count + 1));
            // All cells become text first; precisionFormat at the end turns columns 4 and beyond
            // back into numbers.
            sheet.SetRangeDataFormat(unvell.ReoGrid.RangePosition.EntireRange, unvell.ReoGrid.DataFormat.CellDataFormatFlag.Text, null);
            // Merges the deviation title over columns 4+n and 5+n, and the after-correction title
            // over 7+n and 8+n.
            sheet.MergeRange(0, 4 + Global.pilotage.Get_nb_repetition(), 1, 2);
            sheet.MergeRange(0, 7 + Global.pilotage.Get_nb_repetition(), 1, 2);
            // In the SetRangeStyles calls the arguments are start row, start column, row count and
            // column count, and -1 means up to the end of the sheet.
            sheet.SetRangeStyles(0, 0, -1, 3, new unvell.ReoGrid.WorksheetRangeStyle()
            {
                Flag = unvell.ReoGrid.PlainStyleFlag.HorizontalAlign | unvell.ReoGrid.PlainStyleFlag.FontName,
                HAlign = unvell.ReoGrid.ReoGridHorAlign.Center,
                FontName = Global.police,
            }); //cp, tol, cible, nom        
            sheet.SetRangeStyles(0, 3, -1, 1, new unvell.ReoGrid.WorksheetRangeStyle()
            {
                Flag = unvell.ReoGrid.PlainStyleFlag.HorizontalAlign | unvell.ReoGrid.PlainStyleFlag.FontName,
                HAlign = unvell.ReoGrid.ReoGridHorAlign.Left,
                FontName = Global.police,
            }); //cp
            sheet.SetRangeStyles(0, 4, -1, -1, new unvell.ReoGrid.WorksheetRangeStyle()
            {
                Flag = unvell.ReoGrid.PlainStyleFlag.HorizontalAlign | unvell.ReoGrid.PlainStyleFlag.FontName,
                HAlign = unvell.ReoGrid.ReoGridHorAlign.Center,
                FontName = Global.police,
            }); //tol                 
            if (Global.pilotage.Get_contexte_correcteur().Count < Global.pilotage.Get_contexte_cote().Count)
            {   //protection pour cacher le tableau aud delà du nombre d'éléments
                // White text on a white background makes the cells below the last corrector row
                // blank.
                sheet.SetRangeStyles(Global.pilotage.Get_contexte_correcteur().Count + 1, 9 + Global.pilotage.Get_nb_repetition(), -1, -1,
                new unvell.ReoGrid.WorksheetRangeStyle()
                {
                    Flag = unvell.ReoGrid.PlainStyleFlag.BackColor |
                    unvell.ReoGrid.PlainStyleFlag.TextColor |
                    unvell.ReoGrid.PlainStyleFlag.FontStyleBold,
                    BackColor = Global.white,
                    TextColor = Global.white,
                    Bold = true,
                });
            }

            #region Titre
            // Title row colours: the whole row first, then from column 4 the measurement block,
            // then from 4+n, then from 9+n; each call repaints the tail of the one before.
            sheet.SetRangeStyles(0, 0, 1, -1,
             new unvell.ReoGrid.WorksheetRangeStyle()
             {
                 Flag = unvell.ReoGrid.PlainStyleFlag.BackColor | unvell.ReoGrid.PlainStyleFlag.TextColor | unvell.ReoGrid.PlainStyleFlag.FontStyleBold,
                 BackColor = Global.bleu_tiffany,
                 TextColor = Global.white,
                 Bold = false,
             });
            sheet.SetRangeStyles(0, 4, 1, -1,
               new unvell.ReoGrid.WorksheetRangeStyle()
               {
                   Flag = unvell.ReoGrid.PlainStyleFlag.BackColor | unvell.ReoGrid.PlainStyleFlag.TextColor | unvell.ReoGrid.PlainStyleFlag.FontStyleBold,
                   BackColor = Global.orange,
                   TextColor = Global.white,
                   Bold = false,
               });
            sheet.SetRangeStyles(0, 4 + Global.pilotage.Get_nb_repetition(), 1, -1,
               new unvell.ReoGrid.WorksheetRangeStyle()
               {
                   Flag = unvell.ReoGrid.PlainStyleFlag.BackColor | unvell.ReoGrid.PlainStyleFlag.TextColor | unvell.ReoGrid.PlainStyleFlag.FontStyleBold,
                   BackColor = Global.bleu_tiffany,
                   TextColor = Global.white,
                   Bold = false,
               });
            sheet.SetRangeStyles(0, 9 + Global.pilotage.Get_nb_repetition(), 1, -1,
               new unvell.ReoGrid.WorksheetRangeStyle()
               {
                   Flag = unvell.ReoGrid.PlainStyleFlag.BackColor | unvell.ReoGrid.PlainStyleFlag.TextColor | unvell.ReoGrid.PlainStyleFlag.FontStyleBold,
                   BackColor = Global.lapis_lazull,
                   TextColor = Global.white,
                   Bold = false,
               });

            #endregion
            #region bordure

            // Removes the outer and vertical lines, draws a solid line between every pair of rows,
            // then dotted lines around columns 4 to 6.
            sheet.SetRangeBorders(0, 0, -1, -1, unvell.ReoGrid.BorderPositions.Outside | unvell.ReoGrid.BorderPositions.InsideVertical,
              new unvell.ReoGrid.RangeBorderStyle() { Color = Global.transparent, Style = unvell.ReoGrid.BorderLineStyle.None });
            sheet.SetRangeBorders(0, 0, -1, -1, unvell.ReoGrid.BorderPositions.InsideHorizontal,
              new unvell.ReoGrid.RangeBorderStyle() { Color = Global.black, Style = unvell.ReoGrid.BorderLineStyle.Solid });
            sheet.SetRangeBorders(0, 4, -1, 3, unvell.ReoGrid.BorderPositions.Outside | unvell.ReoGrid.BorderPositions.InsideVertical,
               new unvell.ReoGrid.RangeBorderStyle() { Color = Global.black, Style = unvell.ReoGrid.BorderLineStyle.Dotted });
            #endregion
            //Zone de validation du correcteur
            sheet.SetRangeStyles(0, correcteur_start_col-1, -1, 1, new unvell.ReoGrid.WorksheetRangeStyle()
            {
                Flag = unvell.ReoGrid.PlainStyleFlag.BackColor | unvell.ReoGrid.PlainStyleFlag.TextColor | unvell.ReoGrid.PlainStyleFlag.FontStyleBold,
                BackColor = Global.white,
                TextColor = Global.white,
                Bold = false,
            });
      

            #region grisé alterné
            for (int row = 1; row <= Global.pilotage.Get_contexte_correcteur().Count; row++)
            {
                if (row % 2 == 0)
                {
                    sheet.SetRangeStyles(row, 10 + Global.pilotage.Get_nb_repetition(), 1, -1,
                      new unvell.ReoGrid.WorksheetRangeStyle()
                      {
                          Flag =  unvell.ReoGrid.PlainStyleFlag.BackColor,
                          BackColor = Global.gray_ellipse,
                      });
                }
            }
            // Stripes even rows, so row 2 is gray and row 1 is not. The ranges are columns 0 to
            // 4+n and 6+n to 7+n, so the Ecart_Cell columns 5+n and 8+n stay unshaded.
            for (int row = 1; row <= Global.pilotage.Get_contexte_cote().Count; row++)
            {
                if (row % 2 == 0)
                {
                    sheet.SetRangeStyles(row, 0, 1, 5 + Global.pilotage.Get_nb_repetition(),
                      new unvell.ReoGrid.WorksheetRangeStyle()
                      {
                          Flag =  unvell.ReoGrid.PlainStyleFlag.BackColor,
                          BackColor = Global.gray_ellipse,
                      });

                    sheet.SetRangeStyles(row, 6 + Global.pilotage.Get_nb_repetition(), 1, 2,
                      new unvell.ReoGrid.WorksheetRangeStyle()
                      {
                          Flag =  unvell.ReoGrid.PlainStyleFlag.BackColor,
                          BackColor = Global.gray_ellipse,
                      });

                }
            }
            #endregion

            // Example: getScale of 1.5 gives rows 45 high.
            sheet.SetRowsHeight(0, sheet.RowCount, (ushort)(30 * Global.mwd.getScale()));
            precisionFormat();
            grid.Refresh();
            init = i_save;
        }

        private void make_readOnlyCells()
        {
            for (int row = 0; row < sheet.RowCount; row++)
            {
                for (int col = 0; col < 3; col++)
                {
                }
            }
            for (int row = 0; row < sheet.RowCount; row++)
            {
                for (int col = 4 + Global.pilotage.Get_nb_repetition(); col < sheet.ColumnCount; col++)
                {
                }
            }
        }

        /// <summary>
        /// Pushes every pasted cell into the model. An empty cell throws on ToString and is skipped
        /// by the catch, so the rest of the range is still read.
        /// </summary>
        private void after_paste(object s, unvell.ReoGrid.Events.RangeEventArgs e)
        {
            for (int row = e.Range.StartPos.Row; row <= e.Range.EndPos.Row; row++)
            {
                for (int col = e.Range.StartPos.Col; col <= e.Range.EndPos.Col; col++)
                {
                    try
                    {
                        string value = sheet[row, col].ToString();
                        update_data(row, col, value);
                    }
                    catch (Exception) { }
                }
            }
            update_ecart();
        }

        /// <summary>
        /// Recomputes the model only for user changes; while init is true the call is skipped.
        /// </summary>
        private void update_ecart()
        {
            if (!init)
            {
                Global.pilotage.Update_ecart();
            }
        }

        private void data_deleted(object s, unvell.ReoGrid.Events.RangeEventArgs e)
        {
            for (int row = e.Range.StartPos.Row; row <= e.Range.EndPos.Row; row++)
            {
                for (int col = e.Range.StartPos.Col; col <= e.Range.EndPos.Col; col++)
                {
                    try
                    {
                        // A paste raises this event too: a filled cell is written as typed, only a
                        // cleared one is made invalid.
                        if (sheet[row, col] != null) update_data(row, col, sheet[row, col].ToString());
                        else delete_data(row, col);
                    }
                    catch (Exception) { }
                }
            }
            // Redraws the measurements so that cleared cells show as empty. Update_ecart has
            // already run once per cleared cell inside delete_data.
            show_cote();
        }

        /// <summary>
        /// Stores the zoom in the model so that set_design restores it after a rebuild.
        /// </summary>
        private void scaled(object s, EventArgs e)
        {
            Global.pilotage.zoom_pilotage_cote = sheet.ScaleFactor;
        }

        private void collerToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            sheet.Paste();
        }

        /// <summary>
        /// Convert.ToString turns a null value into an empty string, which update_data ignores;
        /// clearing a cell by editing is therefore not recorded here.
        /// </summary>
        private void after_cell_edit(object s, unvell.ReoGrid.Events.CellAfterEditEventArgs e)
        {
            update_data(e.Cell.Row, e.Cell.Column, Convert.ToString(e.NewData));
            update_ecart();
        }

        /// <summary>
        /// Only the measurement columns 4 to 3+n are used. Row 0 is the title, so row 3 and column
        /// 5 map to dimension 2 and measurement 1. Values that are empty or rejected by
        /// Global.PointVirgule are dropped, and an out-of-range dimension is swallowed by the
        /// catch.
        /// </summary>
        private void update_data(int row, int col, string v)
        {            
            try
            {
                if (col > 3 & col < 4 + Global.pilotage.Get_nb_repetition())
                {  // ce sont des colonnes de mesure                    
                    double d = 0;
                    if (v != "" && Global.PointVirgule(v.ToString(), out d))
                    {
                        int val_id = col - 4;
                        int cote_id = row - 1;
                        Global.pilotage.Get_contexte_cote(cote_id).Update_mesure(val_id, d);
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Uses the same cell-to-index mapping as update_data, but marks the measurement invalid
        /// instead of writing a number.
        /// </summary>
        private void delete_data(int row, int col)
        {
            try
            {   // ce sont des colonnes de mesure
                if (col > 3 & col < 4 + Global.pilotage.Get_nb_repetition())
                {  // ce sont des colonnes de mesure                                     
                    int val_id = col - 4;
                    int cote_id = row - 1;
                    Global.pilotage.Get_contexte_cote(cote_id).mesure.Update_value_invalid(val_id);
                }
            }
            catch (Exception) { }
            // Runs even when the cell was outside the measurement columns, but only has an effect
            // while init is false.
            update_ecart();
        }

        /// <summary>
        /// Writes titles, dimension data and measurements from Global.pilotage, then the deviation
        /// columns.
        /// </summary>
        private void show_cote()
        {
            //titre
            sheet[0, 2] = "Cible".ToUpper();
            sheet[0, 1] = "Tol".ToUpper();
            sheet[0, 0] = "Cp".ToUpper();
            sheet[0, 3] = "Nom".ToUpper();
            //valeur des cotes
            int n = 1;
            foreach (var item in Global.pilotage.Get_contexte_cote())
            {
                sheet[n, 2] = item.Cible;
                sheet[n, 1] = item.It;
                sheet[n, 0] = item.Cp;
                // The name cell joins the id and the name, for example "7 - Name".
                sheet[n, 3] = item.Id.ToString() + " - " + item.Nom;
                for (int i = 0; i < Global.pilotage.Get_nb_repetition(); i++)
                {
                    // Measurement titles X1..Xn are written inside the loop, so with no dimensions
                    // they stay empty.
                    sheet[0, 4 + i] = "X" + (i + 1).ToString();
                    if (item.mesure.Valide(i))
                    {
                        double value = item.mesure.Get_valeur(i);
                        // Stored rounded to four decimals; precisionFormat decides how many of
                        // them are shown.
                        sheet[n, 4 + i] = Math.Round(value, 4);
                    }
                    else
                    {
                        // Invalid measurements are shown as an empty cell.
                        sheet[n, 4 + i] = "";
                    }
                }
                n++;
            }

            show_ecart();
        }

        /// <summary>
        /// Only widths changed by the user are saved; the changes made by set_design itself are
        /// ignored through init.
        /// </summary>
        private void column_width_changed(object s, unvell.ReoGrid.Events.ColumnsWidthChangedEventArgs ex)
        {
            if (init)
            {
                return;
            }
            save_design();
        }

        /// <summary>
        /// Writes the deviation titles and, for each dimension, the raw, filtered and corrected
        /// deviations with their sign reversed.
        /// </summary>
        private void show_ecart()
        {
            sheet[0, 4 + Global.pilotage.Get_nb_repetition()] = "Ecart".ToUpper();
            sheet[0, 6 + Global.pilotage.Get_nb_repetition()] = "filtré".ToUpper();
            sheet[0, 7 + Global.pilotage.Get_nb_repetition()] = "après correction".ToUpper();
            //valeur des cotes
            int n = 1;
            foreach (var item in Global.pilotage.Get_contexte_cote())
            {                
                sheet[n, 4 + Global.pilotage.Get_nb_repetition()] = -Math.Round(item.Get_ecart(),4);
                sheet[n, 6 + Global.pilotage.Get_nb_repetition()] = -Math.Round(item.Get_ecart_filtre(),4);
                sheet[n, 7 + Global.pilotage.Get_nb_repetition()] = -Math.Round(item.Get_ecart_apres_correction(),4);
     
                {
                    // Each Ecart_Cell receives the same reversed deviation as the cell to its
                    // left, plus the tolerance, Cp and beta of that dimension.
                    Ecart_Cell e = new Ecart_Cell();
                    e.ecart = (float)-item.Get_ecart();
                    e.it = (float)item.It;
                    e.cp = (float)item.Cp;
                    e.beta = (float)(item.Filtre_beta);
                    sheet[n, 5 + Global.pilotage.Get_nb_repetition()] = e;

                }
                {
                    Ecart_Cell e = new Ecart_Cell();
                    e.ecart = (float)-item.Get_ecart_apres_correction();
                    e.it = (float)item.It;
                    e.cp = (float)item.Cp;
                    e.beta = (float)item.Filtre_beta;
                    sheet[n, 8 + Global.pilotage.Get_nb_repetition()] = e;
                }
                n++;
            }
        }

        /// <summary>
        /// Stores every column width in order, so set_design can restore them by index.
        /// </summary>
        public void save_design()
        {
            List<int> col_size = new List<int>();
            for (int col = 0; col < sheet.ColumnCount; col++)
            {
                int value = sheet.GetColumnWidth(col);
                col_size.Add(value);
            }
            Global.pilotage.Ajuste_taille_colonne_pilotage(col_size);
        }

        public void precisionFormat()
        {
            // Starts at column 4, so every measurement from X1 onward is a number; decimals come
            // from precision_format.
            sheet.SetRangeDataFormat(0, 4, -1, -1, unvell.ReoGrid.DataFormat.CellDataFormatFlag.Number, new unvell.ReoGrid.DataFormat.NumberDataFormatter.NumberFormatArgs() { DecimalPlaces = (short)Global.pilotage.precision_format, UseSeparator = true });
        }

        /// <summary>
        /// Rebuilds the layout because the column widths depend on the window width.
        /// </summary>
        private void MainGrid_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            set_design();
        }
    }
}
