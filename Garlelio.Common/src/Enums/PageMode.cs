namespace Garlelio.Common.Enums;

/// <summary>
/// Header mode of PageBase (TopPageMode). Only NavigationBar shows the menu icon; the other
/// names are the values the pages set.
/// </summary>
public enum PageMode
{
    None = 0,
    NavigationBar = 1,
    Menu = NavigationBar,
    Back = 2,
    SubPage = 3,
    BackArrow = 4,
    Center = 5,
    OnlyChildPage = 6,
    Standard = 7,
    Modal = 8,
}
