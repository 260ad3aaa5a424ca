/*
 * Builds the dialog markup directly in BuildRenderTree instead of in a template, with an image and
 * caption in one block and a single filled button in a second block. The only behaviour is the
 * button click, which calls Submit to move to another route within the app.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Text.Json.Serialization;

namespace Taltelor.EnterpriseBlazor.Pages.Components;
public class ConfirmedMessageDialoge : ComponentBase
{

    [CascadingParameter] private MudDialogInstance MudDialog { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDialog>(0);
        builder.AddAttribute(1, "Class", "rounded-0");
        // Each RenderFragment gets its own builder, and sequence numbers only need to stay
        // constant and ascending per source position, so continuing the outer numbering and
        // skipping 11 does not affect diffing.
        builder.AddAttribute(2, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenElement(3, "div");
            content.AddAttribute(4, "class", "d-flex flex-column justify-center  align-center py-6 px-12 text-center");
            content.AddMarkupContent(5, "<img src=\"/images/authentication.png\" alt=\"Auth Icon\" class=\"mt-3\">");
            content.OpenComponent<MudText>(6);
            content.AddAttribute(7, "Typo", Typo.subtitle2);
            content.AddAttribute(8, "Class", "mt-3");
            content.AddAttribute(9, "ChildContent", (RenderFragment)(text => text.AddContent(10, "Transection Completed")));
            content.CloseComponent();
            content.CloseElement();

            content.OpenElement(12, "div");
            content.AddAttribute(13, "class", "d-flex flex-column  justify-center  align-center my-8 text-center");
            content.OpenComponent<MudButton>(14);
            content.AddAttribute(15, "Color", Color.Primary);
            content.AddAttribute(16, "Variant", Variant.Filled);
            // Creating the callback with this as receiver makes Blazor re-render this component
            // after the click. The MouseEventArgs are discarded because Submit takes no arguments.
            content.AddAttribute(17, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Submit));
            content.AddAttribute(18, "Class", "px-3");
            content.AddAttribute(19, "ChildContent", (RenderFragment)(text => text.AddContent(20, "Ok")));
            content.CloseComponent();
            content.CloseElement();
        }));
        builder.CloseComponent();
    }

    private void Submit()
    {
        // forceLoad false keeps this a client-side route change inside the running WebAssembly app
        // rather than a full page reload, so in-memory app state survives.
        NavigationManager.NavigateTo("/cs/pay", forceLoad: false);
    }
}
