/*
 * Renders a list of team members as a MudBlazor table, or a centred "No data" panel when the list
 * is empty. BuildRenderTree writes the markup by hand through nested RenderFragment lambdas: a
 * grid, a full-width item, then either the table (toolbar, header row and row template) or a paper
 * panel. MudTable invokes the row template once per TeamDto, and that template swaps in the Other*
 * fields when designation or skills read "other" or "others". The component holds no state of its
 * own, so each render depends only on the TeamsDetail parameter.
 */
using Taltelor.Application.Shared.Team;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace Taltelor.EnterpriseBlazor.Pages.POC.Companies.Componenets
{
    public class ViewTeams : ComponentBase
    {
        #region Parameters
        /// <summary>
        /// Set by the parent component; the same list both feeds the table's Items and picks which
        /// branch renders.
        /// </summary>
        [Parameter]
        public List<TeamDto> TeamsDetail { get; set; }
        #endregion

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // A count of zero shows the placeholder; otherwise the table lists every entry, since
            // no paging or filtering is configured here.
            if (TeamsDetail.Count != 0)
            {
                // Sequence numbers are fixed per source position so the renderer can match frames
                // between renders; the two branches use separate ranges (0 to 69 and 70 to 81), so
                // switching between table and placeholder is diffed as different content.
                builder.OpenComponent<MudGrid>(0);
                builder.AddAttribute(1, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudItem>(2);
                    // A value of 12 makes the item span all twelve grid columns from the medium
                    // breakpoint up.
                    grid.AddAttribute(3, "md", 12);
                    grid.AddAttribute(4, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudTable<TeamDto>>(5);
                        item.AddAttribute(6, "Items", TeamsDetail);
                        item.AddAttribute(7, "Hover", true);
                        item.AddAttribute(8, "Class", "table-head-bordered");
                        item.AddAttribute(9, "Elevation", 0);
                        // Below the small breakpoint MudTable stacks each row into label/value
                        // pairs, which is where the DataLabel values set in the row template
                        // appear.
                        item.AddAttribute(10, "Breakpoint", Breakpoint.Sm);
                        item.AddAttribute(11, "LoadingProgressColor", Color.Info);
                        item.AddAttribute(12, "ToolBarContent", (RenderFragment)(toolbar =>
                        {
                            toolbar.OpenComponent<MudText>(13);
                            toolbar.AddAttribute(14, "Typo", Typo.h5);
                            toolbar.AddAttribute(15, "Color", Color.Primary);
                            toolbar.AddAttribute(16, "ChildContent", (RenderFragment)(text => text.AddContent(17, "Employess")));
                            toolbar.CloseComponent();
                            // The spacer takes up the remaining toolbar width after the title.
                            toolbar.OpenComponent<MudSpacer>(19);
                            toolbar.CloseComponent();
                        }));
                        item.AddAttribute(20, "HeaderContent", (RenderFragment)(header =>
                        {
                            header.OpenComponent<MudTh>(21);
                            header.AddAttribute(22, "ChildContent", (RenderFragment)(cell => cell.AddContent(23, "Full Name")));
                            header.CloseComponent();
                            header.OpenComponent<MudTh>(25);
                            header.AddAttribute(26, "ChildContent", (RenderFragment)(cell => cell.AddContent(27, "Designation")));
                            header.CloseComponent();
                            header.OpenComponent<MudTh>(29);
                            header.AddAttribute(30, "ChildContent", (RenderFragment)(cell => cell.AddContent(31, "Technical Skills")));
                            header.CloseComponent();
                            header.OpenComponent<MudTh>(33);
                            header.AddAttribute(34, "ChildContent", (RenderFragment)(cell => cell.AddContent(35, "Phone No")));
                            header.CloseComponent();
                            header.OpenComponent<MudTh>(37);
                            header.AddAttribute(38, "ChildContent", (RenderFragment)(cell => cell.AddContent(39, "Address")));
                            header.CloseComponent();
                        }));
                        // MudTable calls this template once per item and passes it in as context;
                        // every cell lambda below closes over that same context.
                        item.AddAttribute(40, "RowTemplate", (RenderFragment<TeamDto>)(context => row =>
                        {
                            row.OpenComponent<MudTd>(41);
                            row.AddAttribute(42, "DataLabel", "FullName");
                            row.AddAttribute(43, "ChildContent", (RenderFragment)(cell => cell.AddContent(44, context.FullName)));
                            row.CloseComponent();

                            row.OpenComponent<MudTd>(46);
                            row.AddAttribute(47, "DataLabel", "Designation");
                            row.AddAttribute(48, "ChildContent", (RenderFragment)(cell =>
                            {
                                // Lower-casing lets "Other", "OTHERS" and similar spellings match;
                                // for example, Designation "Others" with OtherDesignation
                                // "Architect" shows "Architect", while Designation "Developer"
                                // shows "Developer".
                                if (context.Designation.ToLower() == "others" || context.Designation.ToLower() == "other")
                                {
                                    cell.AddContent(49, context.OtherDesignation);
                                }
                                else
                                {
                                    cell.AddContent(50, context.Designation);
                                }
                            }));
                            row.CloseComponent();

                            row.OpenComponent<MudTd>(52);
                            row.AddAttribute(53, "DataLabel", "TechnicalSkills");
                            row.AddAttribute(54, "ChildContent", (RenderFragment)(cell =>
                            {
                                // Technical skills follow the same rule: "other" or "others" in
                                // any case shows OtherTechnicalSkills instead.
                                if (context.TechnicalSkills.ToLower() == "others" || context.TechnicalSkills.ToLower() == "other")
                                {
                                    cell.AddContent(55, context.OtherTechnicalSkills);
                                }
                                else
                                {
                                    cell.AddContent(56, context.TechnicalSkills);
                                }
                            }));
                            row.CloseComponent();

                            row.OpenComponent<MudTd>(58);
                            row.AddAttribute(59, "DataLabel", "PhoneNo");
                            row.AddAttribute(60, "ChildContent", (RenderFragment)(cell => cell.AddContent(61, context.PhoneNo)));
                            row.CloseComponent();

                            row.OpenComponent<MudTd>(63);
                            // With an empty DataLabel, the stacked small-screen layout shows no
                            // label next to the address cell.
                            row.AddAttribute(64, "DataLabel", "");
                            row.AddAttribute(65, "ChildContent", (RenderFragment)(cell =>
                            {
                                // AddContent HTML-encodes its text, so the street address and
                                // country name are shown as literal text even if they contain
                                // markup.
                                cell.AddContent(66, "Street Address : ");
                                cell.AddContent(67, context.StreetAddress);
                                // AddMarkupContent inserts raw HTML, so the br tag becomes a real
                                // line break that puts nationality on its own line.
                                cell.AddMarkupContent(68, " <br>Nationality : ");
                                cell.AddContent(69, context.CountryDto.Name);
                            }));
                            row.CloseComponent();
                        }));
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();
                }));
                builder.CloseComponent();
            }
            else
            {
                // The placeholder keeps the same grid and full-width item wrapping, so it occupies
                // the same width as the table would.
                builder.OpenComponent<MudGrid>(70);
                builder.AddAttribute(71, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudItem>(72);
                    grid.AddAttribute(73, "md", 12);
                    grid.AddAttribute(74, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudPaper>(75);
                        item.AddAttribute(76, "Elevation", 0);
                        // Inline padding and centring give the empty-state message room and place
                        // it in the middle of the panel.
                        item.AddAttribute(77, "Style", "padding:40px;text-align:center;font-weight:400;");
                        item.AddAttribute(78, "ChildContent", (RenderFragment)(paper =>
                        {
                            paper.OpenComponent<MudText>(79);
                            paper.AddAttribute(80, "ChildContent", (RenderFragment)(text => text.AddContent(81, "No data")));
                            paper.CloseComponent();
                        }));
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }
    }
}
