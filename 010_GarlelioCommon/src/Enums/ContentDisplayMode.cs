namespace Garlelio.Common.Enums;

/// <summary>
/// How PageBase places its content rows. PageBase lays out Stretch, MoveDown, MoveDownWithFooter
/// and MoveToSmallHeader; the other names are the values the pages set.
/// </summary>
public enum ContentDisplayMode
{
    Stretch = 0,
    MoveDown = 1,
    MoveDownWithFooter = 2,
    MoveToSmallHeader = 3,
    Full = 4,
    Fill = 5,
    Scrollable = 6,
    Scroll = 7,
    NoScroll = 8,
    FullScreen = 9,
    ScrollView = 10,
    Limited = 11,
    NoNav = 12,
    Framed = 13,
    WifiDeviceSelection = 14,
}
