/*
 * Finds the machine's public IP address by asking three public echo services in a fixed order. It
 * returns the first reply that parses as an IP address and also keeps it in PublicIPAddress. If
 * every service fails, it returns null and leaves the property unchanged.
 */
using Garlelio.Core.Communication.MQTT.Interfaces;

using System;
using System.Net;
using System.Net.Http;

using System.Threading.Tasks;
using System.Collections.Generic;

namespace Garlelio.Core.Communication.MQTT.Hub
{
    public class IPAddressService : IIPAddressService
    {
        public string PublicIPAddress { get; private set; }

        public async Task<string> GetIPAddressAsync()
        {
            var dataService = new List<string>
            {
                "https://checkip.amazonaws.com",
                "https://api.ipify.org",
                "https://ipinfo.io/ip",
            };


            // A failing service moves on to the next. For example, if the first service times out,
            // the second one is asked.
            foreach (var url in dataService)
            {
                try
                {
                    using var httpClient = new HttpClient();

                    httpClient.DefaultRequestHeaders.Clear();
                    httpClient.BaseAddress = new Uri(url);

                    var ipAddress = await httpClient.GetStringAsync("");
                    if (ipAddress != null)
                    {
                        // The trailing newline that such services send is trimmed. Text that is
                        // not an address makes Parse throw, which is caught, and the next service
                        // is tried.
                        PublicIPAddress = IPAddress.Parse(ipAddress.TrimEnd()).ToString();
                        return PublicIPAddress;
                    }
                }
                catch (Exception ex)
                {
                }
            }
            return null;
        }
    }
}
