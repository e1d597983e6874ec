// Stand-in for the ReoGrid spreadsheet control (a renderer not served here): it keeps the cell data,
// counts and sizes the pages set, so they can be read back; styles, borders, formats and settings are
// taken and not kept. It neither draws nor takes input, so no edit, paste or mouse event is ever raised.
using System;
using System.Collections.Generic;
using unvell.ReoGrid.CellTypes;
using unvell.ReoGrid.DataFormat;
using unvell.ReoGrid.Events;

namespace unvell.ReoGrid
{
    public class ReoGridControl : System.Windows.Forms.Control
    {
        public Worksheet CurrentWorksheet { get; } = new Worksheet();

        public System.Windows.Forms.ContextMenuStrip LeadHeaderContextMenuStrip { get; set; }
        public System.Windows.Forms.ContextMenuStrip RowHeaderContextMenuStrip { get; set; }
        public System.Windows.Forms.ContextMenuStrip SheetTabContextMenuStrip { get; set; }
        public string Script { get; set; }
        public bool SheetTabNewButtonVisible { get; set; }
        public int SheetTabWidth { get; set; }

        public void SetSettings(WorkbookSettings setting, bool value)
        {
        }

        public void DisableSettings(WorkbookSettings setting)
        {
        }

        /// <summary>
        /// Undo and Redo are empty here: no edit is recorded, so they change nothing.
        /// </summary>
        public void Undo()
        {
        }

        public void Redo()
        {
        }
    }

    public class Cell
    {
        internal Cell(Worksheet worksheet, int row, int column)
        {
            Worksheet = worksheet;
            Row = row;
            Column = column;
        }

        public Worksheet Worksheet { get; }
        public int Row { get; }
        public int Column { get; }
        public object Data { get; set; }
        /// <summary>The text of the data; formulas are kept but not evaluated.</summary>
        public string DisplayText => Data?.ToString() ?? "";
        /// <summary>
        /// Formula is kept apart from Data: setting it neither computes nor changes Data, whereas
        /// ReoGrid evaluates a formula into the cell's value.
        /// </summary>
        public string Formula { get; set; }
        public bool IsReadOnly { get; set; }
    }

    public class ColumnHeader
    {
        public ushort Width { get; set; } = 70;
    }

    public class RowHeader
    {
        public ushort Height { get; set; } = 20;
    }

    /// <summary>The sheet's ranges, by [row, col, rows, cols].</summary>
    public class RangeCollection
    {
        private readonly Worksheet sheet;

        internal RangeCollection(Worksheet sheet)
        {
            this.sheet = sheet;
        }

        public ReferenceRange this[int row, int col, int rows, int cols]
        {
            get { return new ReferenceRange(sheet, new RangePosition(row, col, rows, cols)); }
        }
    }

    /// <summary>A range of the sheet; setting IsReadonly sets it on each of its cells.</summary>
    public class ReferenceRange
    {
        private readonly Worksheet sheet;
        private readonly RangePosition range;

        internal ReferenceRange(Worksheet sheet, RangePosition range)
        {
            this.sheet = sheet;
            this.range = range;
        }

        public bool IsReadonly
        {
            set { sheet.ForEachCell(range, cell => cell.IsReadOnly = value); }
        }
    }

    public class Worksheet
    {
        private readonly Dictionary<CellPosition, Cell> cells = new Dictionary<CellPosition, Cell>();

        public Worksheet()
        {
            Reset();
        }

        public List<ColumnHeader> ColumnHeaders { get; } = new List<ColumnHeader>();
        public List<RowHeader> RowHeaders { get; } = new List<RowHeader>();
        public int RowCount => RowHeaders.Count;
        public int ColumnCount => ColumnHeaders.Count;
        /// <summary>
        /// Setting FocusPos, SelectionRange or ScaleFactor raises no FocusPosChanged,
        /// SelectionRangeChanged or Scaled event here, as ReoGrid does, and SetColumnsWidth
        /// likewise raises no ColumnsWidthChanged.
        /// </summary>
        public CellPosition FocusPos { get; set; }
        public RangePosition SelectionRange { get; set; }
        public SelectionForwardDirection SelectionForwardDirection { get; set; }
        public float ScaleFactor { get; set; } = 1;

        public event EventHandler<CellAfterEditEventArgs> AfterCellEdit;
        public event EventHandler<RangeEventArgs> AfterPaste;
        public event EventHandler<RangeEventArgs> SelectionRangeChanged;
        public event EventHandler<ColumnsWidthChangedEventArgs> ColumnsWidthChanged;
        public event EventHandler<RangeEventArgs> RangeDataChanged;
        public event EventHandler<EventArgs> Scaled;
        public event EventHandler<CellPosEventArgs> FocusPosChanged;
        public event EventHandler<CellMouseEventArgs> CellMouseUp;
        public event EventHandler<CopyOrMoveRangeEventArgs> AfterRangeMove;

        /// <summary>Empties the sheet and gives it the default 200 rows and 100 columns.</summary>
        public void Reset()
        {
            cells.Clear();
            FocusPos = default(CellPosition);
            SetRows(200);
            SetCols(100);
        }

        public object this[int row, int col]
        {
            get { return GetCell(row, col)?.Data; }
            set
            {
                Cell cell = CreateCell(row, col);
                // A body is attached, but the cell's Data is left as it was, so a check box here
                // never writes its checked state into Data as ReoGrid's check box cell does.
                var body = value as CellBody;
                if (body == null)
                    cell.Data = value;
                else
                    body.Attach(cell);
            }
        }

        private Cell CreateCell(int row, int col)
        {
            var pos = new CellPosition(row, col);
            Cell cell;
            if (!cells.TryGetValue(pos, out cell))
                cells[pos] = cell = new Cell(this, row, col);
            return cell;
        }

        /// <summary>The cell at the position, null where nothing was ever set.</summary>
        public Cell GetCell(int row, int col)
        {
            Cell cell;
            cells.TryGetValue(new CellPosition(row, col), out cell);
            return cell;
        }

        public Cell GetCell(CellPosition pos)
        {
            return GetCell(pos.Row, pos.Col);
        }

        public string GetCellFormula(CellPosition pos)
        {
            return GetCell(pos)?.Formula;
        }

        public RangeCollection Ranges => new RangeCollection(this);

        /// <summary>Applies the action to each cell of the range, -1 rows or columns reaching the end.</summary>
        internal void ForEachCell(RangePosition range, Action<Cell> action)
        {
            int rows = range.Rows < 0 ? RowCount - range.Row : range.Rows;
            int cols = range.Cols < 0 ? ColumnCount - range.Col : range.Cols;
            for (int i = range.Row; i < range.Row + rows; i++)
                for (int j = range.Col; j < range.Col + cols; j++)
                    action(CreateCell(i, j));
        }

        public void SetRows(int rows)
        {
            Resize(RowHeaders, rows);
            RemoveCells(p => p.Row >= rows);
        }

        public void SetCols(int cols)
        {
            Resize(ColumnHeaders, cols);
            RemoveCells(p => p.Col >= cols);
        }

        private static void Resize<T>(List<T> headers, int count) where T : new()
        {
            if (headers.Count > count) headers.RemoveRange(count, headers.Count - count);
            while (headers.Count < count) headers.Add(new T());
        }

        private void RemoveCells(Predicate<CellPosition> outside)
        {
            foreach (CellPosition pos in new List<CellPosition>(cells.Keys))
                if (outside(pos)) cells.Remove(pos);
        }

        public void SetRowsHeight(int row, int count, ushort height)
        {
            for (int i = row; i < row + count && i < RowCount; i++) RowHeaders[i].Height = height;
        }

        public void SetColumnsWidth(int col, int count, ushort width)
        {
            for (int j = col; j < col + count && j < ColumnCount; j++) ColumnHeaders[j].Width = width;
        }

        public ushort GetColumnWidth(int col)
        {
            return ColumnHeaders[col].Width;
        }

        public ushort GetRowHeight(int row)
        {
            return RowHeaders[row].Height;
        }

        public void SetRangeStyles(int row, int col, int rows, int cols, WorksheetRangeStyle style)
        {
        }

        public void SetRangeBorders(int row, int col, int rows, int cols, BorderPositions positions, RangeBorderStyle style)
        {
        }

        public void SetRangeDataFormat(int row, int col, int rows, int cols, CellDataFormatFlag format, object args)
        {
        }

        public void SetRangeDataFormat(RangePosition range, CellDataFormatFlag format, object args)
        {
        }

        public void SetSettings(WorksheetSettings setting, bool value)
        {
        }

        public void EnableSettings(WorksheetSettings setting)
        {
        }

        /// <summary>
        /// Freezing and merging are not kept either, so the cells of a merged range stay separate
        /// cells.
        /// </summary>
        public void FreezeToCell(int row, int col, FreezeArea area)
        {
        }

        public void MergeRange(int row, int col, int rows, int cols)
        {
        }

        /// <summary>Nothing to scroll: the stand-in shows no view.</summary>
        public void ScrollToCell(int row, int col)
        {
        }

        /// <summary>Nothing to paste: the stand-in has no clipboard view.</summary>
        public void Paste()
        {
        }
    }
}
