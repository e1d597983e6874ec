// Part of the ReoGrid stand-in: settings, styles, borders and data formats the pages set.
using System;
using unvell.ReoGrid.Graphics;

namespace unvell.ReoGrid
{
    /// <summary>Settings combine as flags.</summary>
    [Flags]
    public enum WorksheetSettings
    {
        Behavior_AllowEditCell = 1 << 0,
        Behavior_MouseWheelToZoom = 1 << 1,
        Edit_AllowEmptyContentToFormattedCell = 1 << 2,
        Edit_AllowInsertColumn = 1 << 3,
        Edit_AllowMergeCells = 1 << 4,
        Edit_AllowMoveRanges = 1 << 5,
        Edit_AllowSelection = 1 << 6,
        Edit_AutoFormatCell = 1 << 7,
        Edit_ChangeTabToFirstColumnWhenReachLast = 1 << 8,
        Edit_DragSelectionToMoveCells = 1 << 9,
        Edit_EnableAutoFilter = 1 << 10,
        Edit_Readonly = 1 << 11,
        View_EnableCellContextMenu = 1 << 12,
        View_ShowCellErrorIndicator = 1 << 13,
        View_ShowColumnDepartment = 1 << 14,
        View_ShowColumnHeader = 1 << 15,
        View_ShowGridLine = 1 << 16,
        View_ShowHeaders = 1 << 17,
        View_ShowRowHeader = 1 << 18
    }

    /// <summary>Settings combine as flags.</summary>
    [Flags]
    public enum WorkbookSettings
    {
        View_ShowFormulaTip = 1 << 0,
        View_ShowHorScroll = 1 << 1,
        View_ShowScrollEndSpacing = 1 << 2,
        View_ShowSheetTabControl = 1 << 3
    }

    public enum SelectionForwardDirection { Right, Down }

    /// <summary>
    /// This stub holds only two freeze areas, while ReoGrid also offers others such as Left and
    /// Top.
    /// </summary>
    public enum FreezeArea { None, LeftTop }

    /// <summary>
    /// This stub has no Right alignment, which ReoGrid's ReoGridHorAlign also offers, with
    /// DistributedIndent.
    /// </summary>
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
