namespace Garlelio.Common.Enums;

/// <summary>
/// Numpad keys. Zero..Nine equal their digits (the dialogs append ((int)key).ToString()). The
/// keys the dialog XAML sends and the names the view models switch on are one member under
/// several names.
/// </summary>
public enum NumpadType
{
    Zero = 0,
    One = 1,
    Two = 2,
    Three = 3,
    Four = 4,
    Five = 5,
    Six = 6,
    Seven = 7,
    Eight = 8,
    Nine = 9,

    Decimal = 10,
    Separator = Decimal,
    Period = Decimal,

    Clear = 11,
    Reset = Clear,
    ClearEntry = Clear,

    Negative = 12,
    Signed = Negative,

    Enter = 13,
    Accept = Enter,
    Done = Enter,

    Increment = 14,
    Up = Increment,

    Decrement = 15,
    Down = Decrement,

    Esc = 16,
    Cancel = Esc,
}
