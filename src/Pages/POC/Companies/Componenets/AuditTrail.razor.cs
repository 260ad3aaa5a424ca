/*
 * Shows a company's audit trail as a timeline of notification entries. On initialization it sets
 * the breadcrumb, then GetAll fetches the entries for CompanyId through the notification client
 * and keeps them in GetAllResponse, with _loading set for the length of the call. BuildRenderTree
 * picks one of three views from that state: skeleton placeholders while loading, a timeline card
 * when entries exist, or an empty-state card otherwise. A failed fetch is handed to the
 * ServerSideValidator instance, and that reference is set only by the capture in the render tree.
 */
using Taltelor.Application.Shared.AppNotification;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Services;
using FluentValidation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Taltelor.FrontendResources;
using Taltelor.EnterpriseBlazor.Shared;

namespace Taltelor.EnterpriseBlazor.Pages.POC.Companies.Componenets
{
    [Authorize]
    public class AuditTrail : ComponentBase
    {
        
        /// <summary>
        /// Read only inside GetAll, so a new value after initialization brings in new entries only
        /// when GetAll runs again.
        /// </summary>
        [Parameter]
        public int CompanyId { get; set; }
        #region Injects
        [Inject]
        private ISnackbar Snackbar { get; set; } = default!;
        [Inject]
        private IDialogService DialogService { get; set; } = default!;
        [Inject]
        private IBreadcrumbService BreadcrumbService { get; set; } = default!;
        [Inject]
        private IAppNotificationClient AppNotificationClient { get; set; } = default!;
        [Inject]
        private NavigationManager NavigationManager { get; set; } = default!;
        [Inject]
        private IJSRuntime Js { get; set; } = default!;
        #endregion
        #region Component References
        /// <summary>
        /// Assigned by the reference capture in BuildRenderTree, not by injection, and stays
        /// default until a render has attached the validator.
        /// </summary>
        private ServerSideValidator ServerSideValidator { get; set; } = default!;
        #endregion
        #region Variable Declaration
        /// <summary>
        /// Null until the first successful fetch; BuildRenderTree treats null and an empty list
        /// alike and shows the empty-state card, and a failed fetch leaves the earlier value in
        /// place.
        /// </summary>
        private List<AppNotificationDto> GetAllResponse { get; set; }
        private AppNotificationDto AppNotificationDto { get; set; } = new AppNotificationDto();
        /// <summary>
        /// Checked first in BuildRenderTree, so while it is true the skeleton shows even if an
        /// earlier list is held.
        /// </summary>
        private bool _loading = false;
        #endregion
        protected override async Task OnInitializedAsync()
        {
            // The trailing true is BreadcrumbItem's disabled flag, so the current page's item is
            // shown but not clickable.
            BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>
            {
                new BreadcrumbItem(Resource.Home,href: "/"),
                new BreadcrumbItem("AuditTrail", href: "#", true)
            });
            // Because this await happens in OnInitializedAsync, Blazor renders once while the call
            // is pending (showing the skeleton, since _loading is already true) and again when it
            // completes.
            await GetAll();
        }

        /// <summary>
        /// Public, so a parent holding a reference can reload the list; it calls no StateHasChanged
        /// itself, so outside the lifecycle the new state shows on the next render.
        /// </summary>
        public async Task GetAll()
        {
            _loading = true;
            var response = await AppNotificationClient.GetAuditTrail(CompanyId);
            if (response.Success)
            {
                // A successful response carries the list wrapped in a SuccessResult, and its
                // Result replaces the held list wholesale.
                SuccessResult<List<AppNotificationDto>> claim = response.Response as SuccessResult<List<AppNotificationDto>>;
                GetAllResponse = claim.Result;
                _loading = false;
            }
            else
            {
                // A failed response carries an ExceptionResult, which is passed to the validator
                // component instead of being stored.
                var claim = response.Response as ExceptionResult;

                ServerSideValidator.Validate(claim);
                // _loading is cleared in both branches so the skeleton goes away whatever the
                // outcome; an exception from the client call skips both branches and leaves it
                // true.
                _loading = false;
            }
        }

        /// <summary>
        /// Builds the markup in code; each sequence number is tied to one source position so
        /// Blazor's diff can match frames between renders, which is why the numbers are literals
        /// and never computed.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Emitted first and outside the three-way choice, so the validator stays in the tree
            // across state changes and the captured reference keeps pointing at the same instance.
            builder.OpenComponent<ServerSideValidator>(0);
            builder.AddComponentReferenceCapture(1, value => ServerSideValidator = (ServerSideValidator)value);
            builder.CloseComponent();
            if (_loading)
            {
                builder.OpenComponent<MudPaper>(2);
                builder.AddAttribute(3, "Class", "pa-4");
                // Three skeleton bars of shrinking width (80%, 60%, 40%) stand in for a heading
                // and two text lines until data arrives.
                builder.AddAttribute(4, "ChildContent", (RenderFragment)(paper =>
                {
                    paper.OpenComponent<MudSkeleton>(5);
                    paper.AddAttribute(6, "Height", "35px");
                    paper.AddAttribute(7, "Width", "80%");
                    paper.CloseComponent();
                    paper.OpenComponent<MudSkeleton>(8);
                    paper.AddAttribute(9, "Height", "20px");
                    paper.AddAttribute(10, "Width", "60%");
                    paper.CloseComponent();
                    paper.OpenComponent<MudSkeleton>(11);
                    paper.AddAttribute(12, "Height", "20px");
                    paper.AddAttribute(13, "Width", "40%");
                    paper.CloseComponent();
                }));
                builder.CloseComponent();
            }
            else if (GetAllResponse != null && GetAllResponse.Count > 0)
            {
                // Reached only when loading has finished and the list holds at least one entry.
                builder.OpenComponent<MudCard>(14);
                builder.AddAttribute(15, "Outlined", true);
                builder.AddAttribute(16, "Class", "mb-4 pa-3");
                builder.AddAttribute(17, "ChildContent", (RenderFragment)(card =>
                {
                    card.OpenComponent<MudCardHeader>(18);
                    card.AddAttribute(19, "Class", "pb-2");
                    card.AddAttribute(20, "ChildContent", (RenderFragment)(header =>
                    {
                        header.OpenComponent<MudText>(21);
                        header.AddAttribute(22, "Typo", Typo.h5);
                        header.AddAttribute(23, "Class", "font-weight-bold");
                        header.AddAttribute(24, "ChildContent", (RenderFragment)(text => text.AddContent(25, "Audit Trail")));
                        header.CloseComponent();
                    }));
                    card.CloseComponent();
                    card.OpenComponent<MudCardContent>(26);
                    card.AddAttribute(27, "ChildContent", (RenderFragment)(content =>
                    {
                        content.OpenComponent<MudTimeline>(28);
                        content.AddAttribute(29, "ChildContent", (RenderFragment)(timeline =>
                        {
                            // Every iteration reuses sequence numbers 30 to 39, which is allowed
                            // because they mark the same source position; each pass has its own
                            // item variable, so the lambdas below capture the entry of that pass.
                            foreach (var item in GetAllResponse)
                            {
                                timeline.OpenComponent<MudTimelineItem>(30);
                                timeline.AddAttribute(31, "ChildContent", (RenderFragment)(timelineItem =>
                                {
                                    timelineItem.OpenComponent<MudText>(32);
                                    timelineItem.AddAttribute(33, "Class", "font-weight-medium");
                                    timelineItem.AddAttribute(34, "ChildContent", (RenderFragment)(text => text.AddContent(35, item.Data)));
                                    timelineItem.CloseComponent();
                                    timelineItem.OpenComponent<MudText>(36);
                                    timelineItem.AddAttribute(37, "Class", "text-primary");
                                    // Day-month-year with a 24-hour clock, so an entry made at
                                    // 2:07 PM shows its time as 14:07.
                                    timelineItem.AddAttribute(38, "ChildContent", (RenderFragment)(text => text.AddContent(39, item.CreateOn.ToString("dd-MM-yyyy HH:mm"))));
                                    timelineItem.CloseComponent();
                                }));
                                timeline.CloseComponent();
                            }
                        }));
                        content.CloseComponent();
                    }));
                    card.CloseComponent();
                }));
                builder.CloseComponent();
            }
            else
            {
                // Reached when loading has finished and the list is null or empty, which includes
                // the state after a failed first fetch.
                builder.OpenComponent<MudCard>(40);
                builder.AddAttribute(41, "Outlined", true);
                builder.AddAttribute(42, "Class", "mb-4 pa-3");
                builder.AddAttribute(43, "ChildContent", (RenderFragment)(card =>
                {
                    card.OpenComponent<MudCardHeader>(44);
                    card.AddAttribute(45, "Class", "pb-2");
                    card.AddAttribute(46, "ChildContent", (RenderFragment)(header =>
                    {
                        header.OpenComponent<MudText>(47);
                        header.AddAttribute(48, "Typo", Typo.h5);
                        header.AddAttribute(49, "Class", "font-weight-bold");
                        header.AddAttribute(50, "ChildContent", (RenderFragment)(text => text.AddContent(51, "Audit Trail")));
                        header.CloseComponent();
                    }));
                    card.CloseComponent();
                    card.OpenComponent<MudCardContent>(52);
                    card.AddAttribute(53, "Class", "text-center");
                    card.AddAttribute(54, "ChildContent", (RenderFragment)(content =>
                    {
                        content.OpenComponent<MudIcon>(55);
                        content.AddAttribute(56, "Icon", Icons.Material.Filled.Info);
                        content.AddAttribute(57, "Class", "mb-2");
                        content.AddAttribute(58, "Size", Size.Large);
                        content.AddAttribute(59, "Color", Color.Secondary);
                        content.CloseComponent();
                        content.OpenComponent<MudText>(60);
                        content.AddAttribute(61, "Typo", Typo.body1);
                        content.AddAttribute(62, "Color", Color.Secondary);
                        content.AddAttribute(63, "ChildContent", (RenderFragment)(text => text.AddContent(64, "No data available yet.")));
                        content.CloseComponent();
                    }));
                    card.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }
    }
}
