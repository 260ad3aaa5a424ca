/*
 * Shows each element of a caller-supplied list as a closable chip, with the chip's content
 * produced by ItemTemplate. Closing a chip removes that element from the same list instance the
 * caller passed in, then invokes OnValuesChanged with no argument so the caller can react.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Shared;

public class MultipleValuesSelector<TItem> : ComponentBase
{
    [Parameter]
    public RenderFragment<TItem> ItemTemplate { get; set; }
    [Parameter]
    public IList<TItem> Items { get; set; }
    [Parameter]
    public EventCallback OnValuesChanged { get; set; }

    /// <summary>
    /// Items must be set before the first render, because Any is called on it directly. An empty
    /// list renders nothing.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (Items.Any())
        {
            foreach (var item in Items)
            {
                __builder.OpenComponent<MudChip<string>>(0);
                __builder.AddAttribute(1, "Color", Color.Error);
                // The lambda captures item, and foreach gives each iteration its own variable, so
                // each chip removes its own element. IList.Remove drops the first equal element,
                // so if the list holds duplicates, closing any of them removes the first match.
                __builder.AddAttribute(2, "OnClose", EventCallback.Factory.Create<MudChip<string>>(this, async () => await RemoveItem(item)));
                __builder.AddAttribute(3, "ChildContent", (RenderFragment)((RenderTreeBuilder __builder2) =>
                {
                    __builder2.AddContent(4, ItemTemplate(item));
                }));
                __builder.CloseComponent();
            }
        }
    }

    private async Task RemoveItem(TItem item)
    {
        Items.Remove(item);
        await OnValuesChanged.InvokeAsync(null);
    }

    private async Task ClearItems()
    {
        Items.Clear();
        await OnValuesChanged.InvokeAsync(null);
    }
}
