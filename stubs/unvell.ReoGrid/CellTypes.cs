// Part of the ReoGrid stand-in: the bodies a cell can hold (custom drawing, check box, button).
using System;
using unvell.ReoGrid.Rendering;

namespace unvell.ReoGrid.CellTypes
{
    public class CellBody
    {
        public Cell Cell { get; private set; }

        public Graphics.Rectangle Bounds { get; set; }

        public Graphics.Rectangle ContentBounds { get; set; }

        internal void Attach(Cell cell)
        {
            Cell = cell;
            OnSetup(cell);
        }

        public virtual void OnSetup(Cell cell)
        {
        }

        public virtual void OnPaint(CellDrawingContext dc)
        {
        }
    }

    public class CheckBoxCell : CellBody
    {
        private bool coche;

        public event EventHandler CheckChanged;

        /// <summary>Same as Checked.</summary>
        public bool IsChecked
        {
            get { return coche; }
            set
            {
                if (coche == value) return;
                coche = value;
                CheckChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool Checked
        {
            get { return IsChecked; }
            set { IsChecked = value; }
        }
    }

    public class ButtonCell : CellBody
    {
        public event EventHandler Click;

        /// <summary>
        /// The text is not kept, and Click is never raised here.
        /// </summary>
        public ButtonCell(string text)
        {
        }
    }
}
