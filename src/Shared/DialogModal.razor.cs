/*
 * Renders a MudBlazor dialog showing ContentText, with a Cancel button and a filled confirm button
 * labelled ButtonText in the caller's Color. Both buttons act on the dialog instance MudBlazor
 * cascades to a shown dialog, closing it with a result the caller awaits.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Shared
{
    public class DialogModal : ComponentBase
    {
        /// <summary>
        /// Submit and Cancel both call through this, so it must be set before any button is
        /// clicked.
        /// </summary>
        [CascadingParameter]
        MudDialogInstance MudDialog { get; set; }

        [Parameter]
        public string ContentText { get; set; }

        [Parameter]
        public string ButtonText { get; set; }

        [Parameter]
        public Color Color { get; set; }

        /// <summary>
        /// Each sequence number is fixed per call site so Blazor's diff can match frames between
        /// renders; keep them constant when editing.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudDialog>(0);
            builder.AddAttribute(1, "DialogContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudText>(2);
                content.AddAttribute(3, "Class", "");
                content.AddAttribute(4, "ChildContent", (RenderFragment)(text => text.AddContent(5, ContentText)));
                content.CloseComponent();
            }));
            builder.AddAttribute(6, "DialogActions", (RenderFragment)(actions =>
            {
                actions.OpenComponent<MudButton>(7);
                actions.AddAttribute(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                actions.AddAttribute(9, "ChildContent", (RenderFragment)(text => text.AddContent(10, Taltelor.FrontendResources.Resource.Cancel)));
                actions.CloseComponent();
                actions.AddMarkupContent(11, "\r\n        ");
                actions.OpenComponent<MudButton>(12);
                actions.AddAttribute(13, "Color", Color);
                actions.AddAttribute(14, "Variant", Variant.Filled);
                actions.AddAttribute(15, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Submit));
                actions.AddAttribute(16, "ChildContent", (RenderFragment)(text => text.AddContent(17, ButtonText)));
                actions.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Closes with a result whose Data is true, letting the caller tell confirmation apart from
        /// the cancelled result Cancel produces.
        /// </summary>
        void Submit() => MudDialog.Close(DialogResult.Ok(true));
        void Cancel() => MudDialog.Cancel();
    }
}
