// Part of the ReoGrid stand-in: the event arguments of the events the pages subscribe to.
using System;

namespace unvell.ReoGrid.Events
{
    public class CellAfterEditEventArgs : EventArgs
    {
        public Cell Cell { get; set; }
        public object NewData { get; set; }
    }

    public class CellMouseEventArgs : EventArgs
    {
        public Cell Cell { get; set; }
    }

    public class CellPosEventArgs : EventArgs
    {
        public CellPosition Position { get; set; }
    }

    public class RangeEventArgs : EventArgs
    {
        public RangePosition Range { get; set; }
    }

    public class CopyOrMoveRangeEventArgs : EventArgs
    {
        public RangePosition FromRange { get; set; }
        public RangePosition ToRange { get; set; }
    }

    /// <summary>
    /// Empty in this stub; ReoGrid's version gives the changed columns' index, count and width.
    /// </summary>
    public class ColumnsWidthChangedEventArgs : EventArgs
    {
    }
}
