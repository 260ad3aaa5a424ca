/*
 * Renders a fixed loading placeholder: a flat paper surface holding a two-column grid, with two
 * full-width, pill-shaped skeleton bars stacked in each column. It takes no parameters and holds
 * no state, so every render produces the same tree.
 */
using Microsoft.AspNetCore.Components;

namespace Taltelor.EnterpriseBlazor.Shared;

public class CpSkelton : ComponentBase
{
    /// <summary>
    /// The first argument of each builder call is a sequence number. The renderer uses it to pair
    /// frames between renders. These run from 0 to 29 here and must stay unique within this method
    /// if elements are added or moved.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<global::MudBlazor.MudPaper>(0);
        // An elevation of 0 removes the paper's shadow, so the placeholder sits flat on the page.
        __builder.AddAttribute(1, "Elevation", 0);
        __builder.AddAttribute(2, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
        {
            __builder2.OpenComponent<global::MudBlazor.MudGrid>(3);
            __builder2.AddAttribute(4, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                __builder3.OpenComponent<global::MudBlazor.MudItem>(5);
                // md 6 makes each item take half of the 12-column grid on medium screens and
                // wider, which gives two side-by-side columns.
                __builder3.AddAttribute(6, "md", 6);
                __builder3.AddAttribute(7, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                {
                    __builder4.OpenComponent<global::MudBlazor.MudSkeleton>(8);
                    __builder4.AddAttribute(9, "SkeletonType", global::MudBlazor.SkeletonType.Rectangle);
                    // rounded-pill rounds the ends of the bar, and my-2 adds vertical space
                    // between the two stacked bars.
                    __builder4.AddAttribute(10, "Class", "rounded-pill my-2");
                    __builder4.AddAttribute(11, "Width", "100%");
                    __builder4.CloseComponent();
                    __builder4.AddMarkupContent(12, "\r\n            ");
                    __builder4.OpenComponent<global::MudBlazor.MudSkeleton>(13);
                    __builder4.AddAttribute(14, "SkeletonType", global::MudBlazor.SkeletonType.Rectangle);
                    __builder4.AddAttribute(15, "Class", "rounded-pill my-2");
                    __builder4.AddAttribute(16, "Width", "100%");
                    __builder4.CloseComponent();
                }));
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(17, "\r\n        ");
                // The second column has the same two bars as the first, so both halves look
                // identical.
                __builder3.OpenComponent<global::MudBlazor.MudItem>(18);
                __builder3.AddAttribute(19, "md", 6);
                __builder3.AddAttribute(20, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                {
                    __builder4.OpenComponent<global::MudBlazor.MudSkeleton>(21);
                    __builder4.AddAttribute(22, "SkeletonType", global::MudBlazor.SkeletonType.Rectangle);
                    __builder4.AddAttribute(23, "Class", "rounded-pill my-2");
                    __builder4.AddAttribute(24, "Width", "100%");
                    __builder4.CloseComponent();
                    __builder4.AddMarkupContent(25, "\r\n            ");
                    __builder4.OpenComponent<global::MudBlazor.MudSkeleton>(26);
                    __builder4.AddAttribute(27, "SkeletonType", global::MudBlazor.SkeletonType.Rectangle);
                    __builder4.AddAttribute(28, "Class", "rounded-pill my-2");
                    __builder4.AddAttribute(29, "Width", "100%");
                    __builder4.CloseComponent();
                }));
                __builder3.CloseComponent();
            }));
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();
    }
}
