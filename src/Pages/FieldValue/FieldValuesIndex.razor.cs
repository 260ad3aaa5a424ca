/*
 * An admin page that lists the field values of the field set whose id comes from the route. On
 * first load and whenever parameters are set, it resets the breadcrumbs and calls GetAll, which
 * fetches through FieldValueClient with Query, stores the list in GetAllResponse and clears the
 * loading flag. Failed calls are passed to ServerSideValidator. Add and Edit open the
 * CreateFieldValues dialog and reload the list unless it was canceled. Delete asks for
 * confirmation first, then deletes, shows the server's message and reloads.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Taltelor.Application.Shared.Common;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Pages.FieldValue.Component;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Pages.FieldValue
{
    [Authorize(Roles = "Admin")]
    [Route("/admin/fieldvalues/{Id:int}")]
    public partial class FieldValuesIndex
    {
        /// <summary>
        /// Bound from the int route segment; GetAll copies it into Query.FieldSetId before every
        /// fetch, so the list always follows the current route.
        /// </summary>
        [Parameter]
        public int Id { get; set; }
        [Inject] private ISnackbar Snackbar { get; set; } = null!;
        [Inject] private IDialogService DialogService { get; set; } = null!;
        [Inject] private IBreadcrumbService BreadcrumbService { get; set; } = null!;
        [Inject] private IFieldValueClient FieldValueClient { get; set; } = null!;
        [Inject] private NavigationManager NavigationManager { get; set; } = null!;
        [Inject] private IJSRuntime Js { get; set; } = null!;
        /// <summary>
        /// When null or whitespace, FilterFunc lets every row through.
        /// </summary>
        private string SearchString { get; set; }
        private MudTable<Application.Shared.FieldValue.FieldValueDto> Table { get; set; }
        /// <summary>
        /// Receives the ExceptionResult of any failed GetAll or Delete call.
        /// </summary>
        private ServerSideValidator ServerSideValidator { get; set; }
        private List<Application.Shared.FieldValue.FieldValueDto> GetAllResponse { get; set; } = null;
        public bool loading { get; set; } = false;
        /// <summary>
        /// Reused across fetches; only FieldSetId is changed by this class.
        /// </summary>
        private GetAllRecordInput Query { get; set; } = new GetAllRecordInput();
        /// <summary>
        /// Blazor runs this before OnParametersSetAsync on first render, so both methods fetch the
        /// list once each when the page opens.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>()
            {
                new BreadcrumbItem(FrontendResources.Resource.Home, "/", false),
                new BreadcrumbItem("Master", "#", true)
            });
            await GetAll();
        }
        /// <summary>
        /// Runs again when the route Id changes, reloading the list for the new field set.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>()
            {
                new BreadcrumbItem(FrontendResources.Resource.Home, "/", false),
                new BreadcrumbItem("Master", "#", true)
            });
            Query.FieldSetId = Id;
            await GetAll();
        }

        /// <summary>
        /// loading is cleared on both branches, so the flag does not stay set after an error
        /// response.
        /// </summary>
        private async Task GetAll()
        {
            loading = true;

            Query.FieldSetId = Id;
            HttpResponseWrapper<object> responseWrapper = await FieldValueClient.GetAll(Query);

            if (responseWrapper.Success)
            {
                // A successful response carries a SuccessResult wrapping the list, which replaces
                // the whole previous list.
                SuccessResult<List<Application.Shared.FieldValue.FieldValueDto>> successResult = responseWrapper.Response as SuccessResult<List<Application.Shared.FieldValue.FieldValueDto>>;
                GetAllResponse = successResult.Result;
                loading = false;
            }
            else
            {
                ExceptionResult exceptionResult = responseWrapper.Response as ExceptionResult;
                ServerSideValidator.Validate(exceptionResult);
                loading = false;

            }
        }

        private bool FilterFunc(Application.Shared.FieldValue.FieldValueDto item) => FilterFuncDetail(item, SearchString);

        /// <summary>
        /// Returns true at the first case-insensitive substring match on Name, then Description.
        /// For example, the search "abc" matches a Name of "My ABC Field" without checking
        /// Description.
        /// </summary>
        private bool FilterFuncDetail(Application.Shared.FieldValue.FieldValueDto item, string searchString)
        {
            if (string.IsNullOrWhiteSpace(searchString))
                return true;
            if (item.Name.Contains(searchString, StringComparison.OrdinalIgnoreCase))
                return true;
            if (item.Description.Contains(searchString, StringComparison.OrdinalIgnoreCase))
                return true;
            return false;
        }
        private async Task Add()
        {
            // The current field set id is passed so the dialog adds the new value under this set.
            // Edit passes the value's own id instead.
            var parameters = new DialogParameters { ["fieldSetId"] = Id };
            var options = new DialogOptions()
            {
                CloseOnEscapeKey = true,
                CloseButton = true,
                MaxWidth = MaxWidth.Large,
                Position = DialogPosition.TopCenter,
            };
            var dialog = DialogService.Show<CreateFieldValues>("Add New", parameters, options);
            var result = await dialog.Result;
            // The list is reloaded only when the dialog closes without being canceled.
            if (!result.Canceled)
            {
                await GetAll();
            }
        }
        private async Task Edit(int id)
        {
            var parameters = new DialogParameters { ["fieldValueId"] = id };
            var options = new DialogOptions()
            {
                CloseOnEscapeKey = true,
                CloseButton = true,
                MaxWidth = MaxWidth.Large,
                Position = DialogPosition.TopCenter,
            };
            var dialog = DialogService.Show<CreateFieldValues>("Edit Field Value", parameters, options);
            var result = await dialog.Result;
            if (!result.Canceled)
            {
                await GetAll();
            }
        }
        /// <summary>
        /// The value is deleted only after the user confirms; canceling the confirmation changes
        /// nothing.
        /// </summary>
        private async Task Delete(int id)
        {
            var parameters = new DialogParameters
            {
                { "ContentText", FrontendResources.Resource.Do_you_really_want_to_delete_this_record},
                { "ButtonText", FrontendResources.Resource.Delete},
                { "Color", Color.Error }
            };
            var options = new DialogOptions() { CloseButton = true, MaxWidth = MaxWidth.ExtraSmall };
            // DialogModal gets its text, button label and error color from the parameters above.
            var dialog = DialogService.Show<DialogModal>(FrontendResources.Resource.Delete, parameters, options);
            var result = await dialog.Result;
            if (!result.Canceled)
            {
                var responseWrapper = await FieldValueClient.Delete(id);
                if (responseWrapper.Success)
                {
                    // The success payload is a message string from the server, shown as a success
                    // snackbar before the list reloads.
                    SuccessResult<string> responsedata = responseWrapper.Response as SuccessResult<string>;
                    Snackbar.Add(responsedata.Result, Severity.Success);
                    await GetAll();
                }
                else
                {
                    ExceptionResult exceptionResult = responseWrapper.Response as ExceptionResult;
                    ServerSideValidator.Validate(exceptionResult);
                }
            }
        }
    }
}
