/*
 * One ThingSpeak target: an Active switch, a write API key and eight field slots, each set
 * independently to a CloudFieldOptions value.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IThingSpeakSetup
    {
        bool Active { get; set; }

        string ApiWriteKey { get; set; }

        CloudFieldOptions FieldOption1 { get; set; }

        CloudFieldOptions FieldOption2 { get; set; }

        CloudFieldOptions FieldOption3 { get; set; }

        CloudFieldOptions FieldOption4 { get; set; }

        CloudFieldOptions FieldOption5 { get; set; }

        CloudFieldOptions FieldOption6 { get; set; }

        CloudFieldOptions FieldOption7 { get; set; }

        CloudFieldOptions FieldOption8 { get; set; }
    }
}
