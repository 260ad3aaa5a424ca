/*
 * Holds the current breadcrumb trail; the list stays null until Reset or SetBreadcrumbItems first
 * runs.
 */
using MudBlazor;
using System.Collections.Generic;
using System.Linq;
using Taltelor.EnterpriseBlazor.Interfaces;

namespace Taltelor.EnterpriseBlazor.Services
{
    public class BreadcrumbService : IBreadcrumbService
    {
        public List<BreadcrumbItem> BreadcrumbItems { get; set; }

        public void Reset()
        {
            BreadcrumbItems = new List<BreadcrumbItem>();
        }

        public void SetBreadcrumbItems(List<BreadcrumbItem> breadcrumbItems)
        {
            BreadcrumbItems = new List<BreadcrumbItem>();
            // Items with null, empty or whitespace Text are dropped, so three items with one blank
            // label become two; a null argument throws.
            BreadcrumbItems = breadcrumbItems.Where(h => !string.IsNullOrWhiteSpace(h.Text)).ToList();
        }
    }
}
