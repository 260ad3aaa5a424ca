/*
 * What every client call returns: Success tells whether the API answered with a 2xx status;
 * Response then holds a SuccessResult of the call's reply type, else an ExceptionResult.
 */
namespace Taltelor.EnterpriseBlazor.Models
{
    public class HttpResponseWrapper<T>
    {
        public bool Success { get; set; }

        public T Response { get; set; }
    }
}
