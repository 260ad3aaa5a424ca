/*
 * Renders the site logo image as a link to the root path. The image is hidden on small screens, so
 * only an empty link remains there.
 */
using Microsoft.AspNetCore.Components;

namespace Taltelor.EnterpriseBlazor.Shared;

public class FpiAppLogo : ComponentBase
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<global::MudBlazor.MudLink>(0);
        __builder.AddAttribute(1, "Href", "/");
        __builder.AddAttribute(2, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
        {
            __builder2.OpenComponent<global::MudBlazor.MudHidden>(3);
            // SmAndDown hides the content at the small breakpoint and below. Medium screens and
            // wider show the 170-pixel-wide image.
            __builder2.AddAttribute(4, "Breakpoint", global::MudBlazor.Breakpoint.SmAndDown);
            __builder2.AddAttribute(5, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                __builder3.AddMarkupContent(6, "<img width=\"170\" src=\"/images/logo.png\">");
            }));
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();
    }
}
