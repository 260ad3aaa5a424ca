/*
 * Requests and replies of the GetCountryForEdit call.
 */
namespace Taltelor.EnterpriseBlazor.Features.POC.Countries.Queries.GetCountryForEdit
{
    /// <summary>
    /// GetCountryForEditQuery names one country by Id, and CountryForEdit returns that country's
    /// stored fields. These match UpdateCountryCommand's members and do not include the CountryFlag
    /// that CountryItem carries.
    /// </summary>
    public class CountryForEdit
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string TwoLetterIsoCode { get; set; }

        public string ThreeLetterIsoCode { get; set; }

        public int NumaricIsoCode { get; set; }

        public int DisplayOrder { get; set; }

        public bool Active { get; set; }
    }

    public class GetCountryForEditQuery
    {
        public int Id { get; set; }
    }
}
