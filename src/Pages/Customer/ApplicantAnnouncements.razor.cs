/*
 * Blazor page component that fetches announcements and notifications from the announcement client
 * when it initializes and shows them in a scrolling card. The render tree is built in code rather
 * than markup. While the fetch is pending, a loading flag makes the page show skeleton
 * placeholders. After the fetch, the page either stores the response DTO or passes the exception
 * result to a ServerSideValidator child, whose reference BuildRenderTree captures on each render.
 * RenderUpdates lists announcements first, then notifications, each through RenderEntry, and falls
 * back to RenderEmptyMessage when a list is null or empty.
 */
using Taltelor.Application.Shared.Common;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Pages.Customer
{
    public class ApplicantAnnouncements : ComponentBase
    {
        /// <summary>
        /// Seven alternating widths, one MudSkeleton per entry, so the placeholder looks like
        /// ragged lines of text; only the first entry also gets a fixed height.
        /// </summary>
        private static readonly string[] SkeletonWidths = { "100%", "80%", "100%", "80%", "100%", "80%", "100%" };

        [Inject]
        private ISnackbar Snackbar { get; set; }
        [Inject]
        private IDialogService DialogService { get; set; }
        [Inject]
        private IAnnouncementClient AnnouncementClient { get; set; }
        [Inject]
        private IJSRuntime Js { get; set; }
        /// <summary>
        /// Not injected; BuildRenderTree assigns it through component reference capture, and the
        /// failure branch of the loader calls Validate on it.
        /// </summary>
        private ServerSideValidator ServerSideValidator { get; set; }
        private GetAllRecordInput Query { get; set; } = new GetAllRecordInput();
        private Application.Shared.Announcement.AnnoucementResponseDto AnnoucementResponseDto { get; set; }
        /// <summary>
        /// True from the start of the fetch until its result has been handled, and BuildRenderTree
        /// reads it to choose between the skeleton card and the content card.
        /// </summary>
        public bool loading { get; set; } = false;
        protected override async Task OnInitializedAsync()
        {
            await GetAllAnnouncementsForRto();
        }

        /// <summary>
        /// Sets loading first so any render during the await shows skeletons. Success puts the
        /// payload in AnnoucementResponseDto; failure sends the exception result to the validator
        /// instead. Both branches clear loading afterwards.
        /// </summary>
        private async Task GetAllAnnouncementsForRto()
        {
            loading = true;
            var responseWrapper = await AnnouncementClient.GetAllAnnouncementsForRto();
            if (responseWrapper.Success)
            {
                // Response is held as a general result object, so it must be cast to the success
                // type carrying the DTO before Result can be read.
                var successResult = responseWrapper.Response as SuccessResult<Application.Shared.Announcement.AnnoucementResponseDto>;
                AnnoucementResponseDto = successResult.Result;
            }
            else
            {
                var exceptionResult = responseWrapper.Response as ExceptionResult;
                ServerSideValidator.Validate(exceptionResult);
            }
            loading = false;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Rendered ahead of the loading check, so the validator exists in both states and its
            // reference is captured again on every render; sequence numbers 20 and 21 stay clear
            // of those used by either branch.
            builder.OpenComponent<ServerSideValidator>(20);
            builder.AddComponentReferenceCapture(21, value => ServerSideValidator = (ServerSideValidator)value);
            builder.CloseComponent();
            if (loading)
            {
                builder.OpenComponent<MudCard>(0);
                builder.AddAttribute(1, "Elevation", 0);
                builder.AddAttribute(2, "Outlined", true);
                builder.AddAttribute(3, "Class", "rounded-0");
                // Fixed to the viewport height minus 135px, the same height the loaded card uses,
                // so the page does not jump when loading finishes.
                builder.AddAttribute(4, "Style", "height:calc(100vh - 135px);");
                builder.AddAttribute(5, "ChildContent", (RenderFragment)(card =>
                {
                    card.OpenComponent<MudCardContent>(0);
                    card.AddAttribute(1, "ChildContent", (RenderFragment)RenderSkeletons);
                    card.CloseComponent();
                }));
                builder.CloseComponent();
            }
            else
            {
                // Sequence numbers 10 to 14 differ from the skeleton branch's 0 to 5, so the
                // renderer treats the two cards as different frames when loading flips.
                builder.OpenComponent<MudCard>(10);
                builder.AddAttribute(11, "Elevation", 1);
                builder.AddAttribute(12, "Class", "rounded-lg");
                // overflow:auto makes the list scroll inside the fixed-height card instead of
                // growing the page.
                builder.AddAttribute(13, "Style", "height:calc(100vh - 135px);background-color:transparent;overflow:auto");
                builder.AddAttribute(14, "ChildContent", (RenderFragment)(card =>
                {
                    card.OpenComponent<MudCardHeader>(0);
                    card.AddAttribute(1, "Class", "bg-light py-2");
                    card.AddAttribute(2, "CardHeaderContent", (RenderFragment)(header =>
                    {
                        header.OpenComponent<MudText>(0);
                        header.AddAttribute(1, "Typo", Typo.h6);
                        header.AddAttribute(2, "Class", "poppins-bold");
                        header.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, "UPDATES")));
                        header.CloseComponent();
                    }));
                    card.CloseComponent();
                    card.OpenComponent<MudCardContent>(3);
                    card.AddAttribute(4, "Class", "px-0 py-0");
                    card.AddAttribute(5, "ChildContent", (RenderFragment)RenderUpdates);
                    card.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Every iteration reuses sequence numbers 0 to 2, which is correct for a loop because the
        /// numbers mark the source position, not the item. For example, i = 0 renders width 100%
        /// with height 42px, and i = 1 renders width 80% at the default height.
        /// </summary>
        private void RenderSkeletons(RenderTreeBuilder builder)
        {
            for (var i = 0; i < SkeletonWidths.Length; i++)
            {
                builder.OpenComponent<MudSkeleton>(0);
                builder.AddAttribute(1, "Width", SkeletonWidths[i]);
                if (i == 0)
                {
                    builder.AddAttribute(2, "Height", "42px;");
                }
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// The two lists are handled independently, so a page can show announcements above a "No
        /// Remarks" message, or the reverse.
        /// </summary>
        private void RenderUpdates(RenderTreeBuilder builder)
        {
            if (AnnoucementResponseDto?.Annoucements != null && AnnoucementResponseDto.Annoucements.Count != 0)
            {
                foreach (var item in AnnoucementResponseDto.Annoucements)
                {
                    // UriLink serves as both the title link and the "read more" link, and
                    // CretaedOn supplies the date.
                    RenderEntry(builder, 0, Icons.Material.Outlined.Announcement, item.UriLink, item.Title, item.CretaedOn, item.Description, true);
                }
            }
            else
            {
                RenderEmptyMessage(builder, 1, "No Announcements");
            }

            if (AnnoucementResponseDto?.Notifications != null && AnnoucementResponseDto.Notifications.Count != 0)
            {
                foreach (var item in AnnoucementResponseDto.Notifications)
                {
                    // Every notification links to the same relative route, is titled "Remarks" and
                    // shows its Data as body text, with no "read more" link.
                    RenderEntry(builder, 2, Icons.Material.Outlined.Message, "cs/notifications", "Remarks", item.CreateOn, item.Data, false);
                }
            }
            else
            {
                RenderEmptyMessage(builder, 3, "No Remarks");
            }
        }

        /// <summary>
        /// Lays out one entry: a large icon on the left, then a column holding a row with the title
        /// link and the date, the body text, and optionally a "read more" anchor. title and text
        /// are objects because AddContent accepts them directly.
        /// </summary>
        private static void RenderEntry(RenderTreeBuilder builder, int sequence, string icon, string link, object title, DateTime date, object text, bool showReadMore)
        {
            builder.OpenComponent<MudPaper>(sequence);
            builder.AddAttribute(10, "Elevation", 0);
            builder.AddAttribute(11, "Class", "pa-4 rounded-0 ma-3");
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenElement(0, "div");
                paper.AddAttribute(1, "class", "d-flex");
                paper.OpenComponent<MudIcon>(2);
                paper.AddAttribute(3, "Class", "mx-auto");
                paper.AddAttribute(4, "Icon", icon);
                paper.AddAttribute(5, "Size", Size.Large);
                paper.CloseComponent();
                paper.OpenElement(6, "div");
                paper.AddAttribute(7, "class", "d-flex flex-column px-4");
                paper.OpenElement(8, "div");
                paper.AddAttribute(9, "class", "d-flex justify-content-between align-center");
                paper.OpenComponent<MudText>(10);
                paper.AddAttribute(11, "Typo", Typo.subtitle1);
                paper.AddAttribute(12, "Align", Align.Start);
                paper.AddAttribute(13, "Class", "poppins-bold");
                paper.AddAttribute(14, "ChildContent", (RenderFragment)(titleText =>
                {
                    titleText.OpenComponent<MudLink>(0);
                    titleText.AddAttribute(1, "Href", link);
                    // The title link opens in a new browsing context, matching the "read more"
                    // anchor below.
                    titleText.AddAttribute(2, "Target", "_blank");
                    titleText.AddAttribute(3, "Underline", Underline.None);
                    titleText.AddAttribute(4, "ChildContent", (RenderFragment)(linkText => linkText.AddContent(0, title)));
                    titleText.CloseComponent();
                }));
                paper.CloseComponent();
                paper.OpenComponent<MudText>(15);
                paper.AddAttribute(16, "Typo", Typo.caption);
                paper.AddAttribute(17, "Class", "poppins-bold");
                // ToShortDateString formats with the current culture, so the date's appearance
                // depends on the culture the component runs under.
                paper.AddAttribute(18, "ChildContent", (RenderFragment)(dateText => dateText.AddContent(0, date.ToShortDateString())));
                paper.CloseComponent();
                // Closes the title/date row; the two CloseElement calls at the end close the
                // column and then the outer flex div, so opens and closes must stay paired in this
                // order.
                paper.CloseElement();
                paper.OpenComponent<MudText>(19);
                paper.AddAttribute(20, "Typo", Typo.body2);
                paper.AddAttribute(21, "Align", Align.Start);
                paper.AddAttribute(22, "Class", "my-1");
                paper.AddAttribute(23, "ChildContent", (RenderFragment)(bodyText => bodyText.AddContent(0, text)));
                paper.CloseComponent();
                if (showReadMore)
                {
                    paper.OpenElement(24, "a");
                    paper.AddAttribute(25, "target", "_blank");
                    paper.AddAttribute(26, "href", link);
                    paper.AddAttribute(27, "class", "text-muted");
                    paper.AddContent(28, "read more");
                    paper.CloseElement();
                }
                paper.CloseElement();
                paper.CloseElement();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// The caller passes the sequence so the two empty messages in RenderUpdates (1 and 3)
        /// occupy distinct frames. Flex centering inside a 200px-tall box places the text in the
        /// middle of that area.
        /// </summary>
        private static void RenderEmptyMessage(RenderTreeBuilder builder, int sequence, string message)
        {
            builder.OpenComponent<MudText>(sequence);
            builder.AddAttribute(20, "Typo", Typo.body2);
            builder.AddAttribute(21, "Style", "display: flex;justify-content: center;align-items: center; height: 200px;");
            builder.AddAttribute(22, "ChildContent", (RenderFragment)(text => text.AddContent(0, message)));
            builder.CloseComponent();
        }
    }
}
