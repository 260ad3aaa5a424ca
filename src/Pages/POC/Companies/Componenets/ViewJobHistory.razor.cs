/*
 * Shows a company's job history as one of three mutually exclusive views: a table of jobs, a
 * download card for the company letter, or a "No data" card. BuildRenderTree picks the view from
 * the two parameters and passes the chosen builder method to RenderGrid, which places it in a
 * full-width grid cell. The table path runs RenderTable, which hands MudTable the toolbar, header
 * and per-row fragments; RenderRow then fills each row through the two AddCell overloads. Nested
 * pieces are wrapped in regions so that each helper can number its own frames from zero.
 */
using Taltelor.Application.Shared.Company;
using Taltelor.Application.Shared.JobHistory;
using Taltelor.EnterpriseBlazor.Helpers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Pages.POC.Companies.Componenets
{
    /// <summary>
    /// Rendered only in code, so every frame and sequence number is set by hand and must stay the
    /// same for a given source position between renders.
    /// </summary>
    public class ViewJobHistory : ComponentBase
    {
        /// <summary>
        /// Shared by the letter and no-data cards through RenderPaper.
        /// </summary>
        private const string PaperStyle = "padding:40px;text-align:center;font-weight:400;";

        [Parameter]
        public List<JobHistoryDto> JobsHistoryDetail { get; set; }

        [Parameter]
        public CompanyDto CompanyDetail { get; set; }

        /// <summary>
        /// JobsHistoryDetail must be non-null. CompanyDetail is read only when the job list is
        /// empty. A letter that is whitespace-only counts as absent, so an empty list with a letter
        /// of "  " falls through to the "No data" card.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (JobsHistoryDetail.Count != 0)
            {
                // Each branch passes a different region sequence (0, 1, 2), so the diff treats a
                // switch between views as new content instead of patching one view into another.
                RenderGrid(builder, 0, RenderTable);
            }
            else if (!string.IsNullOrWhiteSpace(CompanyDetail.NewCompanyLetter))
            {
                RenderGrid(builder, 1, RenderNewCompanyLetter);
            }
            else
            {
                RenderGrid(builder, 2, RenderNoData);
            }
        }

        /// <summary>
        /// The region restarts sequence numbering inside it, which lets MudGrid and MudItem use 0,
        /// 1 and 2 no matter which branch called.
        /// </summary>
        private static void RenderGrid(RenderTreeBuilder builder, int sequence, RenderFragment content)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudGrid>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(0);
                // md 12 makes the item span the full twelve-column row on medium screens and up.
                grid.AddAttribute(1, "md", 12);
                grid.AddAttribute(2, "ChildContent", content);
                grid.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Instance method because it reads JobsHistoryDetail; the table renders one row per list
        /// item.
        /// </summary>
        private void RenderTable(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTable<JobHistoryDto>>(0);
            builder.AddAttribute(1, "Items", JobsHistoryDetail);
            builder.AddAttribute(2, "Hover", true);
            builder.AddAttribute(3, "Class", "table-head-bordered");
            builder.AddAttribute(4, "Elevation", 0);
            builder.AddAttribute(5, "Breakpoint", Breakpoint.Sm);
            builder.AddAttribute(6, "LoadingProgressColor", Color.Info);
            // Wrapped in a lambda because RenderToolbar takes a title in addition to the builder.
            builder.AddAttribute(7, "ToolBarContent", (RenderFragment)(toolbar => RenderToolbar(toolbar, "Jobs History")));
            builder.AddAttribute(8, "HeaderContent", (RenderFragment)RenderHeaders);
            // The row template is curried: MudTable calls it with each job, and it returns a
            // fragment that renders that job's cells.
            builder.AddAttribute(9, "RowTemplate", (RenderFragment<JobHistoryDto>)(job => row => RenderRow(row, job)));
            builder.CloseComponent();
        }

        private static void RenderToolbar(RenderTreeBuilder builder, string title)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddAttribute(1, "Typo", Typo.h5);
            builder.AddAttribute(2, "Color", Color.Primary);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, title)));
            builder.CloseComponent();
            builder.OpenComponent<MudSpacer>(4);
            builder.CloseComponent();
        }

        private static void RenderHeaders(RenderTreeBuilder builder)
        {
            AddHeader(builder, 0, "Organization Name");
            AddHeader(builder, 1, "Title");
            AddHeader(builder, 2, "Amount");
            AddHeader(builder, 3, "Year");
            AddHeader(builder, 4, "Description");
            AddHeader(builder, 5, "Letter");
            AddHeader(builder, 6, "Status", "pl-5");
        }

        /// <summary>
        /// Headers without a CSS class skip attribute sequence 1 entirely, which is allowed because
        /// sequence numbers only have to be fixed per source position, not contiguous.
        /// </summary>
        private static void AddHeader(RenderTreeBuilder builder, int sequence, string text, string cssClass = null)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudTh>(0);
            if (cssClass != null)
            {
                builder.AddAttribute(1, "Class", cssClass);
            }
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(th => th.AddContent(0, text)));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Cell order matches the header order in RenderHeaders; adding or moving a column means
        /// changing both, and each DataLabel is the label MudTable shows beside the value when rows
        /// stack below the Sm breakpoint.
        /// </summary>
        private static void RenderRow(RenderTreeBuilder builder, JobHistoryDto job)
        {
            AddCell(builder, 0, "OrganizationName", job.OrganizationName);
            AddCell(builder, 1, "JobTitle", job.JobTitle);
            AddCell(builder, 2, "JobAmount", job.JobAmount);
            AddCell(builder, 3, "JobYear", job.JobYear);
            AddCell(builder, 4, "OrgDescription", job.OrgDescription);
            AddCell(builder, 5, "Letter", cell =>
            {
                cell.OpenComponent<MudButton>(0);
                // The attachment id is used directly as the link target, and the button opens it
                // in a new tab.
                cell.AddAttribute(1, "Href", job.AttachmentId);
                cell.AddAttribute(2, "Size", Size.Small);
                cell.AddAttribute(3, "Target", "_blank");
                cell.AddAttribute(4, "Variant", Variant.Filled);
                cell.AddAttribute(5, "Color", Color.Primary);
                cell.AddAttribute(6, "StartIcon", Icons.Material.Filled.FileDownload);
                cell.AddAttribute(7, "ChildContent", (RenderFragment)(button => button.AddContent(0, "Download")));
                cell.CloseComponent();
            });
            AddCell(builder, 6, "Status", cell =>
            {
                cell.OpenElement(0, "strong");
                cell.OpenComponent<MudChip<string>>(1);
                cell.AddAttribute(2, "Size", Size.Small);
                cell.AddAttribute(3, "Variant", Variant.Filled);
                cell.AddAttribute(4, "Color", EnumParser.GetJobStatusColor(job.Status));
                // Only an exact, case-sensitive "Completed" shows that text; any other status,
                // including null, shows "In Progress", while the chip colour comes from
                // EnumParser.
                cell.AddAttribute(5, "ChildContent", (RenderFragment)(chip => chip.AddContent(0, job.Status == "Completed" ? "Completed" : "In Progress")));
                cell.CloseComponent();
                cell.CloseElement();
            });
        }

        /// <summary>
        /// Plain values are wrapped in a fragment that writes them as text content, so a null value
        /// renders as an empty cell.
        /// </summary>
        private static void AddCell(RenderTreeBuilder builder, int sequence, string dataLabel, object value)
        {
            AddCell(builder, sequence, dataLabel, cell => cell.AddContent(0, value));
        }

        /// <summary>
        /// Every cell gets its own region so each caller's fragment can number its frames from
        /// zero.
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

        /// <summary>
        /// Instance method because the button links to CompanyDetail.NewCompanyLetter, which
        /// BuildRenderTree has already checked is not blank.
        /// </summary>
        private void RenderNewCompanyLetter(RenderTreeBuilder builder)
        {
            RenderPaper(builder, paper =>
            {
                paper.OpenComponent<MudAlert>(0);
                paper.AddAttribute(1, "Severity", Severity.Success);
                paper.AddAttribute(2, "ChildContent", (RenderFragment)(alert => alert.AddContent(0, "Company is newly registered and has no jobs history thats why it has uploaded company letter.")));
                paper.CloseComponent();
                paper.OpenComponent<MudButton>(3);
                paper.AddAttribute(4, "Href", CompanyDetail.NewCompanyLetter);
                paper.AddAttribute(5, "Class", "mt-2");
                paper.AddAttribute(6, "Target", "_blank");
                paper.AddAttribute(7, "Variant", Variant.Filled);
                paper.AddAttribute(8, "Color", Color.Secondary);
                paper.AddAttribute(9, "StartIcon", Icons.Material.Filled.FileDownload);
                paper.AddAttribute(10, "ChildContent", (RenderFragment)(button => button.AddContent(0, "Download Letter")));
                paper.CloseComponent();
            });
        }

        private static void RenderNoData(RenderTreeBuilder builder)
        {
            RenderPaper(builder, paper =>
            {
                paper.OpenComponent<MudText>(0);
                paper.AddAttribute(1, "ChildContent", (RenderFragment)(text => text.AddContent(0, "No data")));
                paper.CloseComponent();
            });
        }

        /// <summary>
        /// Wraps the given content in a flat MudPaper styled with PaperStyle.
        /// </summary>
        private static void RenderPaper(RenderTreeBuilder builder, RenderFragment content)
        {
            builder.OpenComponent<MudPaper>(0);
            builder.AddAttribute(1, "Elevation", 0);
            builder.AddAttribute(2, "Style", PaperStyle);
            builder.AddAttribute(3, "ChildContent", content);
            builder.CloseComponent();
        }
    }
}
