/*
 * The breadcrumb trail that pages set and the layout shows.
 */
using MudBlazor;
using System.Collections.Generic;

namespace Taltelor.EnterpriseBlazor.Services
{
    public interface IBreadcrumbService
    {
        List<BreadcrumbItem> BreadcrumbItems { get; set; }

        void Reset();

        void SetBreadcrumbItems(List<BreadcrumbItem> breadcrumbItems);
    }
}
