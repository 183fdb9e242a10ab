namespace Garlelio.Data.Models;

/// <summary>
/// Kind of result a page shows in its result card; NotSet hides the card. Ok and Information are
/// the app's other names for Success and Info.
/// </summary>
public enum ResultType
{
    NotSet,
    Success,
    Ok = Success,
    Info,
    Information = Info,
    Error,
    Warning,
    Await,
    Complete
}
