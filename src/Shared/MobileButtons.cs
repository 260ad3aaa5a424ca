/*
 * Renders a row of four icon buttons only on screens below the small breakpoint, because MudHidden
 * with Breakpoint.SmAndUp hides its content on small and larger screens. Three of the buttons pass
 * an external address to the injected navigation service, with true as the second argument. The
 * fourth is a toggle bound to the Visible flag on the injected state manager. It reads that flag
 * on every render to choose its icon, color and title, and it writes the flag back through
 * OnSoundToggledChanged.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

using Taltelor.EnterpriseBlazor.Interfaces;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.FrontendResources;

namespace Taltelor.EnterpriseBlazor.Shared;

public class MobileButtons : ComponentBase
{
    [Inject]
    private INavigationService NavigationService { get; set; } = default!;
    [Inject]
    private IAppStateManager AppStateManager { get; set; } = default!;

    /// <summary>
    /// The toggle's ToggledChanged callback calls this with the new state. The callback is created
    /// with this component as its receiver, so Blazor re-renders the component after it runs, and
    /// the toggle's icon, color and title then reflect the new flag.
    /// </summary>
    private void OnSoundToggledChanged(bool toggled)
    {
        AppStateManager.Visible = toggled;
    }

    /// <summary>
    /// Every builder call takes a fixed sequence number that Blazor uses to match frames between
    /// renders. Each call site must keep its own constant number, so never compute these numbers at
    /// runtime or reuse one for a different call.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<MudHidden>(0);
        __builder.AddAttribute(1, "Breakpoint", Breakpoint.SmAndUp);
        // Child content is passed as a RenderFragment lambda with its own builder parameter at
        // each nesting level. The lambda runs when the child component renders, not when this
        // outer call is made.
        __builder.AddAttribute(2, "ChildContent", (RenderFragment)((RenderTreeBuilder __builder2) =>
        {
            __builder2.OpenComponent<MudGrid>(3);
            // Zero spacing removes the gutters between the grid items, so the four buttons sit
            // edge to edge.
            __builder2.AddAttribute(4, "Spacing", 0);
            __builder2.AddAttribute(5, "ChildContent", (RenderFragment)((RenderTreeBuilder __builder3) =>
            {
                __builder3.OpenComponent<MudItem>(6);
                // MudGrid uses 12 columns, so xs 3 gives each item a quarter of the row; four
                // items take 4 × 3 = 12 columns and share one line.
                __builder3.AddAttribute(7, "xs", 3);
                __builder3.AddAttribute(8, "ChildContent", (RenderFragment)((RenderTreeBuilder __builder4) =>
                {
                    __builder4.OpenComponent<MudTooltip>(9);
                    __builder4.AddAttribute(10, "Placement", Placement.Left);
                    __builder4.AddAttribute(11, "Text", "Official YouTube Channel");
                    // The delay is in milliseconds, so the tooltip appears only after one second
                    // of hovering.
                    __builder4.AddAttribute(12, "Delay", (double)1000);
                    __builder4.AddAttribute(13, "ChildContent", (RenderFragment)((RenderTreeBuilder __builder5) =>
                    {
                        __builder5.OpenComponent<MudIconButton>(14);
                        // The mouse event argument is accepted but not used. Because this
                        // component is the receiver, it re-renders once the awaited navigation
                        // finishes.
                        __builder5.AddAttribute(15, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, async (e) =>
                        {
                            await NavigationService.NavigateToUrlAsync("https://www.youtube.com/watch?v=EXAMPLE_VIDEO&list=EXAMPLE_PLAYLIST", true);
                        }));
                        __builder5.AddAttribute(16, "Color", Color.Warning);
                        __builder5.AddAttribute(17, "Size", Size.Medium);
                        __builder5.AddAttribute(18, "Icon", Icons.Material.Filled.Tv);
                        __builder5.CloseComponent();
                    }));
                    __builder4.CloseComponent();
                }));
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(19, "\r\n        ");
                __builder3.OpenComponent<MudItem>(20);
                __builder3.AddAttribute(21, "xs", 3);
                __builder3.AddAttribute(22, "ChildContent", (RenderFragment)((RenderTreeBuilder __builder4) =>
                {
                    __builder4.OpenComponent<MudIconButton>(23);
                    __builder4.AddAttribute(24, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
                    {
                        await NavigationService.NavigateToUrlAsync("https://api.example/swagger/index.html", true);
                    }));
                    __builder4.AddAttribute(25, "Color", Color.Success);
                    __builder4.AddAttribute(26, "Size", Size.Medium);
                    __builder4.AddAttribute(27, "Icon", Icons.Material.Outlined.Api);
                    __builder4.CloseComponent();
                }));
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(28, "\r\n        ");
                __builder3.OpenComponent<MudItem>(29);
                __builder3.AddAttribute(30, "xs", 3);
                __builder3.AddAttribute(31, "ChildContent", (RenderFragment)((RenderTreeBuilder __builder4) =>
                {
                    __builder4.OpenComponent<MudToggleIconButton>(32);
                    // Toggled is read fresh on each render. While Visible is true the button shows
                    // ToggledIcon and ToggledColor, and otherwise it shows Icon and Color.
                    __builder4.AddAttribute(33, "Toggled", AppStateManager.Visible);
                    // Toggled alone only passes the value down to the button. This callback is
                    // what carries a click back into the state manager.
                    __builder4.AddAttribute(34, "ToggledChanged", EventCallback.Factory.Create<bool>(this, OnSoundToggledChanged));
                    __builder4.AddAttribute(35, "Icon", Icons.Material.Outlined.PlayCircle);
                    __builder4.AddAttribute(36, "Color", Color.Info);
                    // The title follows the current state: it reads Stop while Visible is true and
                    // Play while it is false.
                    __builder4.AddAttribute(37, "title", AppStateManager.Visible ? Resource.Stop : Resource.Play);
                    __builder4.AddAttribute(38, "ToggledIcon", Icons.Material.Outlined.StopCircle);
                    __builder4.AddAttribute(39, "ToggledColor", Color.Secondary);
                    __builder4.CloseComponent();
                }));
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(41, "\r\n        ");
                __builder3.OpenComponent<MudItem>(42);
                __builder3.AddAttribute(43, "xs", 3);
                __builder3.AddAttribute(44, "ChildContent", (RenderFragment)((RenderTreeBuilder __builder4) =>
                {
                    __builder4.OpenComponent<MudTooltip>(45);
                    __builder4.AddAttribute(46, "Text", Resource.Buy_Now);
                    __builder4.AddAttribute(47, "Delay", (double)1000);
                    __builder4.AddAttribute(48, "ChildContent", (RenderFragment)((RenderTreeBuilder __builder5) =>
                    {
                        __builder5.OpenComponent<MudIconButton>(49);
                        __builder5.AddAttribute(50, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
                        {
                            await NavigationService.NavigateToUrlAsync("https://product.example/pricing", true);
                        }));
                        __builder5.AddAttribute(51, "Color", Color.Primary);
                        __builder5.AddAttribute(52, "Size", Size.Medium);
                        __builder5.AddAttribute(53, "Icon", Icons.Material.Outlined.ShoppingCart);
                        __builder5.CloseComponent();
                    }));
                    __builder4.CloseComponent();
                }));
                __builder3.CloseComponent();
            }));
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();
    }
}
