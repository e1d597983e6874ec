// Part of the ReoGrid stand-in: settings, styles, borders and data formats the pages set.
using System;
using unvell.ReoGrid.Graphics;

namespace unvell.ReoGrid
{
    public enum WorksheetSettings
    {
        Behavior_AllowEditCell, Behavior_MouseWheelToZoom, Edit_AllowEmptyContentToFormattedCell, Edit_AllowInsertColumn,
        Edit_AllowMergeCells, Edit_AllowMoveRanges, Edit_AllowSelection, Edit_AutoFormatCell, Edit_ChangeTabToFirstColumnWhenReachLast,
        Edit_DragSelectionToMoveCells, Edit_EnableAutoFilter, Edit_Readonly, View_EnableCellContextMenu, View_ShowCellErrorIndicator,
        View_ShowColumnDepartment, View_ShowColumnHeader, View_ShowGridLine, View_ShowHeaders, View_ShowRowHeader
    }

    public enum WorkbookSettings { View_ShowFormulaTip, View_ShowHorScroll, View_ShowScrollEndSpacing, View_ShowSheetTabControl }

    public enum SelectionForwardDirection { Right, Down }

    public enum FreezeArea { None, LeftTop }

    public enum ReoGridHorAlign { General, Left, Center }

    public enum TextWrapMode { NoWrap, WordBreak, BreakAll }

    /// <summary>Which fields of a range style apply. Bold is the older name of FontStyleBold, TextWrap of TextWrapMode.</summary>
    [Flags]
    public enum PlainStyleFlag
    {
        None = 0,
        BackColor = 1,
        TextColor = 2,
        FontName = 4,
        FontStyleBold = 8,
        Bold = FontStyleBold,
        HorizontalAlign = 16,
        TextWrapMode = 32,
        TextWrap = TextWrapMode
    }

    public class WorksheetRangeStyle
    {
        public PlainStyleFlag Flag { get; set; }
        public SolidColor BackColor { get; set; }
        public SolidColor TextColor { get; set; }
        public string FontName { get; set; }
        public bool Bold { get; set; }
        public ReoGridHorAlign HAlign { get; set; }
        public TextWrapMode TextWrapMode { get; set; }

        /// <summary>Copies onto this style the fields that the other's flag names.</summary>
        internal void Merge(WorksheetRangeStyle other)
        {
            Flag |= other.Flag;
            if (other.Flag.HasFlag(PlainStyleFlag.BackColor)) BackColor = other.BackColor;
            if (other.Flag.HasFlag(PlainStyleFlag.TextColor)) TextColor = other.TextColor;
            if (other.Flag.HasFlag(PlainStyleFlag.FontName)) FontName = other.FontName;
            if (other.Flag.HasFlag(PlainStyleFlag.FontStyleBold)) Bold = other.Bold;
            if (other.Flag.HasFlag(PlainStyleFlag.HorizontalAlign)) HAlign = other.HAlign;
            if (other.Flag.HasFlag(PlainStyleFlag.TextWrapMode)) TextWrapMode = other.TextWrapMode;
        }
    }

    [Flags]
    public enum BorderPositions
    {
        None = 0,
        Top = 1,
        Bottom = 2,
        Left = 4,
        Right = 8,
        InsideHorizontal = 16,
        InsideVertical = 32,
        OutsideHorizontal = Top | Bottom,
        OutsideVertical = Left | Right,
        Outside = OutsideHorizontal | OutsideVertical,
        All = Outside | InsideHorizontal | InsideVertical
    }

    public enum BorderLineStyle { None, Solid, Dotted }

    public class RangeBorderStyle
    {
        public SolidColor Color { get; set; }
        public BorderLineStyle Style { get; set; }
    }
}

namespace unvell.ReoGrid.DataFormat
{
    public enum CellDataFormatFlag { General, Number, Text }

    public class NumberDataFormatter
    {
        public class NumberFormatArgs
        {
            public short DecimalPlaces { get; set; }
            public bool UseSeparator { get; set; }
        }
    }
}
