/*
 * Shows a parent-supplied list of attachments in a dense, hover-highlighted, paged MudBlazor table
 * built directly in a render tree instead of Razor markup. Each row shows the document type, a
 * download link that opens in a new tab, and a delete button. Delete asks for confirmation in a
 * dialog and, when confirmed, only reports the attachment's Id through OnAttachmentRemoved. The
 * list is never changed here, so the parent must remove the item and pass the list back for the
 * row to disappear.
 */
using Taltelor.EnterpriseBlazor.Features.Identity.Users.Queries.GetUserForEdit;
using Taltelor.EnterpriseBlazor.Shared;
using Taltelor.FrontendResources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Pages.Customer.ApplicationForm.Components
{
    public class CompanyAttachmentsForEdit : ComponentBase
    {
        /// <summary>
        /// Defaults to an empty list so the table has an item source even when the parent never
        /// sets this parameter.
        /// </summary>
        [Parameter] public List<AssignedUserAttachmentItem> AttachmentsList { get; set; } = new();

        /// <summary>
        /// Occurs when the user removes an attachment from the list.
        /// </summary>
        [Parameter] public EventCallback<Guid> OnAttachmentRemoved { get; set; }

        [Inject] private IDialogService DialogService { get; set; }

        private string SearchText { get; set; }

        /// <summary>
        /// MudTable calls this for each item: every row is kept while SearchText is null, empty or
        /// whitespace; otherwise FileName must contain it ignoring case, e.g. "INV" keeps
        /// "invoice.pdf".
        /// </summary>
        private bool FilterAttachments(AssignedUserAttachmentItem attachmentItem) =>
            string.IsNullOrWhiteSpace(SearchText) || attachmentItem.FileName.Contains(SearchText, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Removes the specified attachment.
        /// </summary>
        /// <param name="item">An attachment item.</param>
        private async Task RemoveAttachment(AssignedUserAttachmentItem item)
        {
            // Keys come from nameof so they stay matched to DialogModal's parameter property names
            // if those are renamed.
            var parameters = new DialogParameters
            {
                { nameof(DialogModal.ContentText), Resource.Do_you_want_to_remove_this_record },
                { nameof(DialogModal.ButtonText), Resource.Delete },
                { nameof(DialogModal.Color), Color.Error }
            };
            // With CloseButton on, the user can also dismiss the dialog with its close icon, which
            // counts as cancelled below.
            var options = new DialogOptions { CloseButton = true, MaxWidth = MaxWidth.ExtraSmall };

            var dialog = DialogService.Show<DialogModal>(Resource.Delete, parameters, options);
            // Waits until the dialog closes, so the callback below never fires while the
            // confirmation is still open.
            DialogResult result = await dialog.Result;

            if (!result.Canceled)
            {
                // Emit the event callback back to the parent component so it can handle
                // the logic of removing the identical attachment item on that side.
                await OnAttachmentRemoved.InvokeAsync(item.Id);
            }
        }

        /// <summary>
        /// Sequence numbers are fixed literals tied to each source position, which Blazor's diffing
        /// relies on; gaps such as 11, 15, 24 and 33 are allowed, but a number must not be computed
        /// or reused for a different element.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTable<AssignedUserAttachmentItem>>(0);
            builder.AddAttribute(1, nameof(MudTable<AssignedUserAttachmentItem>.Elevation), 0);
            builder.AddAttribute(2, nameof(MudTable<AssignedUserAttachmentItem>.Items), AttachmentsList);
            builder.AddAttribute(3, nameof(MudTable<AssignedUserAttachmentItem>.Filter), new Func<AssignedUserAttachmentItem, bool>(FilterAttachments));
            builder.AddAttribute(4, nameof(MudTable<AssignedUserAttachmentItem>.Hover), true);
            builder.AddAttribute(5, nameof(MudTable<AssignedUserAttachmentItem>.Dense), true);
            builder.AddAttribute(6, nameof(MudTable<AssignedUserAttachmentItem>.Height), "195px");
            // Header labels are listed in the same order as the row cells below, so the columns
            // line up: type, download, options.
            builder.AddAttribute(7, nameof(MudTable<AssignedUserAttachmentItem>.HeaderContent), (RenderFragment)(header =>
            {
                header.OpenComponent<MudTh>(8);
                header.AddAttribute(9, nameof(MudTh.ChildContent), (RenderFragment)(content => content.AddContent(10, "Document Type")));
                header.CloseComponent();
                header.OpenComponent<MudTh>(12);
                header.AddAttribute(13, nameof(MudTh.ChildContent), (RenderFragment)(content => content.AddContent(14, Resource.Downloads)));
                header.CloseComponent();
                header.OpenComponent<MudTh>(16);
                header.AddAttribute(17, nameof(MudTh.ChildContent), (RenderFragment)(content => content.AddContent(18, Resource.Options)));
                header.CloseComponent();
            }));
            // MudTable invokes this template once per visible item with that item as context;
            // every lambda inside captures that context, so each delete button acts on its own
            // row.
            builder.AddAttribute(19, nameof(MudTable<AssignedUserAttachmentItem>.RowTemplate), (RenderFragment<AssignedUserAttachmentItem>)(context => row =>
            {
                row.OpenComponent<MudTd>(20);
                row.AddAttribute(21, nameof(MudTd.DataLabel), "DocumentType");
                row.AddAttribute(22, nameof(MudTd.ChildContent), (RenderFragment)(content => content.AddContent(23, context.DocumentType)));
                row.CloseComponent();

                row.OpenComponent<MudTd>(25);
                row.AddAttribute(26, nameof(MudTd.DataLabel), "FileUri");
                row.AddAttribute(27, nameof(MudTd.ChildContent), (RenderFragment)(cell =>
                {
                    cell.OpenComponent<MudLink>(28);
                    // The file is linked by its URI and opened in a new browser tab rather than
                    // being fetched by this component.
                    cell.AddAttribute(29, nameof(MudLink.Href), context.FileUri);
                    cell.AddAttribute(30, nameof(MudLink.Target), "_blank");
                    cell.AddAttribute(31, nameof(MudLink.ChildContent), (RenderFragment)(link => link.AddContent(32, Resource.Download)));
                    cell.CloseComponent();
                }));
                row.CloseComponent();

                row.OpenComponent<MudTd>(34);
                row.AddAttribute(35, nameof(MudTd.ChildContent), (RenderFragment)(cell =>
                {
                    cell.OpenComponent<MudIconButton>(36);
                    cell.AddAttribute(37, nameof(MudIconButton.Variant), Variant.Outlined);
                    cell.AddAttribute(38, nameof(MudIconButton.Icon), Icons.Material.Filled.Delete);
                    cell.AddAttribute(39, nameof(MudIconButton.Size), Size.Small);
                    cell.AddAttribute(40, nameof(MudIconButton.Color), Color.Error);
                    // Creating the callback with this as receiver makes this component re-render
                    // after RemoveAttachment finishes, including after a cancelled dialog.
                    cell.AddAttribute(41, nameof(MudIconButton.OnClick), EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveAttachment(context)));
                    cell.CloseComponent();
                }));
                row.CloseComponent();
            }));
            // Shown when the list is empty or when the filter leaves no rows.
            builder.AddAttribute(42, nameof(MudTable<AssignedUserAttachmentItem>.NoRecordsContent), (RenderFragment)(empty =>
            {
                empty.OpenComponent<MudPaper>(43);
                empty.AddAttribute(44, nameof(MudPaper.Elevation), 0);
                empty.AddAttribute(45, nameof(MudPaper.Style), "padding:20px;text-align:center;font-weight:400;");
                empty.AddAttribute(46, nameof(MudPaper.ChildContent), (RenderFragment)(paper =>
                {
                    // Raw HTML is written as is, without the encoding that AddContent applies.
                    paper.AddMarkupContent(47, "<img src=\"/images/icons/files.png\" style=\"width:48px\">");
                    paper.OpenComponent<MudText>(48);
                    paper.AddAttribute(49, nameof(MudText.Typo), Typo.body1);
                    paper.AddAttribute(50, nameof(MudText.Class), "my-2");
                    paper.AddAttribute(51, nameof(MudText.ChildContent), (RenderFragment)(text => text.AddContent(52, "Upload Documents")));
                    paper.CloseComponent();
                }));
                empty.CloseComponent();
            }));
            builder.AddAttribute(53, nameof(MudTable<AssignedUserAttachmentItem>.PagerContent), (RenderFragment)(pager =>
            {
                pager.OpenComponent<MudTablePager>(54);
                // Only the label is set, so the pager uses MudBlazor's default page sizes.
                pager.AddAttribute(55, nameof(MudTablePager.RowsPerPageString), Resource.Rows_Per_Page);
                pager.CloseComponent();
            }));
            // Closes the MudTable opened first; each OpenComponent above is paired with a
            // CloseComponent in the same builder.
            builder.CloseComponent();
        }
    }
}
