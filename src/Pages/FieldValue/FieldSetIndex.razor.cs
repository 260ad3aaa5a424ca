/*
 * Admin-only page routed at the data values path; the optional integer segment binds to Id.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Taltelor.EnterpriseBlazor.Pages.FieldValue
{
    [Authorize(Roles = "Admin")]
    [Route("/admin/master/data_values/{Id:int?}")]
    public partial class FieldSetIndex: ComponentBase
    {
        [Parameter] public int Id { get; set; }
    }
}
