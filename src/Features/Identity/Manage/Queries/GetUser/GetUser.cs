/*
 * Requests and replies of the GetUser call.
 */
namespace Taltelor.EnterpriseBlazor.Features.Identity.Manage.Queries.GetUser
{
    /// <summary>
    /// Reply of Manage/GetUser. It is a narrower set than CurrentUserProfileForEdit, without mobile
    /// or address fields.
    /// </summary>
    public class CurrentUserForEdit
    {
        public string Name { get; set; }

        public string Surname { get; set; }

        public string Email { get; set; }

        public string JobTitle { get; set; }

        public string PhoneNumber { get; set; }
    }
}
