/*
 * Provides the list of CountryModel entries to callers.
 */
using Garlelio.Data.Models;
using System.Collections.Generic;

namespace Garlelio.Data.Interfaces
{
    public interface ICountryService
    {
        List<CountryModel> GetCountryList();
    }
}
