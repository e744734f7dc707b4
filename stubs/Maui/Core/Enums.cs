// Stand-in for the enums of Microsoft.Maui (Microsoft.Maui.Core) that the program uses.
namespace Microsoft.Maui
{
    public enum TextAlignment
    {
        Start,
        Center,
        End,
    }

    public enum LineBreakMode
    {
        NoWrap,
        WordWrap,
        CharacterWrap,
        HeadTruncation,
        TailTruncation,
        MiddleTruncation,
    }

    public enum ScrollOrientation
    {
        Vertical,
        Horizontal,
        Both,
        Neither,
    }

    public enum ScrollBarVisibility
    {
        Default,
        Always,
        Never,
    }

    public enum TextTransform
    {
        None,
        Default,
        Lowercase,
        Uppercase,
    }

    public enum FlowDirection
    {
        MatchParent,
        LeftToRight,
        RightToLeft,
    }
}

namespace Microsoft.Maui.Controls
{
    [Flags]
    public enum FontAttributes
    {
        None = 0,
        Bold = 1 << 0,
        Italic = 1 << 1,
    }

    public enum StackOrientation
    {
        Vertical,
        Horizontal,
    }

    public enum SelectionMode
    {
        None,
        Single,
        Multiple,
    }

    public enum ItemsLayoutOrientation
    {
        Vertical,
        Horizontal,
    }

    public enum ItemsUpdatingScrollMode
    {
        KeepItemsInView,
        KeepScrollOffset,
        KeepLastItemInView,
    }

    public enum NamedSize
    {
        Default,
        Micro,
        Small,
        Medium,
        Large,
        Body,
        Header,
        Title,
        Subtitle,
        Caption,
    }
}

namespace Microsoft.Maui.Layouts
{
    public enum FlexWrap
    {
        NoWrap,
        Wrap,
        Reverse,
    }

    public enum FlexDirection
    {
        Row,
        RowReverse,
        Column,
        ColumnReverse,
    }

    public enum FlexJustify
    {
        Start = 1,
        Center,
        End,
        SpaceBetween,
        SpaceAround,
        SpaceEvenly,
    }

    public enum FlexAlignContent
    {
        Stretch = 1,
        Center,
        Start,
        End,
        SpaceBetween,
        SpaceAround,
        SpaceEvenly,
    }

    public enum FlexAlignItems
    {
        Stretch = 1,
        Center,
        Start,
        End,
    }
}
