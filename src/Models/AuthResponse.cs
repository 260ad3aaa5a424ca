/*
 * The tokens the API hands out when a user signs in.
 */
namespace Taltelor.EnterpriseBlazor.Models
{
    public class AuthResponse
    {
        public string AccessToken { get; set; }

        public string RefreshToken { get; set; }
    }
}
