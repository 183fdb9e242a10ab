/*
 * Decimal bounds and step for a numeric field, with a Value and its text format.
 */
namespace Garlelio.Core.ToolkitBase.UI.Defaults
{
    public interface IFieldControl
    {
        decimal Increment { get; set; }

        decimal Maximum { get; set; }

        decimal Minimum { get; set; }

        string TextFormat { get; set; }

        decimal Value { get; set; }
    }
}
