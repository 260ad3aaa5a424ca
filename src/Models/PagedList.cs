/*
 * One page of a server-paged list and the count of all its rows.
 */
using System.Collections.Generic;

namespace Taltelor.EnterpriseBlazor.Models
{
    public class PagedList<T>
    {
        public int TotalRows { get; set; }

        public List<T> Items { get; set; } = new();
    }
}
