/*
 * Document review states, numbered from 1, so zero names none.
 */
namespace Taltelor.EnterpriseBlazor.Enums
{
    public enum DocumentStatus
    {
        Required = 1,
        UnderReview = 2,
        Rejected = 3,
        Approved = 4
    }
}
