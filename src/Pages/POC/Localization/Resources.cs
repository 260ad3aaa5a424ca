/*
 * Renders a Blazor page at /poc/Localization/resources that shows a localized string fetched two
 * ways: through the generated Resource class and through ILocalizationService. On initialization
 * it sets the breadcrumb trail. Rendering builds a MudCard whose header holds the title, a tips
 * button and a popover, and whose content holds two tabs. IsTipsOpen is the only state. The tips
 * button and the popover's Close button both flip it, and the popover reads it on the next render.
 * AddTip and AddResourceTab take a base sequence number and emit frames at fixed offsets from it.
 */
using System.Collections.Generic;
using Taltelor.EnterpriseBlazor.Interfaces.Services;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.FrontendResources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Pages.POC.Localization;

[Route("/poc/Localization/resources")]
public class Resources : ComponentBase
{
    /// <summary>
    /// Starts false, so the popover stays closed until the tips button is clicked.
    /// </summary>
    private bool IsTipsOpen { get; set; }


	[Inject] private ILocalizationService LocalizationService { get; set; }
	[Inject] private IBreadcrumbService BreadcrumbService { get; set; }

	protected override void OnInitialized()
	{
		// Only Home links anywhere ("/"). The three trailing entries pass true as MudBlazor's
		// disabled flag and point at "#".
		BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>()
		{
			new BreadcrumbItem(Resource.Home, "/", false),
			new BreadcrumbItem(Resource.Proof_of_Concepts, "#", true),
			new BreadcrumbItem(Resource.Localization, "#", true),
			new BreadcrumbItem(Resource.Resources, "#", true),
		});
	}

	private void TipsToggle()
	{
		// The callbacks are created with this as receiver, so the component re-renders after the
		// toggle and the popover's Open attribute picks up the new value.
		IsTipsOpen = !IsTipsOpen;
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenComponent<MudCard>(0);
		builder.AddAttribute(1, "Elevation", 5);
		// Each nested level is passed as a RenderFragment lambda, so the header and content are
		// built only when MudCard renders its child content.
		builder.AddAttribute(2, "ChildContent", (RenderFragment)(card =>
		{
			card.OpenComponent<MudCardHeader>(3);
			card.AddAttribute(4, "CardHeaderContent", (RenderFragment)(header =>
			{
				header.OpenComponent<MudText>(5);
				header.AddAttribute(6, "Typo", Typo.h6);
				header.AddAttribute(7, "Color", Color.Primary);
				header.AddAttribute(8, "Class", "mb-4");
				header.AddAttribute(9, "ChildContent", (RenderFragment)BuildHeaderTitle);
				header.CloseComponent();
			}));
			card.CloseComponent();
			card.AddMarkupContent(73, "\r\n    ");
			card.OpenComponent<MudCardContent>(74);
			card.AddAttribute(75, "ChildContent", (RenderFragment)BuildTabs);
			card.CloseComponent();
		}));
		builder.CloseComponent();
	}

	private void BuildHeaderTitle(RenderTreeBuilder title)
	{
		title.AddContent(10, Resource.Culture_Based_Resources);
		title.AddMarkupContent(11, "\r\n                ");
		title.OpenComponent<MudFab>(12);
		// The same TipsToggle handler is wired here and on the Close button inside the popover, so
		// either control opens or closes it.
		title.AddAttribute(13, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, TipsToggle));
		title.AddAttribute(14, "Label", Resource.Tips);
		title.AddAttribute(15, "Color", Color.Secondary);
		title.AddAttribute(16, "StartIcon", Icons.Material.Filled.TipsAndUpdates);
		title.AddAttribute(17, "Size", Size.Small);
		title.AddAttribute(18, "IconSize", Size.Small);
		title.AddAttribute(19, "Class", "ma-2");
		title.CloseComponent();
		title.AddMarkupContent(20, "\r\n                ");
		title.OpenElement(21, "div");
		title.AddAttribute(22, "Class", "relative");
		title.OpenComponent<MudPopover>(23);
		title.AddAttribute(24, "Open", IsTipsOpen);
		title.AddAttribute(25, "Class", "px-4 pt-4");
		title.AddAttribute(26, "ChildContent", (RenderFragment)BuildTips);
		title.CloseComponent();
		title.CloseElement();
	}

	private void BuildTips(RenderTreeBuilder tips)
	{
		// The base sequences step by 8 because AddTip uses offsets 0 through 7. The first tip uses
		// 30–37, the next 38–45, and the last 62–69, leaving 70 free for the Close button.
		AddTip(tips, 30, null, "This page contains multilingual resource strings which are displayed in the language selected by the current user.");
		AddTip(tips, 38, "mt-4", "The localized strings can be called directly from by calling [ResourceName].[Key] which is automatically generated when you add a new .resx file.");
		AddTip(tips, 46, "mt-4", "ASP.NET Core localization provides IStringLocalizer that is uses resx to store localization resources.");
		AddTip(tips, 54, "mt-4", "The localized strings can be called indirectly through ILocalizationService that implements IStringLocalizer by providing the key of the resource string in the .resx file.");
		AddTip(tips, 62, "mt-4", "You aren't limited to using resx files. By implementing IStringLocalizer, any data source can be used such as Excel Spreadsheet, JSON, SQL Database, etc.");

		tips.OpenComponent<MudButton>(70);
		tips.AddAttribute(71, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, TipsToggle));
		tips.AddAttribute(72, "Variant", Variant.Filled);
		tips.AddAttribute(73, "Color", Color.Error);
		tips.AddAttribute(74, "Class", "ml-auto mr-n3 mb-1 mt-4");
		tips.AddAttribute(75, "ChildContent", (RenderFragment)(close => close.AddContent(76, Resource.Close)));
		tips.CloseComponent();
	}

	/// <summary>
	/// Emits an h4 MudElement with the text, followed by a MudDivider. Whitespace markup separates
	/// them. Consumes sequence through sequence + 7.
	/// </summary>
	private static void AddTip(RenderTreeBuilder builder, int sequence, string cssClass, string text)
	{
		builder.OpenComponent<MudElement>(sequence);
		builder.AddAttribute(sequence + 1, "HtmlTag", "h4");
		// A null cssClass skips the Class attribute. Offset + 2 then goes unused, which leaves the
		// other offsets unchanged.
		if (cssClass != null)
		{
			builder.AddAttribute(sequence + 2, "Class", cssClass);
		}
		builder.AddAttribute(sequence + 3, "ChildContent", (RenderFragment)(tip => tip.AddContent(sequence + 4, text)));
		builder.CloseComponent();
		builder.AddMarkupContent(sequence + 5, "\r\n                        ");
		builder.OpenComponent<MudDivider>(sequence + 6);
		builder.CloseComponent();
		builder.AddMarkupContent(sequence + 7, "\r\n                        ");
	}

	private void BuildTabs(RenderTreeBuilder content)
	{
		content.OpenComponent<MudTabs>(76);
		content.AddAttribute(77, "Elevation", 2);
		content.AddAttribute(78, "Rounded", true);
		content.AddAttribute(79, "ApplyEffectsToContainer", true);
		content.AddAttribute(80, "PanelClass", "pa-6");
		content.AddAttribute(81, "ChildContent", (RenderFragment)(panels =>
		{
			// The body fragment runs on its own builder, so its content can use sequence 0 without
			// clashing with the tab's numbers. This tab takes 82–92 (offsets 0–10), and the
			// following markup uses 94.
			AddResourceTab(panels, 82, "[ResourceName].[Key]",
				body => body.AddContent(0, Resource.Lorem),
				"/images/code-screenshots/static-resource-class.png");
			panels.AddMarkupContent(94, "\r\n            ");
			AddResourceTab(panels, 95, "LocalizationService.GetString(Key)",
				body => body.AddContent(0, LocalizationService.GetString("Ispum")),
				"/images/code-screenshots/istringlocalizer-service.png");
		}));
		content.CloseComponent();
	}

	/// <summary>
	/// Builds one tab panel: the sample text justified in a MudText, a horizontal rule, then a
	/// full-width screenshot. Consumes sequence through sequence + 10.
	/// </summary>
	private static void AddResourceTab(RenderTreeBuilder builder, int sequence, string tabText, RenderFragment sample, string imageUrl)
	{
		builder.OpenComponent<MudTabPanel>(sequence);
		builder.AddAttribute(sequence + 1, "Style", "text-transform:none");
		builder.AddAttribute(sequence + 2, "Text", tabText);
		builder.AddAttribute(sequence + 3, "ChildContent", (RenderFragment)(panel =>
		{
			panel.OpenComponent<MudText>(sequence + 4);
			panel.AddAttribute(sequence + 5, "Align", Align.Justify);
			panel.AddAttribute(sequence + 6, "ChildContent", sample);
			panel.CloseComponent();
			panel.AddMarkupContent(sequence + 7, "\r\n                <hr>\r\n                ");
			panel.OpenComponent<MudElement>(sequence + 8);
			panel.AddAttribute(sequence + 9, "ChildContent", (RenderFragment)(image =>
				image.AddMarkupContent(sequence + 10, "<img style=\"width:100%\" src=\"" + imageUrl + "\">")));
			panel.CloseComponent();
		}));
		builder.CloseComponent();
	}
}
