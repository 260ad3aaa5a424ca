/*
 * Renders a table of certificate records supplied by the parent, one row per certificate with its
 * document type, file name, a download link and a remove button. The table passes each row through
 * FilterAttachments against SearchText and pages the result. Removing asks for confirmation in a
 * dialog and, only when the user confirms, reports the certificate's Id to the parent through
 * OnCertificateRemoved. CertificateList is never changed here, so the parent owns the removal and
 * must pass back an updated list for the row to disappear.
 */
using Taltelor.Application.Shared.Certificate;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Services;
using FluentValidation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Taltelor.FrontendResources;
using Taltelor.EnterpriseBlazor.Shared;

namespace Taltelor.EnterpriseBlazor.Pages.POC.Companies.Componenets
{
    /// <summary>
    /// Any one of the listed roles is enough, since a comma-separated Roles value grants access to
    /// users in either role.
    /// </summary>
    [Authorize(Roles = "Admin,Approver")]
    public class CompanyCertificateForEdit : ComponentBase
    {
        #region Parameter
        /// <summary>
        /// Starts as an empty list so the table has a collection to bind even when the parent sets
        /// nothing.
        /// </summary>
        [Parameter]
        public List<CertificateDto> CertificateList { get; set; } = new List<CertificateDto>();
        /// <summary>
        /// Receives the Id of a certificate whose removal the user has confirmed; the parent acts
        /// on it.
        /// </summary>
        [Parameter]
        public EventCallback<int> OnCertificateRemoved { get; set; }
        #endregion

        #region Injects
        [Inject]
        private IDialogService DialogService { get; set; } = default!;
        #endregion

        #region Variables
        /// <summary>
        /// Search term for FilterAttachments; null, empty or whitespace turns filtering off.
        /// </summary>
        private string SearchText { get; set; }
        #endregion

        /// <summary>
        /// Keeps a row when there is no search term or when FileName contains the term, ignoring
        /// case; for example the term "cert" keeps "ISO-Cert.pdf" and drops "invoice.pdf".
        /// </summary>
        private bool FilterAttachments(CertificateDto attachmentItem)
        {
            if (string.IsNullOrWhiteSpace(SearchText))
                return true;

            return attachmentItem.FileName.Contains(SearchText, StringComparison.OrdinalIgnoreCase);
        }
        
        /// <summary>
        /// Waits for the dialog's result before deciding, so nothing reaches the parent while the
        /// dialog is open.
        /// </summary>
        private async Task RemoveAttachment(CertificateDto item)
        {
                            
                    // Keys are DialogModal's property names, so renaming one of those properties
                    // without updating these keys stops the value from reaching the dialog.
                    var parameters = new DialogParameters
                         {
                                 { nameof(DialogModal.ContentText), Resource.Do_you_want_to_remove_this_record },
                                 { nameof(DialogModal.ButtonText), Resource.Delete },
                                 { nameof(DialogModal.Color), Color.Error }
                         };
                         var options = new DialogOptions { CloseButton = true, MaxWidth = MaxWidth.ExtraSmall };
                         var dialog = DialogService.Show<DialogModal>(Resource.Delete, parameters, options);
                         var result = await dialog.Result;
                         // Closing with the close button counts as canceled, so the callback fires
                         // only on an explicit confirm.
                         if (!result.Canceled)
                         {
                await OnCertificateRemoved.InvokeAsync(item.Id);

            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // MudTable calls the Filter delegate on every item of CertificateList before paging,
            // so the pager counts only rows that pass the search.
            builder.OpenComponent<MudTable<CertificateDto>>(0);
            builder.AddAttribute(1, "Elevation", 0);
            builder.AddAttribute(2, "Items", CertificateList);
            builder.AddAttribute(3, "Filter", new Func<CertificateDto, bool>(FilterAttachments));
            builder.AddAttribute(4, "Dense", true);
            builder.AddAttribute(5, "HeaderContent", (RenderFragment)(header =>
            {
                header.OpenComponent<MudTh>(6);
                header.AddAttribute(7, "ChildContent", (RenderFragment)(cell => cell.AddContent(8, "Document")));
                header.CloseComponent();
                header.OpenComponent<MudTh>(9);
                header.AddAttribute(10, "ChildContent", (RenderFragment)(cell => cell.AddContent(11, Resource.File_Name)));
                header.CloseComponent();
                header.OpenComponent<MudTh>(12);
                header.AddAttribute(13, "ChildContent", (RenderFragment)(cell => cell.AddContent(14, Resource.Downloads)));
                header.CloseComponent();
                header.OpenComponent<MudTh>(15);
                header.AddAttribute(16, "ChildContent", (RenderFragment)(cell => cell.AddContent(17, Resource.Options)));
                header.CloseComponent();
            }));
            // Invoked once per row shown, with that row's certificate as context; the same
            // sequence numbers serve every row because they mark source positions, not items.
            builder.AddAttribute(18, "RowTemplate", (RenderFragment<CertificateDto>)(context => row =>
            {
                row.OpenComponent<MudTd>(19);
                row.AddAttribute(20, "DataLabel", "DocumentType");
                row.AddAttribute(21, "ChildContent", (RenderFragment)(cell => cell.AddContent(22, context.DocumentType)));
                row.CloseComponent();
                row.OpenComponent<MudTd>(23);
                row.AddAttribute(24, "DataLabel", "FileName");
                row.AddAttribute(25, "ChildContent", (RenderFragment)(cell => cell.AddContent(26, context.FileName)));
                row.CloseComponent();
                row.OpenComponent<MudTd>(27);
                row.AddAttribute(28, "DataLabel", "FileUri");
                row.AddAttribute(29, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.OpenComponent<MudLink>(30);
                    // FileUri is used as the link target unchanged, and Target "_blank" opens it
                    // in a new browser tab.
                    cell.AddAttribute(31, "Href", context.FileUri);
                    cell.AddAttribute(32, "Target", "_blank");
                    cell.AddAttribute(33, "ChildContent", (RenderFragment)(link => link.AddContent(34, Resource.Download)));
                    cell.CloseComponent();
                }));
                row.CloseComponent();
                row.OpenComponent<MudTd>(35);
                row.AddAttribute(36, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.OpenComponent<MudButton>(37);
                    cell.AddAttribute(38, "Variant", Variant.Filled);
                    cell.AddAttribute(39, "StartIcon", Icons.Material.Filled.Delete);
                    cell.AddAttribute(40, "Size", Size.Small);
                    cell.AddAttribute(41, "Color", Color.Error);
                    // Creating the callback with this as receiver makes Blazor re-render this
                    // component after the handler's task completes; the lambda captures the row's
                    // context so the dialog acts on that row's certificate.
                    cell.AddAttribute(42, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveAttachment(context)));
                    cell.AddAttribute(43, "ChildContent", (RenderFragment)(button => button.AddContent(44, Resource.Remove)));
                    cell.CloseComponent();
                }));
                row.CloseComponent();
            }));
            // Shown when the table has no rows to display, which also happens when the search
            // filter rejects every certificate.
            builder.AddAttribute(45, "NoRecordsContent", (RenderFragment)(noRecords =>
            {
                noRecords.OpenComponent<MudPaper>(46);
                noRecords.AddAttribute(47, "Elevation", 0);
                noRecords.AddAttribute(48, "Style", "padding:20px;text-align:center;font-weight:400;");
                noRecords.AddAttribute(49, "ChildContent", (RenderFragment)(paper =>
                {
                    // Inserted as raw markup without encoding, so this string has to stay
                    // well-formed HTML.
                    paper.AddMarkupContent(50, "<img src=\"/images/icons/files.png\" style=\"width:48px\">");
                    paper.OpenComponent<MudText>(51);
                    paper.AddAttribute(52, "Typo", Typo.body1);
                    paper.AddAttribute(53, "Class", "my-2");
                    paper.AddAttribute(54, "ChildContent", (RenderFragment)(text => text.AddContent(55, "Upload Certificates")));
                    paper.CloseComponent();
                }));
                noRecords.CloseComponent();
            }));
            builder.AddAttribute(56, "PagerContent", (RenderFragment)(pager =>
            {
                pager.OpenComponent<MudTablePager>(57);
                // The rows-per-page label comes from localized resources; the pager works on the
                // filtered rows.
                pager.AddAttribute(58, "RowsPerPageString", Resource.Rows_Per_Page);
                pager.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
