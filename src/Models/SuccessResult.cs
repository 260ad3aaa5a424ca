/*
 * The reply of a successful API call, typed as the client asked for it.
 */
namespace Taltelor.EnterpriseBlazor.Models
{
    public class SuccessResult<T>
    {
        public T Result { get; set; }
    }
}
