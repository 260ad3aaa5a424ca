/*
 * Requests and replies of the GetUserProfile call.
 */
namespace Taltelor.EnterpriseBlazor.Features.Identity.Manage.Queries.GetUserProfile
{
    /// <summary>
    /// Reply of Manage/GetUserProfile. It holds every field of UpdateUserProfileCommand plus Email
    /// and CountryName, which that command does not send. All its fields are strings.
    /// </summary>
    public class CurrentUserProfileForEdit
    {
        public string Name { get; set; }

        public string Surname { get; set; }

        public string Email { get; set; }

        public string JobTitle { get; set; }

        public string PhoneNumber { get; set; }

        public string MobileNumber { get; set; }

        public string MobileCountryCode { get; set; }

        public string City { get; set; }

        public string ZipCode { get; set; }

        public string SupplierId { get; set; }

        public string StreetAddress { get; set; }

        public string OptionalAddress { get; set; }

        public string CountryName { get; set; }
    }
}
