namespace Garlelio.Common.Enums;

/// <summary>
/// How PageBase places its content rows. PageBase lays out Stretch, MoveDown, MoveDownWithFooter
/// and MoveToSmallHeader; the other names are the values the pages set. The pages that fill the
/// footer (status icons, page title) set Full, Fill, Scrollable or Scroll, which are laid out as
/// MoveDownWithFooter.
/// </summary>
public enum ContentDisplayMode
{
    Stretch = 0,
    MoveDown = 1,
    MoveDownWithFooter = 2,
    MoveToSmallHeader = 3,
    Full = MoveDownWithFooter,
    Fill = MoveDownWithFooter,
    Scrollable = MoveDownWithFooter,
    Scroll = MoveDownWithFooter,
    NoScroll = 8,
    FullScreen = 9,
    ScrollView = 10,
    Limited = 11,
    NoNav = 12,
    Framed = 13,
    WifiDeviceSelection = 14,
}
