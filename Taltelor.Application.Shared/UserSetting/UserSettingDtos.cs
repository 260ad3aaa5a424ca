/*
 * Data shared by the portal and its API: UserSetting.
 */
namespace Taltelor.Application.Shared.UserSetting
{
    public class UserSettingsDto
    {
        public int ExpiryYears { get; set; }

        public string FileUrl { get; set; }
    }
}
