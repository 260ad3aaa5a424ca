/*
 * Read flag of a notification. UnRead is 0, so it is the default value.
 */
using System.ComponentModel.DataAnnotations;

namespace Taltelor.EnterpriseBlazor.Enums
{
    public enum NotificationState
    {
        [Display(Name = "UnRead")]
        UnRead = 0,
        [Display(Name = "Read")]
        Read = 1
    }
}
