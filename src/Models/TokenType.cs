/*
 * The storage keys under which the tokens are kept in local or session storage.
 */
namespace Taltelor.EnterpriseBlazor.Models
{
    public static class TokenType
    {
        public const string AccessToken = "accessToken";

        public const string RefreshToken = "refreshToken";
    }
}
