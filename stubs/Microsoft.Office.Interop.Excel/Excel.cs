// Stand-in for the Excel host (Microsoft.Office.Interop.Excel) that the program's export drives: no
// Excel runs here, so the workbooks only hold the cells they are given. Members the program calls.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlVAlign { xlVAlignBottom, xlVAlignCenter, xlVAlignTop }

    public class Application
    {
        public bool Visible { get; set; }
        public bool UserControl { get; set; }
        public Workbooks Workbooks { get; } = new Workbooks();
    }

    public class Workbooks : List<_Workbook>
    {
        /// <summary>A new workbook; the template, when one is named, is not read by the stand-in.</summary>
        public _Workbook Add(object template)
        {
            var workbook = new _Workbook();
            base.Add(workbook);
            return workbook;
        }
    }

    public class _Workbook
    {
        public _Workbook()
        {
            Worksheets.Add();
        }

        public Sheets Worksheets { get; } = new Sheets();

        /// <summary>
        /// This is always the first sheet, whereas in Excel the active sheet may be any other one.
        /// </summary>
        public _Worksheet ActiveSheet => Worksheets[0];
    }

    public class Sheets : List<_Worksheet>
    {
        public _Worksheet Add()
        {
            var sheet = new _Worksheet();
            Add(sheet);
            return sheet;
        }
    }

    public class _Worksheet
    {
        internal readonly Dictionary<long, object> valeurs = new Dictionary<long, object>();

        public _Worksheet()
        {
            Cells = new Range(this, 1, 1, 1, 1);
        }

        /// <summary>Cells[row, column], 1-based.</summary>
        public Range Cells { get; }

        /// <summary>The range between two A1 addresses.</summary>
        public Range get_Range(string cell1, string cell2)
        {
            int r1, c1, r2, c2;
            Adresse(cell1, out r1, out c1);
            Adresse(cell2, out r2, out c2);
            return new Range(this, r1, c1, r2, c2);
        }

        private static void Adresse(string a1, out int row, out int col)
        {
            int i = 0;
            col = 0;
            for (; i < a1.Length && char.IsLetter(a1[i]); i++)
                col = col * 26 + char.ToUpperInvariant(a1[i]) - 'A' + 1;
            row = int.Parse(a1.Substring(i));
        }
    }

    public class Range
    {
        private readonly _Worksheet sheet;
        private readonly int row1, col1, row2, col2;

        internal Range(_Worksheet sheet, int row1, int col1, int row2, int col2)
        {
            this.sheet = sheet;
            this.row1 = row1;
            this.col1 = col1;
            this.row2 = row2;
            this.col2 = col2;
        }

        private static long Cle(int row, int col)
        {
            return ((long)row << 32) + col;
        }

        public object this[int row, int col]
        {
            // This gives back the stored value rather than a Range as Excel does, and the row and
            // column count from the sheet's first cell instead of from this range's top-left cell.
            get
            {
                object value;
                sheet.valeurs.TryGetValue(Cle(row, col), out value);
                return value;
            }
            set { sheet.valeurs[Cle(row, col)] = value; }
        }

        public Font Font { get; } = new Font();

        public XlVAlign VerticalAlignment { get; set; }

        /// <summary>Setting a two-dimensional array fills the range from its top-left cell.</summary>
        public object Value2
        {
            get { return this[row1, col1]; }
            set
            {
                var tableau = value as System.Array;
                if (tableau == null || tableau.Rank != 2)
                {
                    // A value that is not a two-dimensional array goes into the top-left cell
                    // only, while Excel writes it to every cell of the range.
                    this[row1, col1] = value;
                    return;
                }
                for (int i = 0; i < tableau.GetLength(0) && row1 + i <= row2; i++)
                    for (int j = 0; j < tableau.GetLength(1) && col1 + j <= col2; j++)
                        this[row1 + i, col1 + j] = tableau.GetValue(i, j);
            }
        }

        public Range EntireColumn => this;

        /// <summary>Column widths are not kept by the stand-in.</summary>
        public void AutoFit()
        {
        }
    }

    public class Font
    {
        public bool Bold { get; set; }
    }
}
