/*
 * Loads the remarks for one company and shows them as cards inside a dialog. OnInitializedAsync
 * calls GetAll, which sends a query carrying companyId through the remarks client. On success it
 * stores the list; on failure it passes the exception to a captured ServerSideValidator.
 * BuildRenderTree always emits that validator first, then either a skeleton placeholder while
 * _loading is set or a MudDialog. Each remark becomes a full-width card with its message on the
 * left and its last-updated date on the right.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Taltelor.Application.Shared.Common;
using Taltelor.Application.Shared.Remark;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Pages.Customer.ApplicationForm.Components
{
    public class ViewRemarks : ComponentBase
    {
        /// <summary>
        /// Copied into Query.CompanyId on every GetAll call, so each fetch is scoped to the current
        /// value.
        /// </summary>
        [Parameter] public int companyId { get; set; }

        [Inject]
        private ISnackbar Snackbar { get; set; }

        [Inject]
        private IDialogService DialogService { get; set; }

        [Inject]
        private IBreadcrumbService BreadcrumbService { get; set; }

        [Inject]
        private IRemarksClient RemarksClient { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        /// <summary>
        /// Set by the reference capture in BuildRenderTree; GetAll uses it to surface a failed
        /// response.
        /// </summary>
        ServerSideValidator ServerSideValidator { get; set; }

        /// <summary>
        /// One instance is reused across calls; only CompanyId is written here.
        /// </summary>
        GetAllRecordInput Query { get; set; } = new();

        bool _loading = false;

        /// <summary>
        /// Stays null until a successful response; RenderRemarks treats null as an empty list.
        /// </summary>
        List<RemarkDto> GetAllResponse { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await GetAll();
        }

        /// <summary>
        /// Public, so it can be called again to reload. _loading is raised before the await so any
        /// render during the request shows skeletons, and cleared afterwards so the next render
        /// shows the dialog.
        /// </summary>
        public async Task GetAll()
        {
            _loading = true;
            Query.CompanyId = companyId;
            var response = await RemarksClient.GetAll(Query);
            if (response.Success)
            {
                // Success carries a SuccessResult wrapping the list; the `as` cast yields null for
                // any other type.
                var successResult = response.Response as SuccessResult<List<RemarkDto>>;
                GetAllResponse = successResult.Result;
            }
            else
            {
                // On failure GetAllResponse is left untouched, so any earlier list is still shown.
                var exception = response.Response as ExceptionResult;
                ServerSideValidator.Validate(exception);
            }
            _loading = false;
        }

        /// <summary>
        /// Sequence numbers are fixed literals so Blazor's diff can match frames between renders.
        /// The validator sits outside the branch so it stays mounted and its reference survives the
        /// switch.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ServerSideValidator>(0);
            builder.AddComponentReferenceCapture(1, value => ServerSideValidator = (ServerSideValidator)value);
            builder.CloseComponent();
            if (_loading)
            {
                builder.OpenComponent<MudPaper>(2);
                builder.AddAttribute(3, "Class", "pa-5");
                builder.AddAttribute(4, "ChildContent", (RenderFragment)RenderSkeletons);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<MudDialog>(15);
                builder.AddAttribute(16, "DialogContent", (RenderFragment)RenderDialogContent);
                builder.CloseComponent();
            }
        }

        private void RenderSkeletons(RenderTreeBuilder builder)
        {
            // Four placeholder bars: the first uses the default animation, the second none, the
            // last two wave.
            builder.OpenComponent<MudSkeleton>(5);
            builder.CloseComponent();
            builder.OpenComponent<MudSkeleton>(7);
            builder.AddAttribute(8, "Animation", Animation.False);
            builder.CloseComponent();
            builder.OpenComponent<MudSkeleton>(10);
            builder.AddAttribute(11, "Animation", Animation.Wave);
            builder.CloseComponent();
            builder.OpenComponent<MudSkeleton>(13);
            builder.AddAttribute(14, "Animation", Animation.Wave);
            builder.CloseComponent();
        }

        private void RenderDialogContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(17);
            builder.AddAttribute(18, "Class", "mb-2");
            builder.AddAttribute(19, "ChildContent", (RenderFragment)RenderRemarks);
            builder.CloseComponent();
        }

        private void RenderRemarks(RenderTreeBuilder builder)
        {
            // A failed or pending load renders an empty grid instead of throwing.
            foreach (var item in GetAllResponse ?? new List<RemarkDto>())
            {
                // Reusing sequence numbers 20 to 22 on every iteration is expected, since they
                // come from one call site. md 12 gives each remark a full row.
                builder.OpenComponent<MudItem>(20);
                builder.AddAttribute(21, "md", 12);
                builder.AddAttribute(22, "ChildContent", RenderRemark(item));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Returns a fragment that closes over item, so each card renders its own remark.
        /// </summary>
        private RenderFragment RenderRemark(RemarkDto item) => builder =>
        {
            builder.OpenComponent<MudPaper>(23);
            builder.AddAttribute(24, "Class", "pa-4 border-left");
            builder.AddAttribute(25, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(26, "div");
                // Space-between pushes the message to the left edge and the date to the right.
                content.AddAttribute(27, "class", "d-flex justify-space-between ");

                content.OpenComponent<MudText>(28);
                content.AddAttribute(29, "Class", "mr-1");
                content.AddAttribute(30, "Typo", Typo.body1);
                content.AddAttribute(31, "ChildContent", (RenderFragment)(message => message.AddContent(32, item.Message)));
                content.CloseComponent();

                content.OpenComponent<MudText>(34);
                content.AddAttribute(35, "Typo", Typo.body2);
                content.AddAttribute(36, "Class", "text-secondary");
                // The minimum width keeps the date column from being squeezed by a long message.
                content.AddAttribute(37, "Style", "min-width:150px");
                content.AddAttribute(38, "Align", Align.Right);
                content.AddAttribute(39, "ChildContent", (RenderFragment)(date =>
                {
                    date.OpenElement(40, "b");
                    date.OpenComponent<DateTimePreview>(41);
                    date.AddAttribute(42, "Date", item.LastUpdated);
                    date.CloseComponent();
                    date.CloseElement();
                }));
                content.CloseComponent();

                content.CloseElement();
            }));
            builder.CloseComponent();
        };
    }
}
