/*
 * Reads the countries JSON embedded in this assembly and turns it into a list of CountryModel;
 * nothing is cached, so each call reads and parses the resource again.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Garlelio.Data.Interfaces;
using Garlelio.Data.Models;
using Newtonsoft.Json;

namespace Garlelio.Data.Services
{
	public class CountryService : ICountryService
	{
		public List<CountryModel> GetCountryList()
        {
            List<CountryModel> data = new List<CountryModel>();
            var assembly = Assembly.GetExecutingAssembly();
            // The assembly's embedded resources are looked up by this exact name.
            string resname = "Garlelio.Data.Resources.countries.json";
            using (Stream stream = assembly.GetManifestResourceStream(resname))
            using (StreamReader reader = new StreamReader(stream))
                data = JsonConvert.DeserializeObject<List<CountryModel>>(reader.ReadToEnd());
            return data;
        }
	}
}
