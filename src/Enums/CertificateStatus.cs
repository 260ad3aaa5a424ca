/*
 * Certificate lifecycle states, numbered from 1, so the default value 0 matches no named state.
 */
using System.ComponentModel.DataAnnotations;

namespace Taltelor.EnterpriseBlazor.Enums
{
    public enum CertificateStatus
    {
        Pending = 1,
        InProgress = 2,
        Active = 3,
        Failed = 4,
        Expired = 5,
        Initiated = 6,
    }
}
