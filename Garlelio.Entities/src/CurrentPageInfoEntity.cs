/*
 * Bundles a page name, a TransportModes value, misc app details and a DeviceEntity snapshot into
 * one object; the attributes fix the JSON keys, so renaming a C# property keeps the wire format.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Garlelio.Entities
{
    public class CurrentPageInfoEntity
    {
        [JsonPropertyName("page")]
        public string Page { get; set; }

        [JsonPropertyName("connMode")]
        public TransportModes CurrentConnection { get; set; }

        [JsonPropertyName("misc")]
        public MiscContextEntity Misc { get; set; }

        [JsonPropertyName("devInfo")]
        public DeviceEntity DeviceEntity { get; set; }
    }
}
