/*
 * Maps a public-IP lookup reply, whose keys are camelCase, onto PascalCase properties. Each
 * JsonPropertyName gives the exact key, so matching does not depend on the serializer's case
 * handling. Location fields are nullable strings. Latitude, longitude and IP version are decimals.
 */
using System.Text.Json.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Payload.Json.Rx {
    public class MsgMyPublicIpApi {
        [JsonPropertyName("ipVersion")] public decimal IpVersion { get; set; }
        [JsonPropertyName("ipAddress")] public string? IpAddress { get; set; }
        [JsonPropertyName("latitude")] public decimal Latitude { get; set; }
        [JsonPropertyName("longitude")] public decimal Longitude { get; set; }
        [JsonPropertyName("countryName")] public string? CountryName { get; set; }
        [JsonPropertyName("countryCode")] public string? CountryCode { get; set; }
        [JsonPropertyName("timeZone")] public string? TimeZone { get; set; }
        [JsonPropertyName("zipCode")] public string? ZipCode { get; set; }
        [JsonPropertyName("cityName")] public string? CityName { get; set; }
        [JsonPropertyName("regionName")] public string? RegionName { get; set; }
        /// <summary>
        /// A missing key leaves this false.
        /// </summary>
        [JsonPropertyName("isProxy")] public bool IsProxy { get; set; }
        [JsonPropertyName("continent")] public string? Continent { get; set; }
        [JsonPropertyName("continentCode")] public string? ContinentCode { get; set; }
    }
}
