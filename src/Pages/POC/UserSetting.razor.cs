/*
 * Page routed at /user/settings. On initialization it sets a single disabled "Settings"
 * breadcrumb. It then renders a grid with one card that links to /user/settings/securitysettings.
 * The render tree is built by hand as nested fragments: BuildRenderTree opens a MudGrid containing
 * a MudItem, and the item holds a MudLink whose child content is BuildSecuritySettingsCard. The
 * card places an info icon in its header actions and, in its body, shows an inline SVG icon above
 * a "Security Settings" caption.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System.Collections.Generic;
using System.Threading.Tasks;
using Taltelor.EnterpriseBlazor.Services;

namespace Taltelor.EnterpriseBlazor.Pages.POC
{
	[Route("/user/settings")]
	public partial class UserSetting: ComponentBase
	{
		/// <summary>
		/// AddMarkupContent inserts this markup as-is. The fill uses MudBlazor's primary palette
		/// CSS variable, so the icon follows the theme's primary color.
		/// </summary>
		private const string SecurityIconMarkup = "<div class=\"icon\"><svg viewBox=\"0 0 29 32\" style=\"vertical-align: middle; width: 100%; height: 3em;fill:var(--mud-palette-primary)\"><path d=\"M28.16 0.928c-0.066-0.023-0.142-0.036-0.222-0.036-0.22 0-0.416 0.101-0.545 0.259l-0.001 0.001c-1.152 1.344-3.424 2.176-5.984 2.176-3.072 0-5.728-1.216-6.464-2.912-0.113-0.247-0.356-0.415-0.64-0.416h-0c-0.284 0.001-0.527 0.169-0.638 0.412l-0.002 0.004c-0.736 1.696-3.456 2.912-6.464 2.912-2.496 0-4.864-0.864-5.984-2.176-0.129-0.137-0.311-0.222-0.513-0.222-0.377 0-0.684 0.296-0.703 0.668l-0 0.002v11.808c0 7.584 5.280 14.624 13.792 18.4 0.125 0.118 0.294 0.191 0.48 0.192h0.096c0.174-0.009 0.331-0.081 0.448-0.192l-0 0c8.512-3.776 13.792-10.816 13.792-18.4v-11.808c0-0.005 0-0.010 0-0.016 0-0.297-0.184-0.551-0.443-0.654l-0.005-0.002zM27.232 13.408c0 7.040-4.96 13.568-12.928 17.12-7.968-3.584-12.896-10.112-12.896-17.12v-10.304c1.472 1.024 3.584 1.6 5.824 1.6 3.040 0 5.696-1.056 7.072-2.688 1.344 1.632 4.032 2.688 7.104 2.688 2.24 0 4.32-0.576 5.824-1.6zM21.76 9.28c0.185 0.129 0.304 0.34 0.304 0.579 0 0.141-0.042 0.273-0.114 0.383l0.002-0.003-7.456 11.424c-0.119 0.182-0.316 0.304-0.542 0.32l-0.002 0h-0.064c-0.206-0.010-0.389-0.107-0.511-0.255l-0.001-0.001-5.28-6.112c-0.094-0.118-0.15-0.27-0.15-0.435 0-0.389 0.315-0.704 0.704-0.704 0.197 0 0.374 0.081 0.502 0.21l0 0 4.672 5.44 6.976-10.656c0.129-0.185 0.34-0.304 0.579-0.304 0.141 0 0.273 0.042 0.384 0.114l-0.003-0.002z\"></path></svg></div>";

		[Inject] IBreadcrumbService BreadcrumbService { get; set; }
		/// <summary>
		/// Nothing is awaited, so the method completes synchronously and the breadcrumb list is
		/// replaced before this page first renders.
		/// </summary>
		protected override async Task OnInitializedAsync()
		{
			// The only item is disabled and points at "#", so it marks the current location rather
			// than acting as a working link.
			var items = new List<BreadcrumbItem>
			{
				new BreadcrumbItem("Settings", href: "#", disabled: true),
			};

			BreadcrumbService.SetBreadcrumbItems(items);
		}

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenComponent<MudGrid>(0);
			// Each nested lambda receives its own builder, so sequence numbers only need to be
			// unique and fixed within each fragment; counting on across fragments just keeps them
			// easy to follow.
			builder.AddAttribute(1, "ChildContent", (RenderFragment)(grid =>
			{
				grid.OpenComponent<MudItem>(2);
				// MudBlazor grids have 12 columns, so an xs value of 3 gives the card a quarter of
				// the row at every breakpoint, because no wider breakpoint is set.
				grid.AddAttribute(3, "xs", 3);
				grid.AddAttribute(4, "ChildContent", (RenderFragment)(item =>
				{
					item.OpenComponent<MudLink>(5);
					item.AddAttribute(6, "Href", "/user/settings/securitysettings");
					// The entire card is the link's child content, so a click anywhere on the card
					// navigates.
					item.AddAttribute(7, "ChildContent", (RenderFragment)BuildSecuritySettingsCard);
					item.CloseComponent();
				}));
				grid.CloseComponent();
			}));
			builder.CloseComponent();
		}

		private void BuildSecuritySettingsCard(RenderTreeBuilder builder)
		{
			builder.OpenComponent<MudCard>(0);
			builder.AddAttribute(1, "Class", "h-200 rounded-lg");
			builder.AddAttribute(2, "ChildContent", (RenderFragment)(card =>
			{
				card.OpenComponent<MudCardHeader>(3);
				card.AddAttribute(4, "Class", "");
				// The header content is empty, so the header holds only the actions slot with the
				// info icon.
				card.AddAttribute(5, "CardHeaderContent", (RenderFragment)(header => { }));
				card.AddAttribute(6, "CardHeaderActions", (RenderFragment)(actions =>
				{
					actions.OpenComponent<MudIcon>(7);
					actions.AddAttribute(8, "Icon", Icons.Material.Outlined.Info);
					actions.AddAttribute(9, "Color", Color.Info);
					actions.CloseComponent();
				}));
				card.CloseComponent();

				card.OpenComponent<MudCardContent>(10);
				card.AddAttribute(11, "Class", "pt-0 text-center");
				card.AddAttribute(12, "ChildContent", (RenderFragment)(content =>
				{
					content.OpenElement(13, "div");
					content.AddAttribute(14, "class", "d-flex flex-column justify-center ");
					// Inside the vertical flex column the SVG comes before the caption, so the
					// icon is stacked above the text.
					content.AddMarkupContent(15, SecurityIconMarkup);
					content.OpenComponent<MudText>(16);
					content.AddAttribute(17, "Typo", Typo.body1);
					content.AddAttribute(18, "Class", "poppins-bolder my-3");
					content.AddAttribute(19, "ChildContent", (RenderFragment)(text => text.AddContent(20, "Security Settings")));
					content.CloseComponent();
					content.CloseElement();
				}));
				card.CloseComponent();
			}));
			builder.CloseComponent();
		}
	}
}
