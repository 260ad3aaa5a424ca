/*
 * Renders a read-only review card for a company's shareholders, with an Edit action that sends the
 * user back into the application form. A hand-built render tree produces a MudCard whose header
 * holds the title and an Edit button, and whose body shows either a MudTable of ShareHoldersDetail
 * rows or an empty-state prompt when that list has no entries. Clicking Edit takes the company id
 * from the first shareholder, or from CompanyDetail if the list is empty. It then posts that id
 * with a fixed form status through ICompanyClient.UpdateCompanyFormStatus, and navigates to the
 * create page only when the response reports success.
 */
using Taltelor.Application.Shared.ShareHolder;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Pages.Customer.ApplicationForm.Components
{
    /// <summary>
    /// Requires the Company role wherever Blazor's authorization checks are applied to this
    /// component.
    /// </summary>
    [Authorize(Roles = "Company")]
    public class ReviewShareHolders : ComponentBase
    {
        /// <summary>
        /// Sequence numbers are fixed literals that Blazor's diffing relies on to match frames
        /// across renders; they must not be computed or reused across different call sites in one
        /// builder.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudCard>(0);
            builder.AddAttribute(1, "Outlined", true);
            builder.AddAttribute(2, "Elevation", 1);
            builder.AddAttribute(3, "Class", " border-left");
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudCardHeader>(5);
                card.AddAttribute(6, "Style", "border-bottom:1px solid #dadfe8;");
                card.AddAttribute(7, "CardHeaderContent", (RenderFragment)(header =>
                {
                    header.OpenComponent<MudText>(8);
                    header.AddAttribute(9, "Typo", Typo.h6);
                    header.AddAttribute(10, "Class", "poppins-bolder");
                    header.AddAttribute(11, "ChildContent", (RenderFragment)(title =>
                    {
                        title.OpenComponent<MudIcon>(12);
                        title.AddAttribute(13, "Icon", Icons.Material.Filled.ArrowForwardIos);
                        title.AddAttribute(14, "Size", Size.Small);
                        title.CloseComponent();
                        title.AddContent(15, " Shareholders");
                    }));
                    header.CloseComponent();
                }));
                card.AddAttribute(16, "CardHeaderActions", (RenderFragment)(actions =>
                {
                    actions.OpenComponent<MudButton>(17);
                    actions.AddAttribute(18, "Variant", Variant.Text);
                    actions.AddAttribute(19, "Color", Color.Primary);
                    // Binding the callback to this makes the component re-render after ClickOnEdit
                    // completes.
                    actions.AddAttribute(20, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ClickOnEdit));
                    actions.AddAttribute(21, "ChildContent", (RenderFragment)(button =>
                    {
                        button.AddContent(22, "Edit");
                    }));
                    actions.CloseComponent();
                }));
                // Closing the header before opening the content keeps the two as siblings inside
                // the card.
                card.CloseComponent();
                card.OpenComponent<MudCardContent>(24);
                card.AddAttribute(25, "Class", "px-11 py-8");
                card.AddAttribute(26, "ChildContent", (RenderFragment)(content =>
                {
                    // Count is read directly, so ShareHoldersDetail must be non-null on every
                    // render; an empty list selects the placeholder branch.
                    if (ShareHoldersDetail.Count != 0)
                    {
                        content.OpenComponent<MudGrid>(27);
                        content.AddAttribute(28, "ChildContent", (RenderFragment)(grid =>
                        {
                            grid.OpenComponent<MudItem>(29);
                            grid.AddAttribute(30, "md", 12);
                            grid.AddAttribute(31, "ChildContent", (RenderFragment)(item =>
                            {
                                item.OpenComponent<MudTable<ShareHolderDto>>(32);
                                item.AddAttribute(33, "Items", ShareHoldersDetail);
                                item.AddAttribute(34, "Elevation", 0);
                                item.AddAttribute(35, "Hover", true);
                                // Below the small breakpoint rows stack and each cell is captioned
                                // with its DataLabel.
                                item.AddAttribute(36, "Breakpoint", Breakpoint.Sm);
                                item.AddAttribute(37, "LoadingProgressColor", Color.Info);
                                item.AddAttribute(38, "HeaderContent", (RenderFragment)(head =>
                                {
                                    head.OpenComponent<MudTh>(39);
                                    head.AddAttribute(40, "ChildContent", (RenderFragment)(cell => cell.AddContent(41, "Full Name")));
                                    head.CloseComponent();
                                    head.OpenComponent<MudTh>(43);
                                    head.AddAttribute(44, "ChildContent", (RenderFragment)(cell => cell.AddContent(45, "% Shares")));
                                    head.CloseComponent();
                                    head.OpenComponent<MudTh>(47);
                                    head.AddAttribute(48, "ChildContent", (RenderFragment)(cell => cell.AddContent(49, "Address")));
                                    head.CloseComponent();
                                }));
                                // Called once per ShareHolderDto in ShareHoldersDetail, with
                                // context bound to that item.
                                item.AddAttribute(50, "RowTemplate", (RenderFragment<ShareHolderDto>)(context => row =>
                                {
                                    row.OpenComponent<MudTd>(51);
                                    row.AddAttribute(52, "DataLabel", "FullName");
                                    row.AddAttribute(53, "ChildContent", (RenderFragment)(cell => cell.AddContent(54, context.FullName)));
                                    row.CloseComponent();
                                    row.OpenComponent<MudTd>(56);
                                    row.AddAttribute(57, "DataLabel", "SharePercentage");
                                    // SharePercentage is added as content, so it is shown as its
                                    // text form with no percent sign added here.
                                    row.AddAttribute(58, "ChildContent", (RenderFragment)(cell => cell.AddContent(59, context.SharePercentage)));
                                    row.CloseComponent();
                                    row.OpenComponent<MudTd>(61);
                                    // The empty label leaves the address cell uncaptioned in the
                                    // stacked layout.
                                    row.AddAttribute(62, "DataLabel", "");
                                    row.AddAttribute(63, "ChildContent", (RenderFragment)(cell =>
                                    {
                                        // Each shareholder shown needs a non-null CountryDto, or
                                        // reading its Name throws during render.
                                        cell.AddContent(64, context.StreetAddress);
                                        // Added as markup so the break renders as an element
                                        // instead of escaped text.
                                        cell.AddMarkupContent(65, " <br> ");
                                        cell.AddContent(66, context.CountryDto.Name);
                                    }));
                                    row.CloseComponent();
                                }));
                                item.CloseComponent();
                            }));
                            grid.CloseComponent();
                        }));
                        content.CloseComponent();
                    }
                    else
                    {
                        // Empty-state panel prompting the user to add shareholder details instead
                        // of showing an empty table.
                        content.OpenComponent<MudPaper>(67);
                        content.AddAttribute(68, "Elevation", 0);
                        content.AddAttribute(69, "Style", "padding:40px;text-align:center;font-weight:400;");
                        content.AddAttribute(70, "ChildContent", (RenderFragment)(paper =>
                        {
                            paper.AddMarkupContent(71, "<img src=\"/images/icons/shareholders.png\" style=\"width:80px\">");
                            paper.OpenComponent<MudText>(72);
                            paper.AddAttribute(73, "Typo", Typo.subtitle1);
                            paper.AddAttribute(74, "Class", "my-4");
                            paper.AddAttribute(75, "ChildContent", (RenderFragment)(text => text.AddContent(76, "Add Shareholder's Detail")));
                            paper.CloseComponent();
                        }));
                        content.CloseComponent();
                    }
                }));
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Supplied by the parent; it decides which branch renders and is the first source for the
        /// company id on Edit.
        /// </summary>
        [Parameter] public List<ShareHolderDto> ShareHoldersDetail { get; set; }
        [Parameter] public Application.Shared.Company.CompanyDto CompanyDetail { get; set; }

        /// <summary>
        /// Updates the company's form status on the server, then opens the application form page.
        /// </summary>
        private async Task ClickOnEdit()
        {
            // No null-conditional on the list itself, so a null ShareHoldersDetail throws here; an
            // empty list yields null from FirstOrDefault and falls back to CompanyDetail's Id,
            // e.g. CompanyDetail.Id 12 gives 12.
            var companyId = ShareHoldersDetail.FirstOrDefault()?.CompanyId ?? CompanyDetail?.Id;
            // Fixed status literal sent as the FormStatus field; the management review card sends
            // "4" through the same call.
            var formStatus = "3";
            // Two text parts named "Id" and "FormStatus" make up the multipart body.
            var formStatusData = new MultipartFormDataContent() {
                           { new StringContent(companyId.ToString()), "Id" },
                           { new StringContent(formStatus), "FormStatus" } };
            var response = await CompanyClient.UpdateCompanyFormStatus(formStatusData);
            // If Success is false nothing further happens and the user stays on the review.
            if (response.Success)
            {
                NavigationManager.NavigateTo("/cs/application/create");
            }
        }

        /// <summary>
        /// Provided by dependency injection before the component first renders.
        /// </summary>
        [Inject]
        private ICompanyClient CompanyClient { get; set; }


        [Inject]
        private NavigationManager NavigationManager { get; set; }
    }
}
