/*
 * Time units, from Minutes at 0 to Month at 3.
 */
namespace Taltelor.EnterpriseBlazor.Enums
{
    public enum UoT
    {
        Minutes = 0,
        Hours = 1,
        Days = 2,
        Month = 3
    }
}
