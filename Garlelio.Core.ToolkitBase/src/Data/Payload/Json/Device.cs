/*
 * Device record read from JSON. JsonPropertyName attributes map the short keys (such as "SN",
 * "CLV", "CHVID" and "BatA") onto descriptive property names. Properties without an attribute use
 * their own names as keys.
 */
using System.Text.Json.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Payload.Json
{
    public class Device
    {
        [JsonPropertyName("ID")] public int Id { get; set; }
        public string? Name { get; set; }
        [JsonPropertyName("SN")] public int SerialNumber { get; set; }
        public string? Code { get; set; }
        public string? CKey { get; set; }
        public int Conn { get; set; }
        public int Alrt { get; set; }
        /// <summary>
        /// The key must be exactly "SoC", which differs in case from the property name.
        /// </summary>
        [JsonPropertyName("SoC")] public decimal Soc { get; set; }
        /// <summary>
        /// Cell-level readings (CLV, CHV, CLT, CHT) are decimals. The matching cell ids (CLVID,
        /// CHVID) are ints.
        /// </summary>
        [JsonPropertyName("CLV")] public decimal MinCellVolt { get; set; }
        [JsonPropertyName("CHV")] public decimal MaxCellVolt { get; set; }
        [JsonPropertyName("CLVID")] public int MinCellVoltId { get; set; }
        [JsonPropertyName("CHVID")] public int MaxCellVoltId { get; set; }
        [JsonPropertyName("BatV")] public decimal BatteryVoltage { get; set; }
        [JsonPropertyName("BatA")] public decimal BatteryAmpere { get; set; }
        [JsonPropertyName("BatP")] public decimal BatteryPower { get; set; }
        [JsonPropertyName("CLT")] public decimal CellLowTemperature { get; set; }
        [JsonPropertyName("CHT")] public decimal CellHightTemperature { get; set; }
    }
}
