/*
 * Shows a company's shareholders as a table, or a "No data" card when the list is empty.
 * BuildRenderTree chooses the view and passes it to RenderGrid, which puts it in a full-width grid
 * cell. RenderTable gives MudTable the toolbar, headers and a row template, and RenderRow fills
 * each row's three cells through AddCell.
 */
using Taltelor.Application.Shared.Company;
using Taltelor.Application.Shared.ShareHolder;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Pages.POC.Companies.Componenets
{
    public class ViewShareholders : ComponentBase
    {
        /// <summary>
        /// Used only by the no-data card.
        /// </summary>
        private const string PaperStyle = "padding:40px;text-align:center;font-weight:400;";

        [Parameter]
        public List<ShareHolderDto> ShareHoldersDetail { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // ShareHoldersDetail must be non-null; its count alone decides between the table and
            // the empty card.
            if (ShareHoldersDetail.Count != 0)
            {
                // The two branches use region sequences 0 and 1, so the diff sees a switch between
                // table and empty card as different content.
                RenderGrid(builder, 0, RenderTable);
            }
            else
            {
                RenderGrid(builder, 1, RenderNoData);
            }
        }

        /// <summary>
        /// The region gives the grid its own sequence numbering, starting again at 0.
        /// </summary>
        private static void RenderGrid(RenderTreeBuilder builder, int sequence, RenderFragment content)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudGrid>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(0);
                grid.AddAttribute(1, "md", 12);
                grid.AddAttribute(2, "ChildContent", content);
                grid.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private void RenderTable(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTable<ShareHolderDto>>(0);
            builder.AddAttribute(1, "Items", ShareHoldersDetail);
            builder.AddAttribute(2, "Hover", true);
            builder.AddAttribute(3, "Class", "table-head-bordered");
            builder.AddAttribute(4, "Elevation", 0);
            builder.AddAttribute(5, "Breakpoint", Breakpoint.Sm);
            builder.AddAttribute(6, "LoadingProgressColor", Color.Info);
            builder.AddAttribute(7, "ToolBarContent", (RenderFragment)RenderToolbar);
            builder.AddAttribute(8, "HeaderContent", (RenderFragment)RenderHeaders);
            // MudTable calls this with each shareholder and renders the returned fragment as that
            // item's row.
            builder.AddAttribute(9, "RowTemplate", (RenderFragment<ShareHolderDto>)(shareHolder => row => RenderRow(row, shareHolder)));
            builder.CloseComponent();
        }

        private static void RenderToolbar(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddAttribute(1, "Typo", Typo.h5);
            builder.AddAttribute(2, "Color", Color.Primary);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Shareholders")));
            builder.CloseComponent();
            builder.OpenComponent<MudSpacer>(4);
            builder.CloseComponent();
        }

        /// <summary>
        /// The three headers match the three cells in RenderRow by position.
        /// </summary>
        private static void RenderHeaders(RenderTreeBuilder builder)
        {
            AddHeader(builder, 0, "Full Name");
            AddHeader(builder, 1, "% Shares");
            AddHeader(builder, 2, "Address");
        }

        private static void AddHeader(RenderTreeBuilder builder, int sequence, string text)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudTh>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(th => th.AddContent(0, text)));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private static void RenderRow(RenderTreeBuilder builder, ShareHolderDto shareHolder)
        {
            AddCell(builder, 0, "FullName", cell => cell.AddContent(0, shareHolder.FullName));
            AddCell(builder, 1, "SharePercentage", cell => cell.AddContent(0, shareHolder.SharePercentage));
            // The address cell has an empty DataLabel, so no label is shown beside it when rows
            // stack on small screens.
            AddCell(builder, 2, "", cell =>
            {
                cell.AddContent(0, "Street Address : ");
                cell.AddContent(1, shareHolder.StreetAddress);
                // Added as markup rather than text so the br tag becomes a real line break between
                // street address and nationality; the plain AddContent calls around it are escaped
                // as text.
                cell.AddMarkupContent(2, " <br> Nationality : ");
                // Each shareholder's CountryDto must be non-null for its row to render.
                cell.AddContent(3, shareHolder.CountryDto.Name);
            });
        }

        /// <summary>
        /// Wraps each cell in a region so the caller's fragment can number its frames from zero.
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
        /// Builds the paper inline because this file has no shared paper helper.
        /// </summary>
        private static void RenderNoData(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudPaper>(0);
            builder.AddAttribute(1, "Elevation", 0);
            builder.AddAttribute(2, "Style", PaperStyle);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenComponent<MudText>(0);
                paper.AddAttribute(1, "ChildContent", (RenderFragment)(text => text.AddContent(0, "No data")));
                paper.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
