/*
 * Read-only network and location details plus QueryTime; the only member that can change them is
 * the async GetDetails call.
 */
using System;
using System.Threading.Tasks;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IWhatIsMyAgent
    {
        DateTime QueryTime { get; }

        string IpVersion { get; }

        string IpAddress { get; }

        decimal Latitude { get; }

        decimal Longitude { get; }

        string CountryName { get; }

        string CountryCode { get; }

        string TimeZone { get; }

        string ZipCode { get; }

        string CityName { get; }

        string RegionName { get; }

        bool IsProxy { get; }

        string Continent { get; }

        string ContinentCode { get; }

        /// <summary>
        /// Leaving the argument out passes Cached as false.
        /// </summary>
        Task GetDetails(bool Cached = false);
    }
}
