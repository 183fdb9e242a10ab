/*
 * Looks up the machine's public IP address and its geolocation from a public JSON web service, and
 * keeps the answer in read-only properties. GetDetails makes the request, copies each field of the
 * parsed reply, and stamps QueryTime in UTC only when all of that succeeds. QueryTime stays at
 * MinValue until the first success.
 */
using Garlelio.Core.ToolkitBase.Data.Payload.Json.Rx;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace Garlelio.Core.ToolkitBase.Data.Agent
{
    public class WhatIsMyAgent : IWhatIsMyAgent
    {
        private DateTime _queryTime = DateTime.MinValue;
        public DateTime QueryTime => _queryTime;

        public string IpVersion { get; private set; }
        public string IpAddress { get; private set; }
        public decimal Latitude { get; private set; }
        public decimal Longitude { get; private set; }
        public string CountryName { get; private set; }
        public string CountryCode { get; private set; }
        public string TimeZone { get; private set; }
        public string ZipCode { get; private set; }
        public string CityName { get; private set; }
        public string RegionName { get; private set; }
        public bool IsProxy { get; private set; }
        public string Continent { get; private set; }
        public string ContinentCode { get; private set; }

        public async Task GetDetails(bool Cached = false)
        {
            // With Cached set, an existing IP address or country code skips the network call.
            if (Cached)
                if (IpAddress != null || CountryCode != null)
                    return;

            // Failures from the request or from parsing are swallowed, leaving earlier values and
            // QueryTime unchanged.
            try
            {
                var domain = "https://freeipapi.com/api/json/";
                // A new client is created for each call and disposed when the request ends.
                using (var httpClient = new HttpClient())
                {
                    httpClient.DefaultRequestHeaders.Clear();
                    httpClient.BaseAddress = new Uri(domain); ;
                    // An empty relative URI requests the base address itself; a non-success status
                    // throws and lands in the catch.
                    var contentStr = await httpClient.GetStringAsync("");
                    if (contentStr != null)
                    {
                        // A JSON literal null deserializes to null, so the next line throws before
                        // any property changes.
                        MsgMyPublicIpApi jsonObj = JsonSerializer.Deserialize<MsgMyPublicIpApi>(contentStr);

                        IpVersion = jsonObj.IpVersion.ToString();

                        IpAddress = jsonObj.IpAddress;
                        Latitude = jsonObj.Latitude;
                        Longitude = jsonObj.Longitude;
                        CountryName = jsonObj.CountryName;
                        CountryCode = jsonObj.CountryCode;
                        TimeZone = jsonObj.TimeZone;
                        ZipCode = jsonObj.ZipCode;
                        CityName = jsonObj.CityName;
                        RegionName = jsonObj.RegionName;
                        IsProxy = jsonObj.IsProxy;
                        Continent = jsonObj.Continent;
                        ContinentCode = jsonObj.ContinentCode;

                        _queryTime = DateTime.UtcNow;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
