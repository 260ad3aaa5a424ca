/*
 * Requests and replies of the GetCountries call.
 */
using Taltelor.EnterpriseBlazor.Models;

namespace Taltelor.EnterpriseBlazor.Features.POC.Countries.Queries.GetCountries
{
    /// <summary>
    /// GetCountriesQuery asks for one page of countries matching SearchText, ordered by SortBy.
    /// CountriesResponse returns that page as CountryItem rows with TotalRows. CountryItem adds
    /// CountryFlag to the fields a form edits.
    /// </summary>
    public class CountriesResponse
    {
        public PagedList<CountryItem> Countries { get; set; }
    }

    public class CountryItem
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string TwoLetterIsoCode { get; set; }

        public string ThreeLetterIsoCode { get; set; }

        public int NumaricIsoCode { get; set; }

        public int DisplayOrder { get; set; }

        public bool Active { get; set; }

        public string CountryFlag { get; set; }
    }

    public class GetCountriesQuery
    {
        public string SearchText { get; set; }

        public int PageNumber { get; set; }

        public int RowsPerPage { get; set; }

        /// <summary>
        /// If this request goes through HttpService's Get with a request object, a null SortBy or
        /// SearchText is left out of the query string. PageNumber and RowsPerPage are always sent,
        /// even when they are 0.
        /// </summary>
        public string SortBy { get; set; }
    }
}
