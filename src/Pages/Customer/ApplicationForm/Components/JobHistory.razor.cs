/*
 * Lets a company user record past jobs and then move the application on, either by saving job
 * entries with an attached letter (tab 0) or by uploading a new-company letter and a CAC
 * certificate (tab 1). On start it loads the prerequisites, the saved job list and the general
 * company details in that order. Each server call goes through CompanyClient: a success result is
 * cast to its expected result type, and a failure's ExceptionResult is passed to the server-side
 * validators. Progress goes to the parent through ReturnCurrentOpen as step numbers: 4 to go back,
 * 5 after the letter upload, 6 to move forward. SubmitButtonDisabled is set while a request is in
 * flight and cleared on both outcomes.
 */
#region Using Directives.

using Taltelor.Application.Shared.JobHistory;

using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;

using FluentValidation;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

using MudBlazor;

using System;
using System.Linq;
using System.Net.Http;
using Taltelor.Application.Shared.Common;
using Taltelor.Application.Shared.Company;
using Taltelor.EnterpriseBlazor.Helpers;
using Taltelor.FrontendResources;

using System.Threading.Tasks;
using System.Collections.Generic;


#endregion

namespace Taltelor.EnterpriseBlazor.Pages.Customer.ApplicationForm.Components;

[Authorize(Roles = "Company")]
public partial class JobHistory
{
    [Parameter]
    public MudTabs MudTab { get; set; }

    [Parameter]
    public EventCallback<int> ReturnFormStatus { get; set; }

    /// <summary>
    /// Parent callback that takes a step number; this component sends 4, 5 or 6 depending on the
    /// action.
    /// </summary>
    [Parameter]
    public EventCallback<int> ReturnCurrentOpen { get; set; }

    [Inject]
    private NavigationManager NavigationManager { get; set; }

    [Inject]
    private ISnackbar Snackbar { get; set; }

    [Inject]
    private ICompanyClient CompanyClient { get; set; }

    [Inject]
    private IBreadcrumbService BreadcrumbService { get; set; }

    [Inject]
    private IDialogService DialogService { get; set; }

    /// <summary>
    /// Receives every failure result from CompanyClient; it is called without a null check, so it
    /// must be set before any call fails.
    /// </summary>
    private ServerSideValidator ServerSideValidator { get; set; }
    /// <summary>
    /// Called with ?. everywhere, so a null value only skips this extra validation.
    /// </summary>
    private EditContextServerSideValidator EditContextServerSideValidator { get; set; }

    /// <summary>
    /// Model bound to the entry form and used for both add and edit. Edit copies values into this
    /// instance, while a successful save or any confirmed delete replaces it with a new empty one
    /// to clear the form.
    /// </summary>
    public CreateOrEditJobHistoryDto CreateJobHistoryDto { get; set; } = new CreateOrEditJobHistoryDto();

    /// <summary>
    /// Replaced as a whole on each reload. SubmitForm treats a non-empty list as enough to move to
    /// step 6.
    /// </summary>
    public List<CreateOrEditJobHistoryDto> JobHistoryDetail { get; set; } = new List<CreateOrEditJobHistoryDto>();

    private AddJobPreRequisiteResponse PreRequisiteResponse { get; set; } = new AddJobPreRequisiteResponse();

    private string currency = "NGN";

    /// <summary>
    /// Shows "Add" at first, "Update" after Edit, and "Save" after a successful save or delete.
    /// </summary>
    private string addRowButtonText = "Add";

    private int selectedRowNumber = -1;

    /// <summary>
    /// Letter file chosen for a tab 0 entry. It is only held until a save sends it, and it is set
    /// to null after a successful send.
    /// </summary>
    public StreamContent LetterContent;

    private JobsHistoryFluentValidator jobsValidator = new JobsHistoryFluentValidator();

    /// <summary>
    /// Label for the letter picker, set by OnJobStatusChanged.
    /// </summary>
    public string buttontext = "Select Document";

    private bool IsNewCompany = false;
    
    private MudForm form;
    private bool SubmitButtonDisabled { get; set; }

    public CreateCompanyDto CreateCompanyDto { get; set; } = new CreateCompanyDto();
    
    private MudTable<CreateOrEditJobHistoryDto> mudTable;

    /// <summary>
    /// A non-empty value means the new-company letter is already on the server. SubmitForm checks
    /// it on tab 1.
    /// </summary>
    private string certificatePath = string.Empty;
    /// <summary>
    /// Filled from the same general-details result; SubmitForm requires it before tab 1 can move to
    /// step 6.
    /// </summary>
    private string cacCertificatePath = string.Empty;

    /// <summary>
    /// Mirrors tabs.ActivePanelIndex through onActivePannelIndexChanged.
    /// </summary>
    private int panelIndex { get; set; }
    private MudTabs tabs;


    /// <summary>
    /// Makes OrganizationName, JobAmount, Status and JobTitle required, and turns the rules into a
    /// per-field check that the form can call.
    /// </summary>
    public class JobsHistoryFluentValidator : AbstractValidator<CreateOrEditJobHistoryDto>
    {
        public JobsHistoryFluentValidator()
        {
            RuleFor(x => x.OrganizationName).NotNull().NotEmpty().WithMessage("Organization name must not be empty");
            RuleFor(x => x.JobAmount).NotNull().NotEmpty().WithMessage("Amount must not be empty");
            RuleFor(x => x.Status).NotNull().NotEmpty().WithMessage("Status must not be empty");
            RuleFor(x => x.JobTitle).NotNull().NotEmpty().WithMessage("Job Title must not be empty");
        }

        /// <summary>
        /// Runs only the rules for the named property. For example, "JobTitle" on a DTO with an
        /// empty title gives the single message "Job Title must not be empty", and a valid field
        /// gives an empty sequence. The model is cast directly, so any other type throws.
        /// </summary>
        public Func<object, string, Task<IEnumerable<string>>> ValidateValue => async (model, propertyName) =>
        {
            var result = await ValidateAsync(ValidationContext<CreateOrEditJobHistoryDto>.CreateWithOptions((CreateOrEditJobHistoryDto)model, x => x.IncludeProperties(propertyName)));
            if (result.IsValid)
                return Array.Empty<string>();
            return result.Errors.Select(e => e.ErrorMessage);
        };

    }

    /// <summary>
    /// The three loads run one after another. GetGeneralDetail is last and may switch the tab to
    /// panel 1 based on what it finds.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await GetPreRequisite();
        await GetJobHistoryDetail();
        await GetGeneralDetail();
    }

    /// <summary>
    /// Stores the prerequisites and asks for a re-render right away, because the form depends on
    /// them.
    /// </summary>
    public async Task GetPreRequisite()
    {
        HttpResponseWrapper<object> getPreRequisiteResponse = await CompanyClient.GetPreRequisitesForJobHistory();

        if (getPreRequisiteResponse.Success)
        {
            var successResult = getPreRequisiteResponse.Response as SuccessResult<AddJobPreRequisiteResponse>;

            PreRequisiteResponse = successResult.Result;

            StateHasChanged();
        }
        else
        {
            var result = getPreRequisiteResponse.Response as ExceptionResult;

            EditContextServerSideValidator?.Validate(result);
            ServerSideValidator.Validate(result);
        }
    }

    /// <summary>
    /// Only replaces the list. The re-render comes from the event handler or lifecycle method that
    /// called it.
    /// </summary>
    public async Task GetJobHistoryDetail()
    {
        HttpResponseWrapper<object> getJobHistoryDetailResponse = await CompanyClient.GetJobHistoryDetail();

        if (getJobHistoryDetailResponse.Success)
        {

            var successResult = getJobHistoryDetailResponse.Response as SuccessResult<List<CreateOrEditJobHistoryDto>>;

            JobHistoryDetail = successResult.Result;
        }
        else
        {
            var result = getJobHistoryDetailResponse.Response as ExceptionResult;

            EditContextServerSideValidator?.Validate(result);
            ServerSideValidator.Validate(result);
        }
    }
    /// <summary>
    /// Also runs again after a letter upload, so that certificatePath picks up the uploaded file.
    /// </summary>
    public async Task GetGeneralDetail()
    {
        HttpResponseWrapper<object> getGeneralCompanyResponse = await CompanyClient.GetGeneralDetail();

        if (getGeneralCompanyResponse.Success)
        {

            var successResult = getGeneralCompanyResponse.Response as SuccessResult<CreateCompanyDto>;

            CreateCompanyDto = successResult.Result;

            // A stored new-company letter means the user took the tab 1 path earlier. Both paths
            // are copied, even an empty CacCertificate, and panel 1 is opened.
            if (!string.IsNullOrWhiteSpace(CreateCompanyDto.NewCompanyLetter))
            {
                certificatePath = CreateCompanyDto.NewCompanyLetter;
                cacCertificatePath = CreateCompanyDto.CacCertificate;

                tabs.ActivatePanel(1);
            }
        }
        else
        {
            var result = getGeneralCompanyResponse.Response as ExceptionResult;

            EditContextServerSideValidator?.Validate(result);
            ServerSideValidator.Validate(result);
        }
    }

    /// <summary>
    /// The upload starts as soon as a file is picked, not on submit. A file with no stream only
    /// shows an error.
    /// </summary>
    private async Task DocumentSelected(FileUploadMetaData fileData)
    {
        if (fileData.StreamContent is not null)
        {
            await AddJobDetailForNewCompany(fileData);
        }
        else
        {
            Snackbar.Add("Error while uploading...!", Severity.Error);
        }
    }
    /// <summary>
    /// Same as DocumentSelected, but for the CAC certificate endpoint.
    /// </summary>
    private async Task CacDocumentSelected(FileUploadMetaData fileData)
    {
        if (fileData.StreamContent is not null)
        {
            await AddJobDetailForNewCompanyCacCertificate(fileData);
        }
        else
        {
            Snackbar.Add("Error while uploading...!", Severity.Error);
        }
    }

    private void onActivePannelIndexChanged()
    {
        panelIndex = tabs.ActivePanelIndex;
    }

    /// <summary>
    /// The comparison ignores case, so "in progress" gives the award-letter label. Any other value,
    /// including null, gives the completion-letter label.
    /// </summary>
    private async Task OnJobStatusChanged(string status)
    {

        CreateJobHistoryDto.Status = status;

        if (string.Compare(status, "In Progress", StringComparison.OrdinalIgnoreCase) == 0)
        {
            buttontext = "Upload award letter";
        }
        else
        {
            buttontext = "Upload completion letter";
        }

        await Task.CompletedTask;
    }
    
    private async Task onClickedNewCompany()
    {
        // Each call flips the flag, so two clicks return it to its starting value.
        IsNewCompany = !IsNewCompany;

        await Task.CompletedTask;
    }

    private void DocumentUnSelected(FileUploadMetaData fileData)
    {
    }
    private void CacDocumentUnSelected(FileUploadMetaData fileData)
    {
    }

    /// <summary>
    /// Only holds the stream; it is sent later by AddJobHistoryDetail or SubmitForm.
    /// </summary>
    private void LetterSelected(StreamContent content)
    {
        LetterContent = content;
    }

    private void LetterUnSelected(StreamContent content)
    {
        LetterContent = null;
    }

    /// <summary>
    /// Sends Name, Size and the file as one multipart form and disposes it when the method ends. On
    /// success it reloads the general details so certificatePath is refreshed, then reports step 5.
    /// </summary>
    private async Task AddJobDetailForNewCompany(FileUploadMetaData fileData)
    {
        SubmitButtonDisabled = true;
        
        using var userFormData = new MultipartFormDataContent
            {
                { new StringContent(fileData.Name ?? string.Empty), "Name" },
                { new StringContent(fileData.Size ?? string.Empty), "Size" }
            };

        // GetValues throws when the header is missing, so the stream must carry a "FileName"
        // header. LastOrDefault picks the last value if there is more than one.
        if (fileData.StreamContent is not null)
            userFormData.Add(fileData.StreamContent, "Attachment",
                fileData.StreamContent.Headers.GetValues("FileName").LastOrDefault());

        HttpResponseWrapper<object> createOrEditJobHistoryResponse = await CompanyClient.AddJobDetailForNewCompany(userFormData);
        if (createOrEditJobHistoryResponse.Success)
        {

            var successResult = createOrEditJobHistoryResponse.Response as SuccessResult<string>;

            SubmitButtonDisabled = false;

            await GetGeneralDetail();

            await ReturnCurrentOpen.InvokeAsync(5);
        }
        else
        {
            var result = createOrEditJobHistoryResponse.Response as ExceptionResult;

            ServerSideValidator.Validate(result);

            SubmitButtonDisabled = false;
        }
    }

    /// <summary>
    /// Same form as the letter upload, but posted to the CAC endpoint. It does not reload the
    /// general details, and it reports step 6 on success.
    /// </summary>
    private async Task AddJobDetailForNewCompanyCacCertificate(FileUploadMetaData fileData)
    {
        SubmitButtonDisabled = true;
        
        using var userFormData = new MultipartFormDataContent
            {
                { new StringContent(fileData.Name ?? string.Empty), "Name" },
                { new StringContent(fileData.Size ?? string.Empty), "Size" }
            };

        if (fileData.StreamContent is not null)
            userFormData.Add(fileData.StreamContent, "Attachment",
                fileData.StreamContent.Headers.GetValues("FileName").LastOrDefault());

        HttpResponseWrapper<object> createOrEditJobHistoryResponse = await CompanyClient.AddJobDetailForNewCompanyCacCertificate(userFormData);
        if (createOrEditJobHistoryResponse.Success)
        {

            var successResult = createOrEditJobHistoryResponse.Response as SuccessResult<string>;

            SubmitButtonDisabled = false;

            await ReturnCurrentOpen.InvokeAsync(6);
        }
        else
        {
            var result = createOrEditJobHistoryResponse.Response as ExceptionResult;

            ServerSideValidator.Validate(result);

            SubmitButtonDisabled = false;
        }
    }

    /// <summary>
    /// Saves one entry from tab 0 and stays on this step. Without tab 0 and a letter it only shows
    /// a warning and does not validate.
    /// </summary>
    private async Task AddJobHistoryDetail()
    {
        if (tabs.ActivePanelIndex == 0 && LetterContent != null)
        {
            // The form must be validated before IsValid is read; IsValid reflects this call.
            await form.Validate();

            if (form.IsValid)
            {
                SubmitButtonDisabled = true;
         
                var userFormData = new MultipartFormDataContent { 
                    { new StringContent(CreateJobHistoryDto.IsActive.ToString()), "IsActive" } 
                };

                if (LetterContent != null)
                    userFormData.Add(LetterContent, Resource.Avatar, LetterContent.Headers.GetValues("FileName").LastOrDefault() ?? string.Empty);

                // Unlike SubmitForm, this sends the Id, so an entry loaded by Edit goes back with
                // its Id. A null JobAmount or JobYear becomes an empty string.
                userFormData.Add(new StringContent(CreateJobHistoryDto.Id.ToString() ?? string.Empty), "Id");
                userFormData.Add(new StringContent(CreateJobHistoryDto.JobAmount.ToString() ?? string.Empty), "JobAmount");
                userFormData.Add(new StringContent(CreateJobHistoryDto.JobTitle ?? string.Empty), "JobTitle");
                userFormData.Add(new StringContent(CreateJobHistoryDto.JobYear.ToString() ?? string.Empty), "JobYear");
                userFormData.Add(new StringContent(CreateJobHistoryDto.OrganizationName ?? string.Empty), "OrganizationName");
                userFormData.Add(new StringContent(CreateJobHistoryDto.OrgDescription ?? string.Empty), "OrgDescription");
                userFormData.Add(new StringContent(CreateJobHistoryDto.Status ?? string.Empty), "Status");

                HttpResponseWrapper<object> createOrEditJobHistoryResponse = await CompanyClient.AddJobHistoryDetailFormData(userFormData);
                if (createOrEditJobHistoryResponse.Success)
                {

                    var successResult = createOrEditJobHistoryResponse.Response as SuccessResult<CreateCompanyResponse>;
                    Snackbar.Add(successResult.Result.SuccessMessage, Severity.Success);
                    await GetJobHistoryDetail();
                    
                    SubmitButtonDisabled = false;
                    // Disposing the multipart form also disposes the letter stream added to it, so
                    // LetterContent is cleared right after and cannot be reused.
                    userFormData.Dispose();
                    LetterContent = null;
                    addRowButtonText = "Save";
                }
                else
                {

                    var result = createOrEditJobHistoryResponse.Response as ExceptionResult;

                    ServerSideValidator.Validate(result);

                    SubmitButtonDisabled = false;
                    // Returns early so the user's input stays in the form for correction.
                    return;
                }
                
                // Reached only after a successful save.
                CreateJobHistoryDto = new CreateOrEditJobHistoryDto();
            }
        }
        else
        {
            Snackbar.Add("Upload CAC certificate", Severity.Warning);
        }
    }

    /// <summary>
    /// Looks up the entry by Id. An Id not in the list leaves jobHistory null and throws on the
    /// next line. IsActive and the letter are not copied, so saving again needs a newly chosen
    /// letter.
    /// </summary>
    private async Task Edit(int Id)
    {
        var jobHistory = JobHistoryDetail.Where(a => a.Id == Id).FirstOrDefault();

        CreateJobHistoryDto.Id = jobHistory.Id;
        CreateJobHistoryDto.OrganizationName = jobHistory.OrganizationName;
        CreateJobHistoryDto.OrgDescription = jobHistory.OrgDescription;
        CreateJobHistoryDto.JobTitle = jobHistory.JobTitle;
        CreateJobHistoryDto.JobAmount = jobHistory.JobAmount;
        CreateJobHistoryDto.JobYear = jobHistory.JobYear;
        CreateJobHistoryDto.Status = jobHistory.Status;
        CreateJobHistoryDto.Index = jobHistory.Index;

        addRowButtonText = "Update";

    }

    /// <summary>
    /// Asks for confirmation in a modal, and a cancel leaves everything as it is. After a confirmed
    /// delete the form is reset whether the call worked or not.
    /// </summary>
    private async Task DeleteJobHistory(int id)
    {
        var parameters = new DialogParameters {
            { "ContentText", Resource.Do_you_really_want_to_delete_this_record},
            { "ButtonText", Resource.Delete},
            { "Color", Color.Error },
        };

        var options = new DialogOptions() { CloseButton = true, MaxWidth = MaxWidth.ExtraSmall };

        var dialog = DialogService.Show<DialogModal>(Resource.Delete, parameters, options);

        var result = await dialog.Result;
        if (!result.Canceled)
        {
            SubmitButtonDisabled = true;
            HttpResponseWrapper<object> deleteJobResponse = await CompanyClient.DeleteJobHistory(id);
            if (deleteJobResponse.Success)
            {
                var successResult = deleteJobResponse.Response as SuccessResult<string>;
                // On success the result is the message text itself, shown as is.
                Snackbar.Add(successResult.Result, Severity.Success);
                await GetJobHistoryDetail();
                SubmitButtonDisabled = false;
                addRowButtonText = "Save";
            }
            else
            {
                var exceptionResult = deleteJobResponse.Response as ExceptionResult;

                EditContextServerSideValidator?.Validate(exceptionResult);
                ServerSideValidator.Validate(exceptionResult);
                SubmitButtonDisabled = false;
            }
            
            CreateJobHistoryDto = new CreateOrEditJobHistoryDto();

            StateHasChanged();

        }
    }

    /// <summary>
    /// A null value is ignored, so the previous amount stays. "C" uses the current culture, so
    /// 1234.5 under en-US shows as "$1,234.50".
    /// </summary>
    private void onAmountValueChanged(decimal? value)
    {

        if (value != null)
        {
            CreateJobHistoryDto.JobAmount = value;
            ComaSaperatedAmount = value.Value.ToString("C");
        }
    }

    private string ComaSaperatedAmount { get; set; }

    /// <summary>
    /// Moves the application on. If any entry is saved, it reports step 6 without validating or
    /// sending the form. Otherwise it validates, then on tab 0 saves the entry like
    /// AddJobHistoryDetail, but without the Id, and reports step 6; on tab 1 it only checks that
    /// both uploads exist.
    /// </summary>
    private async Task SubmitForm()
    {
        if(JobHistoryDetail.Any())
        {
            await ReturnCurrentOpen.InvokeAsync(6);
            return;
        }

        await form.Validate();

        if (form.IsValid)
        {
            // A valid form without a letter is not sent.
            if (tabs.ActivePanelIndex == 0 && LetterContent is null)
            {
                Snackbar.Add("Upload CAC certificate", Severity.Warning);
            }
            else if (tabs.ActivePanelIndex == 0 && LetterContent != null)
            {
                SubmitButtonDisabled = true;
                
                var userFormData = new MultipartFormDataContent { 
                    { new StringContent(CreateJobHistoryDto.IsActive.ToString()), "IsActive" } 
                };

                if (LetterContent != null)
                    userFormData.Add(LetterContent, Resource.Avatar, LetterContent.Headers.GetValues("FileName").LastOrDefault() ?? string.Empty);

                userFormData.Add(new StringContent(CreateJobHistoryDto.JobAmount.ToString() ?? string.Empty), "JobAmount");
                userFormData.Add(new StringContent(CreateJobHistoryDto.JobTitle ?? string.Empty), "JobTitle");
                userFormData.Add(new StringContent(CreateJobHistoryDto.JobYear.ToString() ?? string.Empty), "JobYear");
                userFormData.Add(new StringContent(CreateJobHistoryDto.OrganizationName ?? string.Empty), "OrganizationName");
                userFormData.Add(new StringContent(CreateJobHistoryDto.OrgDescription ?? string.Empty), "OrgDescription");
                userFormData.Add(new StringContent(CreateJobHistoryDto.Status ?? string.Empty), "Status");

                HttpResponseWrapper<object> createOrEditJobHistoryResponse = await CompanyClient.AddJobHistoryDetailFormData(userFormData);
                if (createOrEditJobHistoryResponse.Success)
                {

                    var successResult = createOrEditJobHistoryResponse.Response as SuccessResult<CreateCompanyResponse>;
                    Snackbar.Add(successResult.Result.SuccessMessage, Severity.Success);
                    // The list is reloaded before step 6 is reported, so the saved entry is in it.
                    await GetJobHistoryDetail();

                    SubmitButtonDisabled = false;
                    userFormData.Dispose();
                    LetterContent = null;
                    addRowButtonText = "Save";

                    await ReturnCurrentOpen.InvokeAsync(6);
                }
                else
                {

                    var result = createOrEditJobHistoryResponse.Response as ExceptionResult;

                    ServerSideValidator.Validate(result);

                    SubmitButtonDisabled = false;
                    // Returns early so the input stays and step 6 is not reported.
                    return;
                }

                CreateJobHistoryDto = new CreateOrEditJobHistoryDto();
            }
            else if (tabs.ActivePanelIndex == 1 && string.IsNullOrEmpty(certificatePath))
            {
                Snackbar.Add("Please upload a Letter of introduction indicating your company is newly registered by CAC", Severity.Warning);
            }
            else  if (tabs.ActivePanelIndex == 1 && !string.IsNullOrEmpty(certificatePath) && string.IsNullOrEmpty(cacCertificatePath))
            {
                Snackbar.Add("Please upload a cac incorporation certificate", Severity.Warning);
            }
            else  if (tabs.ActivePanelIndex == 1 && !string.IsNullOrEmpty(certificatePath))
            {    
                await ReturnCurrentOpen.InvokeAsync(6);
            }
        }
    }
    
    /// <summary>
    /// Step 4 is the step before this one in the parent's numbering.
    /// </summary>
    private async Task goToPreviousStep()
    {
        await ReturnCurrentOpen.InvokeAsync(4);
    }
}
