/*
 * Report states numbered implicitly from 0: Unspecified is the default, and Initiated is 6.
 */
using System.ComponentModel.DataAnnotations;

namespace Taltelor.EnterpriseBlazor.Enums
{
    public enum ReportStatus
    {
        Unspecified,
        Pending,
        InProgress,
        Completed,
        Failed,
        Expired,
        Initiated,
    }
}
