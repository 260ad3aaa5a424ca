/*
 * Renders a read-only review card for a company's team members, with an Edit action that sends the
 * user back into the application form. The UI is built by hand on the RenderTreeBuilder: a MudCard
 * whose header holds the title and an Edit button, and whose body shows either a MudTable of the
 * TeamsDetail rows or an empty-state prompt when that list has no entries. Clicking Edit takes the
 * company id from the first team entry, or from CompanyDetail if there is none. It then posts that
 * id with a fixed form status through ICompanyClient.UpdateCompanyFormStatus as multipart form
 * data, and navigates to the create page only when the response reports success.
 */
using Taltelor.Application.Shared.Team;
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
    public class ReviewManagements : ComponentBase
    {
        /// <summary>
        /// Each integer passed to the builder is a sequence number that Blazor's diffing uses to
        /// match frames between renders, so the numbers must stay fixed literals tied to their call
        /// sites; gaps such as the unused 23 do no harm.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudCard>(0);
            builder.AddAttribute(1, "Outlined", true);
            builder.AddAttribute(2, "Elevation", 1);
            builder.AddAttribute(3, "Class", "border-left");
            // Each nested RenderFragment writes into its own builder when invoked, so its frames
            // are diffed separately from the outer card.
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
                        title.AddContent(15, " Management");
                    }));
                    header.CloseComponent();
                }));
                card.AddAttribute(16, "CardHeaderActions", (RenderFragment)(actions =>
                {
                    actions.OpenComponent<MudButton>(17);
                    actions.AddAttribute(18, "Variant", Variant.Text);
                    actions.AddAttribute(19, "Color", Color.Primary);
                    // Passing this as the receiver makes the component re-render once the
                    // ClickOnEdit task finishes.
                    actions.AddAttribute(20, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ClickOnEdit));
                    actions.AddAttribute(21, "ChildContent", (RenderFragment)(button =>
                    {
                        button.AddContent(22, "Edit");
                    }));
                    actions.CloseComponent();
                }));
                // The header must be closed before the content component opens, so the two become
                // sibling children of the card.
                card.CloseComponent();
                card.OpenComponent<MudCardContent>(24);
                card.AddAttribute(25, "Class", "px-11 py-8");
                card.AddAttribute(26, "ChildContent", (RenderFragment)(content =>
                {
                    // Count is read without a null check, so the parent must pass a list on every
                    // render, empty rather than null; an empty list selects the placeholder branch
                    // below.
                    if (TeamsDetail.Count != 0)
                    {
                        content.OpenComponent<MudGrid>(27);
                        content.AddAttribute(28, "ChildContent", (RenderFragment)(grid =>
                        {
                            grid.OpenComponent<MudItem>(29);
                            // Setting md to 12 makes the table item span the full grid width from
                            // the medium breakpoint up.
                            grid.AddAttribute(30, "md", 12);
                            grid.AddAttribute(31, "ChildContent", (RenderFragment)(item =>
                            {
                                item.OpenComponent<MudTable<TeamDto>>(32);
                                item.AddAttribute(33, "Items", TeamsDetail);
                                item.AddAttribute(34, "Elevation", 0);
                                item.AddAttribute(35, "Hover", true);
                                // Below the small breakpoint MudTable stacks each row, and every
                                // cell shows its DataLabel as a caption.
                                item.AddAttribute(36, "Breakpoint", Breakpoint.Sm);
                                item.AddAttribute(37, "LoadingProgressColor", Color.Info);
                                item.AddAttribute(38, "HeaderContent", (RenderFragment)(head =>
                                {
                                    head.OpenComponent<MudTh>(39);
                                    head.AddAttribute(40, "ChildContent", (RenderFragment)(cell => cell.AddContent(41, "Name")));
                                    head.CloseComponent();
                                    head.OpenComponent<MudTh>(43);
                                    head.AddAttribute(44, "ChildContent", (RenderFragment)(cell => cell.AddContent(45, "Designation")));
                                    head.CloseComponent();
                                    head.OpenComponent<MudTh>(47);
                                    head.AddAttribute(48, "ChildContent", (RenderFragment)(cell => cell.AddContent(49, "Skills")));
                                    head.CloseComponent();
                                    head.OpenComponent<MudTh>(51);
                                    head.AddAttribute(52, "ChildContent", (RenderFragment)(cell => cell.AddContent(53, "Phone No")));
                                    head.CloseComponent();
                                    head.OpenComponent<MudTh>(55);
                                    head.AddAttribute(56, "ChildContent", (RenderFragment)(cell => cell.AddContent(57, "Address")));
                                    head.CloseComponent();
                                }));
                                // The row template runs once per item in TeamsDetail, with context
                                // bound to that TeamDto.
                                item.AddAttribute(58, "RowTemplate", (RenderFragment<TeamDto>)(context => row =>
                                {
                                    row.OpenComponent<MudTd>(59);
                                    row.AddAttribute(60, "DataLabel", "FullName");
                                    row.AddAttribute(61, "ChildContent", (RenderFragment)(cell => cell.AddContent(62, context.FullName)));
                                    row.CloseComponent();
                                    row.OpenComponent<MudTd>(64);
                                    row.AddAttribute(65, "DataLabel", "Designation");
                                    row.AddAttribute(66, "ChildContent", (RenderFragment)(cell => cell.AddContent(67, context.Designation)));
                                    row.CloseComponent();
                                    row.OpenComponent<MudTd>(69);
                                    row.AddAttribute(70, "DataLabel", "TechnicalSkills");
                                    row.AddAttribute(71, "ChildContent", (RenderFragment)(cell => cell.AddContent(72, context.TechnicalSkills)));
                                    row.CloseComponent();
                                    row.OpenComponent<MudTd>(74);
                                    row.AddAttribute(75, "DataLabel", "PhoneNo");
                                    row.AddAttribute(76, "ChildContent", (RenderFragment)(cell => cell.AddContent(77, context.PhoneNo)));
                                    row.CloseComponent();
                                    row.OpenComponent<MudTd>(79);
                                    // The empty label leaves the address cell without a caption in
                                    // the stacked layout.
                                    row.AddAttribute(80, "DataLabel", "");
                                    row.AddAttribute(81, "ChildContent", (RenderFragment)(cell =>
                                    {
                                        // Every TeamDto shown must have a non-null CountryDto, or
                                        // reading its Name throws during render.
                                        cell.AddContent(82, context.StreetAddress);
                                        // The break is added as markup so it renders as a line
                                        // break element instead of escaped text, putting the
                                        // country on its own line.
                                        cell.AddMarkupContent(83, " <br>");
                                        cell.AddContent(84, context.CountryDto.Name);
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
                        // Shown when the list is empty, prompting the user to add team details
                        // instead of showing an empty table.
                        content.OpenComponent<MudPaper>(85);
                        content.AddAttribute(86, "Elevation", 0);
                        content.AddAttribute(87, "Style", "padding:40px;text-align:center;font-weight:400;");
                        content.AddAttribute(88, "ChildContent", (RenderFragment)(paper =>
                        {
                            paper.AddMarkupContent(89, "<img src=\"/images/icons/employees.png\" style=\"width:80px\">");
                            paper.OpenComponent<MudText>(90);
                            paper.AddAttribute(91, "Typo", Typo.subtitle1);
                            paper.AddAttribute(92, "Class", "my-4");
                            paper.AddAttribute(93, "ChildContent", (RenderFragment)(text => text.AddContent(94, "Add Team Detail")));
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
        /// Supplied by the parent; it drives both which branch renders and where ClickOnEdit looks
        /// first for the company id.
        /// </summary>
        [Parameter] public List<TeamDto> TeamsDetail { get; set; }
        /// <summary>
        /// Only consulted by ClickOnEdit when TeamsDetail yields no company id.
        /// </summary>
        [Parameter] public Application.Shared.Company.CompanyDto CompanyDetail { get; set; }

        /// <summary>
        /// Asks the server to update the company's form status, then opens the application form
        /// page, where the effect of the new status is decided elsewhere.
        /// </summary>
        private async Task ClickOnEdit()
        {
            // Example: with a first member whose CompanyId is 7 the id is 7; with a null or empty
            // list, FirstOrDefault yields null and CompanyDetail's Id is used instead.
            var companyId = TeamsDetail?.FirstOrDefault()?.CompanyId ?? CompanyDetail?.Id;
            // Fixed status literal sent as the FormStatus field; the shareholders review card
            // sends "3" through the same call.
            var formStatus = "4";
            // The request carries two text parts named "Id" and "FormStatus", both sent as
            // strings.
            var formStatusData = new MultipartFormDataContent() {
                           { new StringContent(companyId.ToString()), "Id" },
                           { new StringContent(formStatus), "FormStatus" } };
            var response = await CompanyClient.UpdateCompanyFormStatus(formStatusData);
            // On a failed response the method returns without navigating or showing anything, so
            // the user stays on the review.
            if (response.Success)
            {
                NavigationManager.NavigateTo("/cs/application/create");
            }
        }

        /// <summary>
        /// Set by dependency injection before the component first renders.
        /// </summary>
        [Inject]
        private ICompanyClient CompanyClient { get; set; }


        [Inject]
        private NavigationManager NavigationManager { get; set; }
    }
}
