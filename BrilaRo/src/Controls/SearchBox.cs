namespace BrilaRo.Controls;

/// <summary>
/// The search field of the list pages: the typed query (Text, two-way) and the search run on return
/// (ReturnCommand), with a clear button while typing.
/// </summary>
public class SearchBox : Entry
{
    public SearchBox()
    {
        ClearButtonVisibility = ClearButtonVisibility.WhileEditing;
        ReturnType = ReturnType.Search;
    }
}
