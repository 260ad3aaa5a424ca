/*
 * Data shared by the portal and its API: UserSetting.
 */
namespace Taltelor.Application.Shared.UserSetting
{
    public class UserSettingsDto
    {
    }
}
