/*
 * Renders a card that reviews a company's job history, built directly with RenderTreeBuilder calls
 * rather than Razor markup. BuildRenderTree lays out a MudCard. Its header holds a title and an
 * Edit button, and RenderContent picks its body: a jobs table when the list has entries, otherwise
 * a download button for the company letter when one is set, otherwise an empty-state prompt.
 * RenderTableRow builds the table rows for each JobHistoryDto through the AddHeaderCell and
 * AddCell helpers, which wrap every cell in its own sequence region. Clicking Edit posts a
 * form-status update through the injected company client and navigates to the creation page only
 * when the response reports success.
 */
using Taltelor.Application.Shared.Company;
using Taltelor.Application.Shared.JobHistory;
using Taltelor.EnterpriseBlazor.Helpers;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Pages.Customer.ApplicationForm.Components
{
    [Authorize(Roles = "Company")]
    public class ReviewJobsHistory : ComponentBase
    {
        /// <summary>
        /// Must not be null, because RenderContent reads Count without a null check. An empty list
        /// is the normal signal to fall back to the company letter or the empty state.
        /// </summary>
        [Parameter]
        public List<JobHistoryDto> JobsHistoryDetail { get; set; }

        /// <summary>
        /// RenderContent dereferences this without a null check whenever the job list is empty.
        /// ClickOnEdit reads it through a null-conditional.
        /// </summary>
        [Parameter]
        public CompanyDto CompanyDetail { get; set; }

        [Inject]
        private ICompanyClient CompanyClient { get; set; }
        [Inject]
        private NavigationManager NavigationManager { get; set; }

        /// <summary>
        /// Sequence numbers are fixed literals so the renderer's diff can match frames between
        /// renders. Each RenderFragment passed as an attribute is run later with its own builder.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudCard>(0);
            builder.AddAttribute(1, "Outlined", true);
            builder.AddAttribute(2, "Elevation", 1);
            builder.AddAttribute(3, "Class", "border-left");
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudCardHeader>(5);
                card.AddAttribute(6, "Style", "border-bottom:1px solid #dadfe8;");
                // Method groups are converted to RenderFragment here, so RenderTitle and
                // RenderEditButton each receive a fresh builder and can start their sequences at
                // 0.
                card.AddAttribute(7, "CardHeaderContent", (RenderFragment)RenderTitle);
                card.AddAttribute(8, "CardHeaderActions", (RenderFragment)RenderEditButton);
                card.CloseComponent();

                card.OpenComponent<MudCardContent>(9);
                card.AddAttribute(10, "Class", "px-11 py-8");
                card.AddAttribute(11, "ChildContent", (RenderFragment)RenderContent);
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderTitle(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddAttribute(1, "Typo", Typo.h6);
            builder.AddAttribute(2, "Class", "poppins-bolder");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(title =>
            {
                title.OpenComponent<MudIcon>(4);
                title.AddAttribute(5, "Icon", Icons.Material.Filled.ArrowForwardIos);
                title.AddAttribute(6, "Size", Size.Small);
                title.CloseComponent();
                title.AddContent(7, " Jobs History");
            }));
            builder.CloseComponent();
        }

        private void RenderEditButton(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudButton>(0);
            builder.AddAttribute(1, "Variant", Variant.Text);
            builder.AddAttribute(2, "Color", Color.Primary);
            // The callback is created with this component as receiver, so the component re-renders
            // after ClickOnEdit's task completes.
            builder.AddAttribute(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ClickOnEdit));
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(button => button.AddContent(5, "Edit")));
            builder.CloseComponent();
        }

        private void RenderContent(RenderTreeBuilder builder)
        {
            // Branch order decides priority: a non-empty job list always wins, even if a letter is
            // also set. For example, two jobs show the table; no jobs and a non-blank letter show
            // the letter; no jobs and a null or whitespace letter show the prompt. Each branch
            // uses its own sequence range (0, 10, 20), so switching branches replaces frames
            // instead of patching unrelated ones.
            if (JobsHistoryDetail.Count != 0)
            {
                builder.OpenComponent<MudGrid>(0);
                builder.AddAttribute(1, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudItem>(2);
                    grid.AddAttribute(3, "md", 12);
                    grid.AddAttribute(4, "ChildContent", (RenderFragment)RenderJobsTable);
                    grid.CloseComponent();
                }));
                builder.CloseComponent();
            }
            else if (!string.IsNullOrWhiteSpace(CompanyDetail.NewCompanyLetter))
            {
                builder.OpenComponent<MudGrid>(10);
                builder.AddAttribute(11, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudItem>(12);
                    grid.AddAttribute(13, "md", 12);
                    grid.AddAttribute(14, "ChildContent", (RenderFragment)RenderNewCompanyLetter);
                    grid.CloseComponent();
                }));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<MudPaper>(20);
                builder.AddAttribute(21, "Elevation", 0);
                builder.AddAttribute(22, "Style", "padding:40px;text-align:center;font-weight:400;");
                builder.AddAttribute(23, "ChildContent", (RenderFragment)(paper =>
                {
                    paper.AddMarkupContent(24, "<img src=\"/images/icons/employees.png\" style=\"width:80px\">");
                    paper.OpenComponent<MudText>(25);
                    paper.AddAttribute(26, "Typo", Typo.subtitle1);
                    paper.AddAttribute(27, "Class", "my-4");
                    paper.AddAttribute(28, "ChildContent", (RenderFragment)(text => text.AddContent(29, "Add Jobs Detail")));
                    paper.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Only reached when the letter is non-blank, so the button link below always has a value.
        /// </summary>
        private void RenderNewCompanyLetter(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudPaper>(0);
            builder.AddAttribute(1, "Elevation", 0);
            builder.AddAttribute(2, "Style", "padding:40px;text-align:center;font-weight:400;");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenComponent<MudAlert>(4);
                paper.AddAttribute(5, "Severity", Severity.Success);
                paper.AddAttribute(6, "ChildContent", (RenderFragment)(alert =>
                    alert.AddContent(7, "Company is newly registered and has no jobs history thats why it has uploaded company letter.")));
                paper.CloseComponent();

                paper.OpenComponent<MudButton>(8);
                // The letter value itself is used as the link, opened in a new tab.
                paper.AddAttribute(9, "Href", CompanyDetail.NewCompanyLetter);
                paper.AddAttribute(10, "Class", "mt-2");
                paper.AddAttribute(11, "Target", "_blank");
                paper.AddAttribute(12, "Variant", Variant.Filled);
                paper.AddAttribute(13, "Color", Color.Secondary);
                paper.AddAttribute(14, "StartIcon", Icons.Material.Filled.FileDownload);
                paper.AddAttribute(15, "ChildContent", (RenderFragment)(button => button.AddContent(16, "Download Letter")));
                paper.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderJobsTable(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTable<JobHistoryDto>>(0);
            // The table is bound to the same list the RenderContent check used, so it only renders
            // with at least one item.
            builder.AddAttribute(1, "Items", JobsHistoryDetail);
            builder.AddAttribute(2, "Elevation", 0);
            builder.AddAttribute(3, "Hover", true);
            builder.AddAttribute(4, "Breakpoint", Breakpoint.Sm);
            builder.AddAttribute(5, "LoadingProgressColor", Color.Info);
            builder.AddAttribute(6, "HeaderContent", (RenderFragment)RenderTableHeader);
            // The method group converts to RenderFragment<JobHistoryDto>, which MudTable invokes
            // once for each item.
            builder.AddAttribute(7, "RowTemplate", (RenderFragment<JobHistoryDto>)RenderTableRow);
            builder.CloseComponent();
        }

        private void RenderTableHeader(RenderTreeBuilder builder)
        {
            // Header order must match the cell order in RenderTableRow. The numbers passed are
            // region sequences, not column indexes into the data.
            AddHeaderCell(builder, 0, "Organization Name");
            AddHeaderCell(builder, 1, "Title");
            AddHeaderCell(builder, 2, "Amount");
            AddHeaderCell(builder, 3, "Description");
            AddHeaderCell(builder, 4, "Letter");
            // Only the Status header gets the extra left-padding class. The other headers pass the
            // null default, which omits the Class attribute.
            AddHeaderCell(builder, 5, "Status", "pl-5");
        }

        private RenderFragment RenderTableRow(JobHistoryDto job) => builder =>
        {
            // Each cell lambda is a separate fragment, so its content restarts at sequence 0. The
            // data label is what MudTable shows beside a value when rows stack below the Sm
            // breakpoint.
            AddCell(builder, 0, "OrganizationName", cell => cell.AddContent(0, job.OrganizationName));
            AddCell(builder, 1, "JobTitle", cell => cell.AddContent(0, job.JobTitle));
            AddCell(builder, 2, "JobAmount", cell => cell.AddContent(0, job.JobAmount));
            AddCell(builder, 3, "JobYear", cell => cell.AddContent(0, job.OrgDescription));
            AddCell(builder, 4, "Letter", cell =>
            {
                cell.OpenComponent<MudButton>(0);
                // The attachment value is used directly as the download link and opens in a new
                // tab.
                cell.AddAttribute(1, "Href", job.AttachmentId);
                cell.AddAttribute(2, "Size", Size.Small);
                cell.AddAttribute(3, "Target", "_blank");
                cell.AddAttribute(4, "Variant", Variant.Filled);
                cell.AddAttribute(5, "Color", Color.Primary);
                cell.AddAttribute(6, "StartIcon", Icons.Material.Filled.FileDownload);
                cell.AddAttribute(7, "ChildContent", (RenderFragment)(button => button.AddContent(8, "Download")));
                cell.CloseComponent();
            });
            AddCell(builder, 5, "Status", cell =>
            {
                cell.OpenElement(0, "strong");
                cell.OpenComponent<MudChip<string>>(1);
                cell.AddAttribute(2, "Size", Size.Small);
                cell.AddAttribute(3, "Variant", Variant.Filled);
                // The chip color comes from the raw status string, but the label collapses it into
                // two cases.
                cell.AddAttribute(4, "Color", EnumParser.GetJobStatusColor(job.Status));
                cell.AddAttribute(5, "ChildContent", (RenderFragment)(chip =>
                    chip.AddContent(6, job.Status == "Completed" ? "Completed" : "In Progress")));
                cell.CloseComponent();
                cell.CloseElement();
            });
        };

        /// <summary>
        /// OpenRegion gives each call its own sequence space, so the fixed inner numbers 0 to 3
        /// don't collide when the helper is called several times in one builder. The caller's
        /// sequence tells the regions apart.
        /// </summary>
        private static void AddHeaderCell(RenderTreeBuilder builder, int sequence, string text, string cssClass = null)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudTh>(0);
            if (cssClass != null)
            {
                // When no class is given, sequence 1 is simply skipped. Gaps are allowed as long
                // as the numbers keep increasing.
                builder.AddAttribute(1, "Class", cssClass);
            }
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(cell => cell.AddContent(3, text)));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Works like AddHeaderCell but wraps a caller-supplied fragment in a MudTd. The region
        /// keeps each cell's inner sequences 0 to 2 separate from the other cells'.
        /// </summary>
        private static void AddCell(RenderTreeBuilder builder, int sequence, string dataLabel, RenderFragment content)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudTd>(0);
            builder.AddAttribute(1, "DataLabel", dataLabel);
            builder.AddAttribute(2, "ChildContent", content);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private async Task ClickOnEdit()
        {
            // The null-conditional avoids an exception on the read when CompanyDetail is null.
            var id = CompanyDetail?.Id;
            var formStatus = "5";

            // The id and status are sent as multipart form fields named "Id" and "FormStatus",
            // both as strings.
            var formStatusData = new MultipartFormDataContent();
            formStatusData.Add(new StringContent(id.ToString()), "Id");
            formStatusData.Add(new StringContent(formStatus), "FormStatus");

            var response = await CompanyClient.UpdateCompanyFormStatus(formStatusData);

            // On failure nothing happens: no navigation and no message, so the user stays on this
            // card.
            if (response.Success)
            {
                NavigationManager.NavigateTo("/cs/application/create");
            }
        }
    }
}
