/*
 * Backs the admin certificate upload card. On init it sets a two-level breadcrumb and calls
 * GetCertificates. When the upload child reports a file, DocumentSelected posts it as multipart
 * form data through AdminClient and then calls GetCertificates again. The bound DocumentType and
 * CompanyId travel with the file. ServerSideValidator is assigned by @ref from the markup, so it
 * holds a value only after the first render.
 */
using Taltelor.Application.Shared.Certificate;
using Taltelor.Application.Shared.Common;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using Taltelor.FrontendResources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using MudBlazor;
using System.Linq;
namespace Taltelor.EnterpriseBlazor.Pages.POC.Companies.Componenets
{
    [Authorize(Roles = "Admin,Approver")]
    public partial class ViewDocuments : ComponentBase
    {
        /// <summary>
        /// Sent as the CompanyId form field; if the parent never sets it, it stays 0 and "0" is
        /// sent.
        /// </summary>
        [Parameter]
        public int CompanyId { get; set; }
        
        [Inject]
        private ISnackbar Snackbar { get; set; }

        [Inject]
        private IDialogService DialogService { get; set; }

        [Inject]
        private IBreadcrumbService BreadcrumbService { get; set; }

        [Inject]
        private IAdminClient AdminClient { get; set; }

        [Inject]
        private ICertificateClient CertificateClient { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private IJSRuntime Js { get; set; }

        private string SearchString { get; set; }
        private MudTable<CertificateDto> Table { get; set; }
        private ServerSideValidator ServerSideValidator { get; set; }

        public bool SubmitButtonDisabled { get; set; }

        /// <summary>
        /// Two-way bound to a clearable select, so it can be null after clearing; SubmitForm then
        /// sends an empty string.
        /// </summary>
        public string DocumentType { get; set; }

        private List<CertificateDto> CertificateList { get; set; }
        public bool loading { get; set; }
        protected override async Task OnInitializedAsync()
        {
            BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>
            {
                new BreadcrumbItem(Resource.Home, href: "/", disabled: false),
                new BreadcrumbItem("Certificates", href: "#", disabled: true)
            });
            await GetCertificates();
        }

        private async Task GetCertificates()
        {
            loading = true;
            var result = await CertificateClient.GetCertificates(new GetAllRecordInput { CompanyId = CompanyId, PageNumber = 1, RowsPerPage = 100 });
            if (result.Success)
                CertificateList = (result.Response as SuccessResult<PagedList<CertificateDto>>).Result.Items;
            else
                ServerSideValidator?.Validate(result.Response as ExceptionResult);
            loading = false;
        }

        /// <summary>
        /// Runs from the upload component's OnFileSelected callback; a file without StreamContent
        /// only shows an error snackbar and skips both the post and the refresh.
        /// </summary>
        private async Task DocumentSelected(FileUploadMetaData fileData)
        {
            if (fileData.StreamContent != null)
            {
                await SubmitForm(fileData);
                // Runs after every post, whether the server accepted or rejected it.
                await GetCertificates();
            }
            else
            {
                Snackbar.Add("Error while uploading...!", Severity.Error);
            }
        }

        private void DocumentUnSelected(FileUploadMetaData fileData)
        {
        }

        private async Task SubmitForm(FileUploadMetaData fileData)
        {
            SubmitButtonDisabled = true;
            // Each text part falls back to an empty string, so all four fields are always present
            // even when a value is null.
            using MultipartFormDataContent userFormData = new()
            {
                { new StringContent(fileData.Name ?? string.Empty), "Name" },
                { new StringContent(fileData.Size ?? string.Empty), "Size" },
                { new StringContent(DocumentType ?? string.Empty), "DocumentType" },
                { new StringContent(CompanyId.ToString() ?? string.Empty), "CompanyId" }
            };

            if (fileData.StreamContent != null)
                userFormData.Add(fileData.StreamContent, "Attachment", fileData.StreamContent.Headers.GetValues("FileName").LastOrDefault());

            var result = await AdminClient.UploadCertificateByAdmin(userFormData);

            if (result.Success)
            {
                SuccessResult<string> response = result.Response as SuccessResult<string>;
                SubmitButtonDisabled = false;
            }
            else
            {
                ExceptionResult errorResult = result.Response as ExceptionResult;
                // A failed post hands the ExceptionResult to the validator; SubmitButtonDisabled
                // is cleared on both branches.
                ServerSideValidator.Validate(errorResult);
                SubmitButtonDisabled = false;
            }
        }

        private async void RemoveCertificateByAdmin(int Id)
        {
            var result = await CertificateClient.RemoveCertificate(Id);
            if (result.Success)
                Snackbar.Add((result.Response as SuccessResult<string>).Result, Severity.Success);
            else
                ServerSideValidator.Validate(result.Response as ExceptionResult);
            await GetCertificates();
            StateHasChanged();
        }
    }
}
