/*
 * Lets a company user upload, list and delete the supporting documents of an application form,
 * keeping a local copy of the server's attachment list. On start it loads the existing
 * attachments, then the list of required document types, and then works out whether every
 * non-"Other" type has been uploaded. An upload goes through DocumentSelected, which rejects a
 * second file of a type already present, checks a CPN number with the server when that type is
 * chosen, posts a multipart form and reloads the attachments. A deletion also reloads the
 * attachments, and both paths recompute IsAllDocuments, so it follows the latest server list.
 */
using Taltelor.Application.Shared;
using Taltelor.Application.Shared.Common;
using Taltelor.Application.Shared.Company;
using Taltelor.EnterpriseBlazor.Features.Identity.Users.Commands.UpdateUser;
using Taltelor.EnterpriseBlazor.Features.Identity.Users.Queries.GetUserForEdit;
using Taltelor.EnterpriseBlazor.Helpers;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Pages.Customer.ApplicationForm.Components
{
    [Authorize(Roles = "Company")]
    public partial class Documents
    {
        [Parameter] public MudTabs MudTab { get; set; }
        [Parameter] public EventCallback<int> ReturnFormStatus { get; set; }
        /// <summary>
        /// Invoked with the value 5 by goToPreviousStep; what 5 means is left to the parent.
        /// </summary>
        [Parameter] public EventCallback<int> ReturnCurrentOpen { get; set; }
        private UserForEdit UserForEditVm { get; set; } = new();
        public string DocumentType { get; set; }
        public string DocumentNo { get; set; }
        public string Bpp { get; set; }
        public string AdditionalDocumentType { get; set; }
        private UpdateUserCommand UpdateUserCommand { get; set; } = new();
        private List<AssignedUserAttachmentItem> UserAttachmentList { get; set; } = new();
        private List<StreamContent> AttachmentsContent { get; set; } = new();
       
        /// <summary>
        /// Filled by AddBpUploadFileComponent with 0, 1, 2 and so on from CurrentCount; it is null
        /// until OnInitializedAsync creates it.
        /// </summary>
        private List<int> List { get; set; }
        private int CurrentCount { get; set; }
        private bool loading = false;
        private bool SubmitButtonDisabled { get; set; }
        private ServerSideValidator ServerSideValidator { get; set; }
        [Inject] ICompanyClient CompanyClient { get; set; }
        [Inject] IDialogService DialogService { get; set; }
        [Inject] ISnackbar Snackbar { get; set; }
        [Inject] NavigationManager NavigationManager { get; set; }
        private EditContextServerSideValidator EditContextServerSideValidator { get; set; }
        private CreatePreRequisiteResponse PreRequisiteResponse { get; set; } = new();
        /// <summary>
        /// True when the Text of any required document type equals an uploaded attachment's
        /// DocumentType, compared case-sensitively; both GetAttachments and GetPreRequisite set it.
        /// </summary>
        private bool isExist { get; set; } = false;
        private bool IsAllDocuments { get; set; } = false;
        private CPNResponse CPNResponse { get; set; } = new();
        protected override async Task OnInitializedAsync()
        {
            List = new();
            loading = true;
            // Attachments load before the required types, so GetPreRequisite recomputes isExist
            // once both lists are present, and CheckAllDocumentsUploaded runs last because it
            // reads both.
            await GetAttachments();
            await GetPreRequisite();
            IsAllDocuments = await CheckAllDocumentsUploaded();
            loading = false;
        }
        public async Task GetPreRequisite()
        {
            var response = await CompanyClient.GetPreRequisites();
            if (response.Success)
            {
                var result = response.Response as SuccessResult<CreatePreRequisiteResponse>;
                PreRequisiteResponse = result.Result;
                isExist = PreRequisiteResponse.DocumentsType.Any(x => UserAttachmentList.Any(y => y.DocumentType == x.Text));
            }
            else
            {
                var exception = response.Response as ExceptionResult;
                // A failed call reports the error through both validators, the edit-context one
                // and the plain one.
                EditContextServerSideValidator.Validate(exception);
                ServerSideValidator.Validate(exception);
            }
        }
        private async Task RemoveFromUserAttachments(Guid removedUserAttachmentId)
        {
            var response = await CompanyClient.DeleteDocument(removedUserAttachmentId.ToString("D"));
            if (response.Success)
            {
                var result = response.Response as SuccessResult<string>;
                // The loading flag and StateHasChanged let the page show a loading state while the
                // attachment list is fetched again.
                loading = true;
                StateHasChanged();
                await GetAttachments();
                loading = false;
                IsAllDocuments = await CheckAllDocumentsUploaded();            
                StateHasChanged();
            }
            else
            {
                var exception = response.Response as ExceptionResult;
                ServerSideValidator.Validate(exception);
                SubmitButtonDisabled = false;
            }

        }
        private async Task DocumentSelected(FileUploadMetaData fileData)
        {
            // Case-insensitive, so an existing "cpn" blocks a new "CPN" upload. A null
            // DocumentType matches nothing here and is not rejected at this step.
            if(UserAttachmentList.Any(ua=> ua.DocumentType.ToUpper() == DocumentType?.ToUpper()))
            {
                Snackbar.Add("A document of type " + DocumentType + " has already been uploaded.", Severity.Error);
                return;
            }

            if(DocumentType?.ToUpper() == "CPN" && DocumentNo == null)
            {
                Snackbar.Add("Please enter CPN registration number", Severity.Error);
                return;
            }
            // CPN documents need the server to verify the number first. A Status of 0 stops the
            // upload with an error, any other status lets it go on, and a failed call goes to
            // ServerSideValidator and stops.
            if(DocumentType?.ToUpper() == "CPN" && DocumentNo != null)
            {
                var verifyCPNResponse = await CompanyClient.VerifyCPN(DocumentNo);
                if (verifyCPNResponse.Success)
                {
                    var result = verifyCPNResponse.Response as SuccessResult<CPNResponse>;
                    CPNResponse = result.Result;
                    if (CPNResponse.Status == 0)
                    {
                        Snackbar.Add("Document Verfication failed", Severity.Error);
                        return;
                    }
                }
                else
                {
                    ServerSideValidator.Validate(verifyCPNResponse.Response as ExceptionResult);
                    return;
                }
            }
                // Only a file with stream content is sent; after sending, the attachment list and
                // IsAllDocuments are refreshed from the server.
                if (fileData.StreamContent != null)
            {
                await SubmitForm(fileData);
                await GetAttachments();
                IsAllDocuments = await CheckAllDocumentsUploaded();
            }
            else
            {
                Snackbar.Add("Error while uploading...!", Severity.Error);
            }
        }
        private Task<bool> CheckAllDocumentsUploaded()
        {
            bool areAllDocumentsUploaded = false;
            // Counts required types whose Value is not "other" in any letter case. Uploads are
            // counted by distinct DocumentType, also without "Other". For example, required A, B,
            // Other gives 2, and uploads A, A, B, Other give 2, so the result is true. Only the
            // two counts are compared, not which types they are.
            int mandateTypes = PreRequisiteResponse.DocumentsType.Count(x => x.Value.ToLower() != "Other".ToLower());
            int uploadedDocuments = UserAttachmentList.DistinctBy(x => x.DocumentType).Count(x => x.DocumentType.ToLower() != "Other".ToLower());
            if (uploadedDocuments >= mandateTypes)
                areAllDocumentsUploaded = true;
            // The work is synchronous, and its result is wrapped in a completed Task.
            return Task.FromResult(areAllDocumentsUploaded);
        }
        private void DocumentUnSelected(FileUploadMetaData fileData)
        {
        }
        protected void AddBpUploadFileComponent()
        {
            List.Add(CurrentCount++);
        }
        private async Task SubmitForm(FileUploadMetaData fileData)
        {
            // Disables the submit button for the duration of the upload; both the success and
            // failure branches turn it back on.
            SubmitButtonDisabled = true;
            // Null field values are sent as empty strings, so every form part is always present.
            var userFormData = new MultipartFormDataContent
            {
                { new StringContent(fileData.Name ?? string.Empty), "Name" },
                { new StringContent(fileData.Size ?? string.Empty), "Size" },
                { new StringContent(DocumentType ?? string.Empty), "DocumentType" },
                { new StringContent(DocumentNo ?? string.Empty), "DocumentNo" },
                { new StringContent(AdditionalDocumentType ?? string.Empty), "AdditionalDocumentType" },
                { new StringContent(Bpp ?? string.Empty), "Bpp" }
            };

            if (fileData.StreamContent != null)
                userFormData.Add(fileData.StreamContent, "Attachment", fileData.StreamContent.Headers.GetValues("FileName").LastOrDefault());

            var response = await CompanyClient.UploadDocument(userFormData);

            if (response.Success)
            {
                var result = response.Response as SuccessResult<string>;
                SubmitButtonDisabled = false;
            }
            else
            {
                var exception = response.Response as ExceptionResult;
                ServerSideValidator.Validate(exception);
                SubmitButtonDisabled = false;
            }
        }
        private async Task goToPreviousStep()
        {
            await ReturnCurrentOpen.InvokeAsync(5);
        }
        private async Task GetAttachments()
        {
            var response = await CompanyClient.GetCompanyAttachments();
            if (response.Success)
            {
                var result = response.Response as SuccessResult<List<AssignedUserAttachmentItem>>;
                UserAttachmentList = result.Result;
                // The required types may still be unloaded on the first call from
                // OnInitializedAsync; GetPreRequisite then sets isExist again.
                isExist = PreRequisiteResponse.DocumentsType.Any(x => UserAttachmentList.Any(y => y.DocumentType == x.Text));
            }
            else
            {
                var exception = response.Response as ExceptionResult;
                ServerSideValidator.Validate(exception);
                SubmitButtonDisabled = false;
            }

        }
        private void ReviewForm()
        {
            // Goes to the review page without saving anything further.
            NavigationManager.NavigateTo("/cs/application/review");
        }

    }
}
