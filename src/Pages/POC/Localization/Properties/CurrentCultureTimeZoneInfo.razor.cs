/*
 * Renders a card showing the local time zone's name, its current UTC offset and the local time of
 * day, and sets the breadcrumb trail for the page. OnInitialized sends the breadcrumb list to the
 * injected service. BuildRenderTree then writes the card, a tips popover controlled by IsTipsOpen,
 * and a three-row table through AddRow. The values are read from TimeZoneInfo.Local and
 * DateTime.Now during each render. They stay as they are until the component renders again, for
 * example after a tips toggle.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Pages.POC.Localization.Properties
{
    public class CurrentCultureTimeZoneInfo : ComponentBase
    {

        /// <summary>
        /// Filled by dependency injection before OnInitialized runs, so it is already set when the
        /// breadcrumbs are pushed.
        /// </summary>
        [Inject]
        private Services.IBreadcrumbService BreadcrumbService { get; set; }

        /// <summary>
        /// Passed to the popover's Open parameter on every render; it starts false, so the tips
        /// stay hidden at first.
        /// </summary>
        private bool IsTipsOpen { get; set; }

        /// <summary>
        /// The callbacks are created with this component as receiver, so a re-render follows each
        /// flip; that re-render also refreshes the time values in the table.
        /// </summary>
        private void TipsToggle()
        {
            IsTipsOpen = !IsTipsOpen;
        }

        /// <summary>
        /// Only Home links anywhere; the four deeper entries use "#" and are disabled. Labels come
        /// from the resource class in the current UI culture.
        /// </summary>
        protected override void OnInitialized()
        {
            BreadcrumbService.SetBreadcrumbItems(
            new List<BreadcrumbItem>()
            {
                new BreadcrumbItem(FrontendResources.Resource.Home, href: "/", disabled: false),
                new BreadcrumbItem(FrontendResources.Resource.Proof_of_Concepts, href: "#", disabled: true),
                new BreadcrumbItem(FrontendResources.Resource.Localization, href: "#", disabled: true),
                new BreadcrumbItem(FrontendResources.Resource.Properties, href: "#", disabled: true),
                new BreadcrumbItem(FrontendResources.Resource.Time_Zone_Info, href: "#", disabled: true)

            });
        }

        /// <summary>
        /// Each Open call must be closed in nesting order with its matching Close call. The literal
        /// sequence numbers must stay stable across renders so Blazor's diff can match frames.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudCard>(0);
            builder.AddAttribute(1, "Elevation", 5);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudCardHeader>(3);
                card.AddAttribute(4, "CardHeaderContent", (RenderFragment)(header =>
                {
                    header.OpenComponent<MudText>(5);
                    header.AddAttribute(6, "Typo", Typo.h6);
                    header.AddAttribute(7, "Color", Color.Primary);
                    header.AddAttribute(8, "Class", "mb-4");
                    header.AddAttribute(9, "ChildContent", (RenderFragment)(title =>
                    {
                        title.AddContent(10, FrontendResources.Resource.Time_Zone_Info);
                        title.AddMarkupContent(11, " ");
                        title.OpenComponent<MudFab>(12);
                        title.AddAttribute(13, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, TipsToggle));
                        title.AddAttribute(14, "Label", FrontendResources.Resource.Tips);
                        title.AddAttribute(15, "Color", Color.Secondary);
                        title.AddAttribute(16, "StartIcon", Icons.Material.Filled.TipsAndUpdates);
                        title.AddAttribute(17, "Size", Size.Small);
                        title.AddAttribute(18, "IconSize", Size.Small);
                        title.AddAttribute(19, "Class", "ma-2");
                        title.CloseComponent();
                        title.AddMarkupContent(20, " ");
                        title.OpenElement(21, "div");
                        title.AddAttribute(22, "Class", "relative");
                        title.OpenComponent<MudPopover>(23);
                        title.AddAttribute(24, "Open", IsTipsOpen);
                        title.AddAttribute(25, "Class", "px-4 pt-4");
                        title.AddAttribute(26, "ChildContent", (RenderFragment)(popover =>
                        {
                            popover.OpenComponent<MudElement>(27);
                            popover.AddAttribute(28, "HtmlTag", "h4");
                            popover.AddAttribute(29, "ChildContent", (RenderFragment)(text =>
                            {
                                text.AddContent(30, "This page contains Current Culture Time Zone Info which is displayed in the language selected by the current user.");
                            }));
                            popover.CloseComponent();
                            popover.OpenComponent<MudButton>(32);
                            popover.AddAttribute(33, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, TipsToggle));
                            popover.AddAttribute(34, "Variant", Variant.Filled);
                            popover.AddAttribute(35, "Color", Color.Error);
                            popover.AddAttribute(36, "Class", "ml-auto mr-n3 mb-1 mt-4");
                            popover.AddAttribute(37, "ChildContent", (RenderFragment)(text =>
                            {
                                text.AddContent(38, FrontendResources.Resource.Close);
                            }));
                            popover.CloseComponent();
                        }));
                        title.CloseComponent();
                        title.CloseElement();
                    }));
                    header.CloseComponent();
                }));
                card.CloseComponent();
                card.OpenComponent<MudCardContent>(40);
                card.AddAttribute(41, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<MudSimpleTable>(42);
                    content.AddAttribute(43, "Hover", true);
                    content.AddAttribute(44, "ChildContent", (RenderFragment)(table =>
                    {
                        table.OpenElement(45, "thead");
                        table.OpenElement(46, "tr");
                        table.OpenElement(47, "th");
                        table.AddContent(48, FrontendResources.Resource.Property);
                        table.CloseElement();
                        table.OpenElement(50, "th");
                        table.AddContent(51, FrontendResources.Resource.Value);
                        table.CloseElement();
                        table.CloseElement();
                        table.CloseElement();
                        // Rows start 7 apart because AddRow uses start to start + 4 (54 to 58, 61
                        // to 65, 68 to 72).
                        table.OpenElement(53, "tbody");
                        // TimeZoneInfo.Local is the zone of the runtime doing the render. Its
                        // DisplayName text comes from the runtime, not from the resource strings.
                        AddRow(table, 54, FrontendResources.Resource.Browser_Time_Zone, TimeZoneInfo.Local.DisplayName);
                        // GetUtcOffset at DateTime.Now includes any daylight saving in effect at
                        // that moment, so the same zone can show different offsets across the
                        // year. The TimeSpan is written as text; for example, an offset of minus
                        // five hours shows as -05:00:00.
                        AddRow(table, 61, FrontendResources.Resource.Time_Zone_OffSet, TimeZoneInfo.Local.GetUtcOffset(DateTime.Now));
                        // Reads DateTime.Now again, separately from the offset above.
                        // TimeOnly.FromDateTime drops the date, so only the time of day is shown.
                        AddRow(table, 68, FrontendResources.Resource.Local_Time, TimeOnly.FromDateTime(DateTime.Now));
                        table.CloseElement();
                    }));
                    content.CloseComponent();
                }));
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Emits one table row with a label cell and a value cell, using sequence numbers start to
        /// start + 4 in order: row, first cell, label, second cell, value. The value is taken as
        /// object, so TimeSpan and TimeOnly are written as text.
        /// </summary>
        private static void AddRow(RenderTreeBuilder builder, int sequence, string label, object value)
        {
            builder.OpenElement(sequence, "tr");
            builder.OpenElement(sequence + 1, "td");
            builder.AddContent(sequence + 2, label);
            builder.CloseElement();
            builder.OpenElement(sequence + 3, "td");
            builder.AddContent(sequence + 4, value);
            builder.CloseElement();
            builder.CloseElement();
        }


    }
}
