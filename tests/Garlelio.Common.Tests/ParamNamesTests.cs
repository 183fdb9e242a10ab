/*
 * Checks that AppendParam escapes each key and value. Splitting the query on '&' and '=' and then
 * unescaping must give back exactly the pairs appended, in order and with repeated keys kept.
 */
using Garlelio.Common.Constants;

namespace Garlelio.Common.Tests;

public class ParamNamesTests
{
    /// <summary>
    /// Splits naively on '&amp;' and '=', so it recovers the pairs only if AppendParam escaped
    /// those characters inside values. A part with no '=' would throw here.
    /// </summary>
    private static List<KeyValuePair<string, string>> Parse(string query)
        => query.Split('&').Select(p => p.Split('='))
            .Select(kv => new KeyValuePair<string, string>(Uri.UnescapeDataString(kv[0]), Uri.UnescapeDataString(kv[1])))
            .ToList();

    [Fact]
    public void AppendParam_EscapesSeparatorsSoValuesRoundTrip()
    {
        var query = ParamNames.AppendParam(ParamNames.Empty, "Title", "Charge & discharge = 50% ?");
        query = ParamNames.AppendParam(query, "Value", "-1,5");

        // Two pairs need exactly one '&' and two '=', so none of the title's own '&' or '=' may
        // survive unescaped.
        Assert.Equal(1, query.Count(c => c == '&'));
        Assert.Equal(2, query.Count(c => c == '='));
        Assert.Equal(new[]
        {
            new KeyValuePair<string, string>("Title", "Charge & discharge = 50% ?"),
            new KeyValuePair<string, string>("Value", "-1,5"),
        }, Parse(query));
    }

    [Fact]
    public void AppendParam_KeepsRepeatedKeysInOrder()
    {
        var query = ParamNames.AppendParam(ParamNames.Empty, "Title", "Shunt type");
        foreach (var choice in new[] { "B", "A", "B" })
            query = ParamNames.AppendParam(query, "PickerSelection", choice);

        var pairs = Parse(query);
        Assert.Equal(new[] { "Title", "PickerSelection", "PickerSelection", "PickerSelection" }, pairs.Select(p => p.Key));
        Assert.Equal(new[] { "B", "A", "B" }, pairs.Where(p => p.Key == "PickerSelection").Select(p => p.Value));
    }
}
