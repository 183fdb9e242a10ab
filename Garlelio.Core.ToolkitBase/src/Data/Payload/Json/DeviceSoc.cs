/*
 * Pairs a device serial number, read from the "SN" key, with a decimal value; Team uses it for its
 * Max and Min.
 */
using System.Text.Json.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Payload.Json {
    public class DeviceSoc {
        [JsonPropertyName("SN")] public int SerialNumber { get; set; }
        public decimal Value { get; set; }
    }
}
