// Part of the ReoGrid stand-in: cell and range positions. ReoGridPos is the older name of
// CellPosition; both are held and it converts into CellPosition.
namespace unvell.ReoGrid
{
    public struct CellPosition
    {
        public int Row { get; set; }
        public int Col { get; set; }

        public CellPosition(int row, int col)
        {
            Row = row;
            Col = col;
        }
    }

    public struct ReoGridPos
    {
        public int Row { get; set; }
        public int Col { get; set; }

        public ReoGridPos(int row, int col)
        {
            Row = row;
            Col = col;
        }

        public static implicit operator CellPosition(ReoGridPos pos)
        {
            return new CellPosition(pos.Row, pos.Col);
        }
    }

    /// <summary>Rows and columns from a start position; -1 rows or columns reach the end of the sheet.</summary>
    public struct RangePosition
    {
        public static readonly RangePosition EntireRange = new RangePosition(0, 0, -1, -1);

        public int Row { get; set; }
        public int Col { get; set; }
        public int Rows { get; set; }
        public int Cols { get; set; }

        public RangePosition(int row, int col, int rows, int cols)
        {
            Row = row;
            Col = col;
            Rows = rows;
            Cols = cols;
        }

        public CellPosition StartPos => new CellPosition(Row, Col);
        public CellPosition EndPos => new CellPosition(Row + Rows - 1, Col + Cols - 1);
    }
}
