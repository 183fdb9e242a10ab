/*
 * Tests two helpers. Map copies only the ISetup properties from one object onto another.
 * NormalizeEmail followed by IsEmailValid accepts only a bare address.
 */
using Garlelio.Common.Extensions;

namespace Garlelio.Common.Tests;

public class ExtensionsTests
{
    public interface ISetup
    {
        string Name { get; set; }
        int Level { get; set; }
    }

    public class Record : ISetup
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int Level { get; set; }
        public string Note { get; set; }

        /// <summary>
        /// ISetup declares no Map, so dto.Map(this) resolves to the extension method, with the
        /// incoming object as source and this record as target.
        /// </summary>
        public void Map(ISetup dto) => dto.Map(this);
    }

    [Fact]
    public void Map_CopiesTheInterfaceFieldsFromTheArgumentAndKeepsTheRest()
    {
        var record = new Record { Id = 42, Name = "old", Level = 1, Note = "kept" };
        var incoming = new Record { Id = 7, Name = "new", Level = 9, Note = "ignored" };

        record.Map((ISetup)incoming);

        Assert.Equal(("new", 9), (record.Name, record.Level));
        Assert.Equal((42, "kept"), (record.Id, record.Note));
    }

    [Theory]
    [InlineData("  User@Example.COM ", true)]
    [InlineData("user@example", false)]
    [InlineData("user example@example.com", false)]
    [InlineData("Name <user@example.com>", false)]
    [InlineData("userexample.com", false)]
    public void NormalizedEmail_IsValidOnlyForAPlainAddress(string input, bool valid)
    {
        // The first input passes despite its surrounding spaces and capitals, so the normalized
        // form must tolerate them. The other inputs stay invalid.
        Assert.Equal(valid, input.NormalizeEmail().IsEmailValid());
    }
}
