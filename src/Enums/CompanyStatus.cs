/*
 * Company approval states numbered 1 to 7, so 0 names none. The Display attribute gives each state
 * a label, and InProgress shows as "In Progress".
 */
using System.ComponentModel.DataAnnotations;

namespace Taltelor.EnterpriseBlazor.Enums
{
    public enum CompanyStatus
    {
        [Display(Name = "Awaiting")]        
        Awaiting = 1,
        [Display(Name = "Pending")]
        Pending = 2,
        [Display(Name = "Rejected")]
        Rejected = 3,
        [Display(Name = "Approved")]
        Approved = 4,
        [Display(Name = "In Progress")]        
        InProgress = 5,
        [Display(Name = "Certified")]       
        Certified = 6,
        [Display(Name = "Confirmed")]
        Confirmed=7
    }
}
