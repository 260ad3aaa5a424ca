/*
 * Shows an admin-only page with a search box above a virtualized one-column table of role names.
 * Each key released in the box resets the known total and tells the captured Virtualize component
 * to reload. Virtualize then calls LoadRoles for each window of rows it needs. LoadRoles asks the
 * roles client for page 1 of the filtered list, sized to reach the window's end, and keeps only
 * the rows from the window's start. A failed call goes to the captured server-side validator and
 * leaves the table empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Taltelor.EnterpriseBlazor.Features.Identity.Roles.Queries.GetRoles;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.FrontendResources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Pages.Roles
{
    [Authorize(Roles = "Admin")]
    [Route("/roles/rolesVirtualization")]
    public class RolesVirtualization : ComponentBase
    {
        [Parameter]
        public List<RoleItem> RoleItems { get; set; }

        [Parameter]
        public int TotalSize { get; set; }

        [Inject]
        private IRolesClient RolesClient { get; set; }

        public string Search { get; set; }

        private Virtualize<RoleItem> RolesList { get; set; }

        private Shared.ServerSideValidator ServerSideValidator { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Shared.ServerSideValidator>(24);
            // This reference capture fills ServerSideValidator, which LoadRoles uses when a
            // request fails.
            builder.AddComponentReferenceCapture(25, value => ServerSideValidator = (Shared.ServerSideValidator)value);
            builder.CloseComponent();
            builder.OpenComponent<MudSimpleTable>(0);
            builder.AddAttribute(1, "Style", "max-height: 50px");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(table =>
            {
                table.OpenComponent<MudTextField<string>>(3);
                table.AddAttribute(4, "onkeyup", EventCallback.Factory.Create<KeyboardEventArgs>(this, Rerender));
                table.AddAttribute(5, "Placeholder", Resource.Search);
                table.AddAttribute(6, "Adornment", Adornment.Start);
                table.AddAttribute(7, "AdornmentIcon", Icons.Material.Filled.Search);
                table.AddAttribute(8, "IconSize", Size.Small);
                table.AddAttribute(9, "Class", "mt-0");
                table.AddAttribute(10, "Value", Search);
                table.AddAttribute(11, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Search = value));
                // Immediate makes ValueChanged update Search while typing, so the keyup refresh
                // queries with the current text.
                table.AddAttribute(22, "Immediate", true);
                table.CloseComponent();
                table.AddMarkupContent(12, "\r\n    ");
                table.AddMarkupContent(13, "<thead><tr><th>Name</th></tr></thead>\r\n    ");
                table.OpenElement(14, "tbody");
                table.OpenComponent<Virtualize<RoleItem>>(15);
                table.AddAttribute(16, "ItemsProvider", new ItemsProviderDelegate<RoleItem>(LoadRoles));
                table.AddAttribute(17, "ChildContent", (RenderFragment<RoleItem>)(role => row =>
                {
                    row.OpenElement(18, "tr");
                    row.OpenElement(19, "td");
                    row.AddAttribute(20, "class", "align-middle");
                    row.AddContent(21, role.Name);
                    row.CloseElement();
                    row.CloseElement();
                }));
                // Rerender needs this captured reference to call RefreshDataAsync.
                table.AddComponentReferenceCapture(23, value => RolesList = (Virtualize<RoleItem>)value);
                table.CloseComponent();
                table.CloseElement();
            }));
            builder.CloseComponent();
        }

        private async Task Rerender(KeyboardEventArgs val)
        {
            Console.WriteLine(val.ToString());
            // With the total at zero, the next LoadRoles call computes roleNum as 0 and requests a
            // full Count of rows. It is not capped by the row count of the previous search.
            TotalSize = 0;
            await RolesList.RefreshDataAsync();
        }

        private async ValueTask<ItemsProviderResult<RoleItem>> LoadRoles(ItemsProviderRequest request)
        {
            // Limits the window to the rows known to remain. For example, with TotalSize 50,
            // StartIndex 40 and Count 20, roleNum is 10.
            var roleNum = Math.Min(request.Count, TotalSize - request.StartIndex);
            // Always asks for page 1 with enough rows to reach the window's end. In the example
            // above that is 40 + 10 = 50 rows.
            var httpResponse = await RolesClient.GetRoles(new GetRolesQuery
            {
                SearchText = Search,
                PageNumber = 1,
                RowsPerPage = request.StartIndex + (roleNum == 0 ? request.Count : roleNum)
            });

            if (httpResponse.Success)
            {
                var successResult = httpResponse.Response as Models.SuccessResult<RolesResponse>;
                // Drops the rows before the window, so 50 fetched rows with StartIndex 40 leave
                // 10.
                RoleItems = successResult.Result.Roles.Items.Skip(request.StartIndex).ToList();
                TotalSize = successResult.Result.Roles.TotalRows;
            }
            else
            {
                // Reports the error and returns an empty window with total 0, so the table shows
                // no rows.
                var errorResult = httpResponse.Response as Models.ExceptionResult;
                ServerSideValidator.Validate(errorResult);
                RoleItems = new List<RoleItem>();
                TotalSize = 0;
            }

            return new ItemsProviderResult<RoleItem>(RoleItems, TotalSize);
        }
    }
}
