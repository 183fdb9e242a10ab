namespace Garlelio.Common.Constants;

/// <summary>
/// Builds the query strings handed to dialog parameters.
/// </summary>
public static class ParamNames
{
    public const string Empty = "";

    /// <summary>
    /// Appends key=value (both URL-escaped) to the query, joined with '&amp;'. A key already in
    /// the query is added again, so repeated keys keep every value in order.
    /// </summary>
    public static string AppendParam(string query, string key, string value)
    {
        var pair = $"{Uri.EscapeDataString(key ?? string.Empty)}={Uri.EscapeDataString(value ?? string.Empty)}";
        return string.IsNullOrEmpty(query) ? pair : $"{query}&{pair}";
    }
}
