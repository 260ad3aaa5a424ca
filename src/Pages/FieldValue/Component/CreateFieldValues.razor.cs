/*
 * An admin-only dialog creates or edits a field value. On initialization it sets the breadcrumb
 * trail and loads the option list. When fieldValueId is nonzero it also fetches that record into
 * the form's DTO. SubmitForm sends the DTO through CreateOrEdit. On success it shows the returned
 * message and closes the dialog. On failure the exception result goes to the validators and the
 * form stays open.
 */
using Taltelor.Application.Shared.FieldValue;
using Taltelor.EnterpriseBlazor.Helpers;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using Taltelor.FrontendResources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Pages.FieldValue.Component;

[Authorize(Roles = "Admin")]
public partial class CreateFieldValues : ComponentBase
{
    private CreateOrEditFieldValueDto CreateOrEditFieldValueDtoBase { get; set; } = new();
    private CreateOrEditFieldValueDto CreateOrEditFieldValueDto { get; set; } = new();
    [CascadingParameter]
    MudDialogInstance MudDialog { get; set; }
    [Inject]
    ISnackbar Snackbar { get; set; }
    [Inject]
    IFieldValueClient FieldValueClient { get; set; }
    [Inject]
    IBreadcrumbService BreadcrumbService { get; set; }
    [Parameter]
    public int fieldValueId { get; set; } = 0;
    [Parameter]
    public int fieldSetId { get; set; } = 0;
    
    /// <summary>
    /// Stays empty if GetServices fails, and becomes null if the success response is not the
    /// expected result type.
    /// </summary>
    private List<FieldValueDto> FieldSetOptions = new();

    protected override async Task OnInitializedAsync()
    {
        BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>()
        {
            new BreadcrumbItem(Resource.Home, "/"),
            new BreadcrumbItem("Values","/admin/master/data_values"),
            new BreadcrumbItem("Detail","#", true)
        });
        // A failure here is only reported; it does not stop the edit record from loading below.
        var servicesResponseWrapper = await FieldValueClient.GetServices();
        if (servicesResponseWrapper.Success)
        {
            var servicesResult = servicesResponseWrapper.Response as SuccessResult<List<FieldValueDto>>;
            this.FieldSetOptions = servicesResult?.Result;
        }
        else
        {
            var exceptionResult = servicesResponseWrapper.Response as ExceptionResult;
            ServerSideValidator.Validate(exceptionResult);
        }
        
        if (fieldValueId != 0 )
        {
            var httpResponseWrapper = await FieldValueClient.GetForEdit(fieldValueId );
            if (httpResponseWrapper.Success)
            {
                var successResult = httpResponseWrapper.Response as SuccessResult<CreateOrEditFieldValueDto>;
                // Replaces the blank DTO; the as-cast yields null when the response is of another
                // type.
                CreateOrEditFieldValueDto = successResult?.Result;
            }
            else
            {
                var exceptionResult = httpResponseWrapper.Response as ExceptionResult;
                ServerSideValidator.Validate(exceptionResult);
            }
        }
    }
    
    private async Task SubmitForm()
    {
        // Set before the awaited call so a second click cannot send a duplicate request; reset
        // only on failure, because success closes the dialog.
        SubmitButtonDisabled = true;
        if (fieldValueId == 0)
        {
            CreateOrEditFieldValueDto.FieldSetId = fieldSetId;
        }
        
        var httpResponseWrapper = await FieldValueClient.CreateOrEdit(CreateOrEditFieldValueDto);
        if (httpResponseWrapper.Success)
        {
            var successResult = httpResponseWrapper.Response as SuccessResult<string>;
            Snackbar.Add(successResult!.Result, Severity.Success);
            // Returns fieldValueId, so a create closes with 0 rather than the new record's id.
            MudDialog.Close(DialogResult.Ok(fieldValueId));
        }
        else
        {
            var exceptionResult = httpResponseWrapper.Response as ExceptionResult;
            // Skipped when this validator is null; the exception is then also passed to the
            // general validator.
            EditContextServerSideValidator?.Validate(exceptionResult);
            ServerSideValidator.Validate(exceptionResult);
            SubmitButtonDisabled = false;
        }
    }
    private ServerSideValidator ServerSideValidator { get; set; }
    private EditContextServerSideValidator EditContextServerSideValidator { get; set; }
    private bool SubmitButtonDisabled { get; set; }
}
