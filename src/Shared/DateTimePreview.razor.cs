/*
 * Shows a nullable date as text inside a span, or the literal N/A when no date is given.
 */
using Microsoft.AspNetCore.Components;

namespace Taltelor.EnterpriseBlazor.Shared;

public class DateTimePreview : ComponentBase
{
    [Parameter]
    public DateTime? Date { get; set; }
    
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        if (!Date.HasValue)
        {
            __builder.AddMarkupContent(0, "<span>N/A</span>");
        }
        else
        {
            __builder.OpenElement(1, "span");
            // The day is always two digits and the month is written out in full; the month name
            // follows the current culture.
            __builder.AddContent(2, Date.Value.ToString("dd MMMM yyyy"));
            __builder.CloseElement();
        }
    }
}
