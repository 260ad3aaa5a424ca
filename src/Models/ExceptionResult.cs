/*
 * The body of a failed API call: the HTTP status, the message to show and the field errors, keyed
 * by the name of the field they belong to.
 */
using System.Collections.Generic;

namespace Taltelor.EnterpriseBlazor.Models
{
    public class ExceptionResult
    {
        public int Status { get; set; }

        public string Message { get; set; }

        public Dictionary<string, List<string>> ValidationErrors { get; set; } = new();
    }
}
