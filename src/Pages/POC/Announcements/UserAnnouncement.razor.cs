/*
 * Loads the announcement list once when the page initializes and renders each announcement as a
 * card with a title link, a creation date and a description. OnInitializedAsync sets the
 * breadcrumb trail and then awaits the fetch. The fetch raises the loading flag, stores the list
 * on success or passes the error to ServerSideValidator on failure, and then lowers the flag.
 * BuildRenderTree reads that flag and the stored list to choose between skeleton placeholders and
 * the cards. The validator reference it uses is captured during rendering.
 */
using Taltelor.Application.Shared.Announcement;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using Taltelor.FrontendResources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Pages.POC.Announcements
{
    /// <summary>
    /// Only users in the Company role can open this page; it renders inside CustomerLayout at
    /// /user/announcements.
    /// </summary>
    [Authorize(Roles = "Company")]
    [Layout(typeof(CustomerLayout))]
    [Route("/user/announcements")]
    public class UserAnnouncement : ComponentBase
    {
        [Inject]
        ISnackbar Snackbar { get; set; }
        [Inject]
        IDialogService DialogService { get; set; }
        [Inject]
        IAnnouncementClient AnnouncementClient { get; set; }
        [Inject]
        IJSRuntime Js { get; set; }
        [Inject]
        IBreadcrumbService BreadcrumbService { get; set; }
        #region Properties
        /// <summary>
        /// Assigned by the reference capture in BuildRenderTree, and used only to report a failed
        /// fetch.
        /// </summary>
        ServerSideValidator ServerSideValidator;

        /// <summary>
        /// Null until a fetch succeeds; while it is null the list area renders an empty paper.
        /// </summary>
        List<AnnouncementDto> GetAllResponse { get; set; }
        #endregion
        /// <summary>
        /// While true, BuildRenderTree shows skeleton placeholders instead of the list.
        /// </summary>
        public bool loading { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // The trail is a Home link to the site root, followed by a disabled "Announcement"
            // entry for the current page.
            BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>
            {
                new BreadcrumbItem(Resource.Home , href: "/"),
                new BreadcrumbItem("Announcement", href:"#", disabled: true)
            });
            await GetAllAnnouncementsForRto();
        }

        private async Task GetAllAnnouncementsForRto()
        {
            // Raised before the await, so any render that happens while the request is pending
            // shows the skeletons.
            loading = true;
            var responseWrapper = await AnnouncementClient.GetAllAnnouncementsForRto();
            if (responseWrapper.Success)
            {
                // A successful wrapper carries a SuccessResult whose Result holds the announcement
                // list.
                var successResult = responseWrapper.Response as SuccessResult<AnnoucementResponseDto>;
                GetAllResponse = successResult.Result.Annoucements;
                // Requests a re-render as soon as the list is stored, rather than waiting for the
                // lifecycle method to return.
                StateHasChanged();
            }
            else
            {
                // A failed wrapper carries an ExceptionResult, which is handed to the validator to
                // display.
                var exceptionResult = responseWrapper.Response as ExceptionResult;
                ServerSideValidator.Validate(exceptionResult);
            }
            // Cleared on both the success and the failure path.
            loading = false;
        }

        /// <summary>
        /// Each sequence number is a fixed constant tied to its source position, because Blazor's
        /// diffing compares frames by these numbers. When editing, keep them literal, unique and
        /// increasing; gaps such as 6, 9 or 12 do no harm.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Rendered on every pass, outside the loading branch, so the captured reference
            // survives switches between skeletons and list.
            builder.OpenComponent<ServerSideValidator>(0);
            builder.AddComponentReferenceCapture(1, value => ServerSideValidator = (ServerSideValidator)value);
            builder.CloseComponent();
            if (loading)
            {
                builder.OpenComponent<MudPaper>(2);
                builder.AddAttribute(3, "Class", "pa-5");
                // Four skeleton bars are shown: one with the default animation, one with no
                // animation and two with a wave animation.
                builder.AddAttribute(4, "ChildContent", (RenderFragment)(paper =>
                {
                    paper.OpenComponent<MudSkeleton>(5);
                    paper.CloseComponent();
                    paper.OpenComponent<MudSkeleton>(7);
                    paper.AddAttribute(8, "Animation", Animation.False);
                    paper.CloseComponent();
                    paper.OpenComponent<MudSkeleton>(10);
                    paper.AddAttribute(11, "Animation", Animation.Wave);
                    paper.CloseComponent();
                    paper.OpenComponent<MudSkeleton>(13);
                    paper.AddAttribute(14, "Animation", Animation.Wave);
                    paper.CloseComponent();
                }));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<MudPaper>(15);
                builder.AddAttribute(16, "Elevation", 0);
                builder.AddAttribute(17, "Style", "background-color : transparent");
                builder.AddAttribute(18, "ChildContent", (RenderFragment)(list =>
                {
                    if (GetAllResponse == null)
                    {
                        return;
                    }
                    // Each announcement becomes one bordered card. The same sequence numbers
                    // repeat on every iteration, so cards are matched by their position in the
                    // list.
                    foreach (var item in GetAllResponse)
                    {
                        list.OpenComponent<MudPaper>(19);
                        list.AddAttribute(20, "Class", "pa-4 my-2 border-left");
                        list.AddAttribute(21, "ChildContent", (RenderFragment)(card =>
                        {
                            card.OpenComponent<MudGrid>(22);
                            card.AddAttribute(23, "Spacing", 1);
                            card.AddAttribute(24, "ChildContent", (RenderFragment)(grid =>
                            {
                                grid.OpenComponent<MudItem>(25);
                                // The title takes 10 of 12 grid columns and the date takes the
                                // other 2, so both share one row on medium and wider screens. The
                                // description at 12 columns then fills its own row below them.
                                grid.AddAttribute(26, "md", 10);
                                grid.AddAttribute(27, "ChildContent", (RenderFragment)(cell =>
                                {
                                    cell.OpenComponent<MudText>(28);
                                    cell.AddAttribute(29, "Class", "mr-1");
                                    cell.AddAttribute(30, "Typo", Typo.body1);
                                    cell.AddAttribute(31, "ChildContent", (RenderFragment)(text =>
                                    {
                                        text.OpenComponent<MudLink>(32);
                                        text.AddAttribute(33, "Href", item.UriLink);
                                        // Opens the announcement link in a new browser tab.
                                        text.AddAttribute(34, "Target", "_blank");
                                        text.AddAttribute(35, "Underline", Underline.None);
                                        text.AddAttribute(36, "ChildContent", (RenderFragment)(link =>
                                        {
                                            link.AddContent(37, item.Title);
                                        }));
                                        text.CloseComponent();
                                    }));
                                    cell.CloseComponent();
                                }));
                                grid.CloseComponent();

                                grid.OpenComponent<MudItem>(39);
                                grid.AddAttribute(40, "md", 2);
                                grid.AddAttribute(41, "ChildContent", (RenderFragment)(cell =>
                                {
                                    cell.OpenComponent<MudText>(42);
                                    cell.AddAttribute(43, "Typo", Typo.body2);
                                    cell.AddAttribute(44, "Class", "text-primary");
                                    cell.AddAttribute(45, "ChildContent", (RenderFragment)(text =>
                                    {
                                        text.OpenElement(46, "b");
                                        text.OpenComponent<DateTimePreview>(47);
                                        // Shows the creation date in bold through DateTimePreview;
                                        // the property name CretaedOn is used exactly as the DTO
                                        // defines it.
                                        text.AddAttribute(48, "Date", item.CretaedOn);
                                        text.CloseComponent();
                                        text.CloseElement();
                                    }));
                                    cell.CloseComponent();
                                }));
                                grid.CloseComponent();

                                grid.OpenComponent<MudItem>(50);
                                grid.AddAttribute(51, "md", 12);
                                grid.AddAttribute(52, "ChildContent", (RenderFragment)(cell =>
                                {
                                    cell.OpenComponent<MudText>(53);
                                    cell.AddAttribute(54, "Typo", Typo.body2);
                                    cell.AddAttribute(55, "Class", "text-primary");
                                    cell.AddAttribute(56, "ChildContent", (RenderFragment)(text =>
                                    {
                                        text.AddContent(57, item.Description);
                                    }));
                                    cell.CloseComponent();
                                }));
                                grid.CloseComponent();
                            }));
                            card.CloseComponent();
                        }));
                        list.CloseComponent();
                    }
                }));
                builder.CloseComponent();
            }
        }

    }
}
