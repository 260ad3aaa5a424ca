/*
 * Renders the settings landing page at /cs/settings for users in the Company or FPIs role. On
 * initialization it replaces the breadcrumb trail with a single disabled "Settings" entry.
 * BuildRenderTree lays out a grid with one narrow item holding a link, and BuildSecurityCard
 * supplies that link's content: a card with an info icon, an inline shield SVG and a "Security
 * Settings" caption, so clicking anywhere on the card opens /cs/settings/securitysettings.
 */
using Taltelor.EnterpriseBlazor.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Pages.Customer
{
    [Authorize(Roles = "Company,FPIs")]
    [Layout(typeof(Shared.CustomerLayout))]
    [Route("/cs/settings")]
    public class CustomerSettings : ComponentBase
    {
        /// <summary>
        /// Raw SVG markup inserted into the card without HTML encoding, so it must stay
        /// well-formed; its fill reads the MudBlazor primary palette colour from a CSS variable, so
        /// the icon follows the current theme.
        /// </summary>
        private const string SecurityIconMarkup = "<div class=\"icon\"><svg viewBox=\"0 0 29 32\" style=\"vertical-align: middle; width: 100%; height: 3em;fill:var(--mud-palette-primary)\"><path d=\"M28.16 0.928c-0.066-0.023-0.142-0.036-0.222-0.036-0.22 0-0.416 0.101-0.545 0.259l-0.001 0.001c-1.152 1.344-3.424 2.176-5.984 2.176-3.072 0-5.728-1.216-6.464-2.912-0.113-0.247-0.356-0.415-0.64-0.416h-0c-0.284 0.001-0.527 0.169-0.638 0.412l-0.002 0.004c-0.736 1.696-3.456 2.912-6.464 2.912-2.496 0-4.864-0.864-5.984-2.176-0.129-0.137-0.311-0.222-0.513-0.222-0.377 0-0.684 0.296-0.703 0.668l-0 0.002v11.808c0 7.584 5.28 14.624 13.792 18.4 0.125 0.118 0.294 0.191 0.48 0.192h0.096c0.174-0.009 0.331-0.081 0.448-0.192l-0 0c8.512-3.776 13.792-10.816 13.792-18.4v-11.808c0-0.005 0-0.010 0-0.016 0-0.297-0.184-0.551-0.443-0.654l-0.005-0.002zM27.232 13.408c0 7.040-4.960 13.568-12.928 17.12-7.968-3.584-12.896-10.112-12.896-17.12v-10.304c1.472 1.024 3.584 1.6 5.824 1.6 3.040 0 5.696-1.056 7.072-2.688 1.344 1.632 4.032 2.688 7.104 2.688 2.24 0 4.32-0.576 5.824-1.6zM21.76 9.28c0.185 0.129 0.304 0.34 0.304 0.579 0 0.141-0.042 0.273-0.114 0.383l0.002-0.003-7.456 11.424c-0.119 0.182-0.316 0.304-0.542 0.32l-0.002 0h-0.064c-0.206-0.010-0.389-0.107-0.511-0.255l-0.001-0.001-5.28-6.112c-0.094-0.118-0.15-0.27-0.15-0.435 0-0.389 0.315-0.704 0.704-0.704 0.197 0 0.374 0.081 0.502 0.21l0 0 4.672 5.44 6.976-10.656c0.129-0.185 0.34-0.304 0.579-0.304 0.141 0 0.273 0.042 0.384 0.114l-0.003-0.002z\"></path></svg></div>\r\n                            ";

        [Inject] private IBreadcrumbService? BreadcrumbService { get; set; }
        /// <summary>
        /// Does its work synchronously and awaits nothing; it only sets the breadcrumb trail once,
        /// when the component is first initialized.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>
            {
                new BreadcrumbItem("Settings", href: "#", disabled: true)
            });
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(2);
                // Only xs is set, so the item takes 3 of 12 columns at every screen width, leaving
                // room for four such cards in a row.
                grid.AddAttribute(3, "xs", 3);
                grid.AddAttribute(4, "ChildContent", (RenderFragment)(item =>
                {
                    // The link wraps the entire card, making the whole card the click target for
                    // the security settings page.
                    item.OpenComponent<MudLink>(5);
                    item.AddAttribute(6, "Href", "/cs/settings/securitysettings");
                    item.AddAttribute(7, "ChildContent", (RenderFragment)BuildSecurityCard);
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Sequence numbers here continue from BuildRenderTree (8 onward) so every frame in the
        /// page keeps its own fixed number for Blazor's diff.
        /// </summary>
        private void BuildSecurityCard(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudCard>(8);
            builder.AddAttribute(9, "Class", "h-200 rounded-lg");
            builder.AddAttribute(10, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudCardHeader>(11);
                card.AddAttribute(12, "Class", "");
                // The header content slot is set to an empty fragment, so the header shows only
                // the info icon placed in its actions slot.
                card.AddAttribute(13, "CardHeaderContent", (RenderFragment)(header => { }));
                card.AddAttribute(14, "CardHeaderActions", (RenderFragment)(actions =>
                {
                    actions.OpenComponent<MudIcon>(15);
                    actions.AddAttribute(16, "Icon", Icons.Material.Outlined.Info);
                    actions.AddAttribute(17, "Color", Color.Info);
                    actions.CloseComponent();
                }));
                card.CloseComponent();
                card.AddMarkupContent(18, "\r\n                    ");
                card.OpenComponent<MudCardContent>(19);
                card.AddAttribute(20, "Class", "pt-0 text-center");
                card.AddAttribute(21, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenElement(22, "div");
                    content.AddAttribute(23, "class", "d-flex flex-column justify-center ");
                    // The icon markup goes in ahead of the caption inside the same flex column, so
                    // the shield sits centred above the "Security Settings" text.
                    content.AddMarkupContent(24, SecurityIconMarkup);
                    content.OpenComponent<MudText>(25);
                    content.AddAttribute(26, "Typo", Typo.body1);
                    content.AddAttribute(27, "Class", "poppins-bolder my-3");
                    content.AddAttribute(28, "ChildContent", (RenderFragment)(text => text.AddContent(29, "Security Settings")));
                    content.CloseComponent();
                    content.CloseElement();
                }));
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
