/*
 * Shared constant values for the portal: company name and base currency, claim type names,
 * currency account codes, account types, the company's own address, fee labels and job status
 * texts. Nested static classes group them, so callers write paths such as
 * AppConstants.CurrencyAccounts.USD.
 */
namespace Taltelor.EnterpriseBlazor.Enums
{
    public class AppConstants
    {
        public const string CompanyName = "Calderex";
        public const string Currency = "NGN";

        /// <summary>
        /// SecurityStampKey keeps its dotted identity-style key as exact text, unlike the plain
        /// names beside it.
        /// </summary>
        public static class CustomClaims
        {
            // for ClaimTypes
            public const string SupplierId = "SupplierId";
            public const string ParentUserId = "ParentUserId";
            public const string CustomerAccountId = "CustomerAccountId";
            public const string LegalCompanyName = "LegalCompanyName";
            public const string SecurityStampKey = "AspNet.Identity.SecurityStamp";
        }

        public static class CurrencyAccounts
        {
            public const string USD = "USD";
            public const string EUR = "EUR";
            public const string GBP = "GBP";
        }

        public static class AccountType
        {
            public const string Business = "Business";
            public const string Individual = "Individual";
        }

        public static class CompanyAddressDetail
        {
            public const string StreetAddress = "1 Example Street, Sample District";
            public const string City = "Kuala Lumpur";
            public const int CountryId = 1;
            public const string Country = "Malaysia";
            public const string MobileCountryCode = "60";
            public const string MobileNumber = "1100000000";
            public const string ZipCode = "12345";
        }

        /// <summary>
        /// Readable labels for three fee kinds; any comparison against them must match their case
        /// and spacing exactly.
        /// </summary>
        public static class TransectionFeesLabel
        {
            public const string FXFee = "FX fee";
            public const string IncomingFee = "Incoming fee";
            public const string OutgoingFee = "Outgoing fee";
        }

        /// <summary>
        /// Status texts contain a space, so "In Progress" does not equal the identifier-style form
        /// InProgress.
        /// </summary>
        public static class JobStatus
        {
            public const string InProgress = "In Progress";
            public const string Completed = "Completed";
        }
    }
}
