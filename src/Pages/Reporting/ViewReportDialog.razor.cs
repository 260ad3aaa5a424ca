/*
 * Shows a report's fields in a MudBlazor dialog as read-only outlined text boxes, followed by a
 * localized status line, a download button and a close button. BuildRenderTree passes two
 * fragments to MudDialog. The content fragment calls AddReadOnlyField once for each field and then
 * adds the divider and the download button. Download sends the file name with ".pdf" appended,
 * plus the URI, to browser script through JS interop. Close completes the cascaded dialog instance
 * with an Ok result.
 */
using Taltelor.EnterpriseBlazor.Enums;
using Taltelor.EnterpriseBlazor.Features.Reports.GetReportForEdit;
using Taltelor.FrontendResources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using MudBlazor.Services;
using System;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Pages.Reporting
{
	public partial class ViewReportDialog : ComponentBase
	{
		[Inject]
		private IJSRuntime Js { get; set; }

		[Parameter]
		public ReportForEdit ReportForEdit { get; set; } = new ReportForEdit();

		[CascadingParameter]
		private MudDialogInstance MudDialog { get; set; }

		/// <summary>
		/// The file transfer happens entirely in the browser-side "triggerFileDownload" function,
		/// so the awaited task only reports that the interop call has finished.
		/// </summary>
		private async Task DownloadReport(string reportFileName, string reportFileUri) {
			await Js.InvokeVoidAsync("triggerFileDownload", reportFileName, reportFileUri);
        }

		/// <summary>
		/// A FileName of "q3-sales" is downloaded as "q3-sales.pdf", because the extension is
		/// always appended to the stored name.
		/// </summary>
		private Task DownloadCurrentReport() => DownloadReport(ReportForEdit.FileName + ".pdf", ReportForEdit.FileUri);

		/// <summary>
		/// Completes the dialog instance cascaded by the dialog host, returning Ok with true as its
		/// data.
		/// </summary>
		private void Close() => MudDialog.Close(DialogResult.Ok(true));

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenComponent<MudDialog>(0);
			// The fragments are method groups, so each render rebuilds the content from the
			// current ReportForEdit values.
			builder.AddAttribute(1, "DialogContent", (RenderFragment)BuildDialogContent);
			builder.AddAttribute(2, "DialogActions", (RenderFragment)BuildDialogActions);
			builder.CloseComponent();
		}

		private void BuildDialogContent(RenderTreeBuilder builder)
		{
			AddReadOnlyField(builder, 0, Resource.Title, ReportForEdit.Title, value => ReportForEdit.Title = value);
			AddReadOnlyField(builder, 1, Resource.FileName, ReportForEdit.FileName, value => ReportForEdit.FileName = value);
			AddReadOnlyField(builder, 2, Resource.ContentType, ReportForEdit.ContentType, value => ReportForEdit.ContentType = value);
			AddReadOnlyField(builder, 3, Resource.QueryString, ReportForEdit.QueryString, value => ReportForEdit.QueryString = value);

			// Any status outside the four known values maps to null, and the status field is then
			// left out entirely.
			string statusText = ReportForEdit.Status switch
			{
				ReportStatus.Pending => Resource.Pending,
				ReportStatus.InProgress => Resource.In_Progress,
				ReportStatus.Completed => Resource.Completed,
				ReportStatus.Failed => Resource.Failed,
				_ => null
			};
			if (statusText != null)
			{
				// A null callback means no TextChanged handler is attached, because the status
				// text is derived and has no property to write back to.
				AddReadOnlyField(builder, 4, Resource.Status, statusText, null);
			}

			builder.OpenComponent<MudDivider>(5);
			builder.AddAttribute(6, "Style", "margin-bottom:10px");
			builder.CloseComponent();

			builder.OpenComponent<MudButton>(7);
			builder.AddAttribute(8, "Variant", Variant.Filled);
			builder.AddAttribute(9, "StartIcon", Icons.Material.Filled.Download);
			builder.AddAttribute(10, "FullWidth", true);
			builder.AddAttribute(11, "Color", Color.Secondary);
			// Creating the callback with this as its receiver makes the component re-render after
			// the download task completes.
			builder.AddAttribute(12, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DownloadCurrentReport));
			builder.AddAttribute(13, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.Download)));
			builder.CloseComponent();
		}

		private void BuildDialogActions(RenderTreeBuilder builder)
		{
			builder.OpenComponent<MudButton>(0);
			builder.AddAttribute(1, "Variant", Variant.Filled);
			builder.AddAttribute(2, "FullWidth", true);
			builder.AddAttribute(3, "Color", Color.Primary);
			builder.AddAttribute(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
			builder.AddAttribute(5, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.Close)));
			builder.CloseComponent();
		}

		private void AddReadOnlyField(RenderTreeBuilder builder, int sequence, string label, string text, Action<string> onTextChanged)
		{
			// Each field gets its own region, so the inner sequence numbers 0 to 5 can repeat for
			// every field without clashing; the outer numbers 0 to 4 keep the fields distinct when
			// the render tree is diffed.
			builder.OpenRegion(sequence);
			builder.OpenComponent<MudTextField<string>>(0);
			builder.AddAttribute(1, "Label", label);
			builder.AddAttribute(2, "ReadOnly", true);
			builder.AddAttribute(3, "Variant", Variant.Outlined);
			builder.AddAttribute(4, "Text", text);
			// Fields created with a setter write their text back into ReportForEdit through
			// TextChanged, even though each box is marked ReadOnly.
			if (onTextChanged != null)
			{
				builder.AddAttribute(5, "TextChanged", EventCallback.Factory.Create<string>(this, onTextChanged));
			}
			builder.CloseComponent();
			builder.CloseRegion();
		}
	}
}
