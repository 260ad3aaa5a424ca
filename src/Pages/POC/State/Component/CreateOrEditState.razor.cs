/*
 * Dialog component that creates or edits a state record tied to a country. On initialization it
 * sets the breadcrumb trail and defaults IsActive to true. When stateId is nonzero, it loads the
 * existing DTO through StateClient.GetForEdit and pushes that DTO's country into the
 * CountrySelector. SubmitForm sends the DTO to StateClient.CreateOrEdit. On success it closes the
 * MudDialog with stateId; on failure it sends the errors to both validators and re-enables the
 * button. The country callbacks keep StateCountry, CountryId and the selector's SelectedCountry in
 * step.
 */
using Taltelor.Application.Shared.Countries;
using Taltelor.Application.Shared.State;
using Taltelor.EnterpriseBlazor.Helpers;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Pages.Components;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using Taltelor.FrontendResources;
using FluentValidation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Pages.POC.State.Component
{
    [Authorize(Roles = "Admin,Approver")]

    public partial class CreateOrEditState
    {
        /// <summary>
        /// Starts as an empty DTO so a create (stateId 0) has an object to bind; an edit replaces
        /// it entirely.
        /// </summary>
        private CreateOrEditStateDto CreateOrEditStateDto { get; set; } = new CreateOrEditStateDto();
        [Parameter]
        public int stateId { get; set; }
        [CascadingParameter]
        private MudDialogInstance MudDialog { get; set; }
        [Inject]
        private ISnackbar Snackbar { get; set; }
        [Inject] private IStateClient StateClient { get; set; }
        [Inject]
        private IBreadcrumbService BreadcrumbService { get; set; }
        private ServerSideValidator ServerSideValidator { get; set; }
        CountrySelector stateCountry;
        private EditContextServerSideValidator EditContextServerSideValidator { get; set; }
        private bool SubmitButtonDisabled { get; set; }
        protected override async Task OnInitializedAsync()
        {
            BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>()
            {
                new BreadcrumbItem(Resource.Home, "/", false),
                new BreadcrumbItem("States", "/admin/states", false),
                new BreadcrumbItem("Detail", "#", true),
            });
            // Set before any load so a new state defaults to active; an edit replaces the whole
            // DTO, so the loaded IsActive takes effect instead.
            CreateOrEditStateDto.IsActive = true;
            if (stateId != 0)
            {
                var result = await StateClient.GetForEdit(stateId);
                if (result.Success)
                {
                    var response = result.Response as SuccessResult<CreateOrEditStateDto>;
                    CreateOrEditStateDto = response?.Result;
                    // Requests a re-render with the loaded DTO before the country selector is
                    // synced to the loaded StateCountry.
                    StateHasChanged();
                    await stateCountry.Changed(CreateOrEditStateDto.StateCountry);
                }
                else
                {
                    var response = result.Response as ExceptionResult;
                    ServerSideValidator.Validate(response);
                }


            }
        }

        private async Task SubmitForm()
        {
            // Blocks repeat submits while the request runs; it is re-enabled only on failure,
            // because success closes the dialog.
            SubmitButtonDisabled = true;
            var result = await StateClient.CreateOrEdit(CreateOrEditStateDto);
            if (result.Success)
            {
                var response = result.Response as SuccessResult<string>;
                Snackbar.Add(response.Result, Severity.Success);
                // For a create, stateId is 0, so the dialog result carries 0 rather than a new id.
                MudDialog.Close(DialogResult.Ok(stateId));
            }
            else
            {
                var response = result.Response as ExceptionResult;
                // The same failure goes to both the edit-context validator and the page-level
                // validator.
                EditContextServerSideValidator.Validate(response);
                ServerSideValidator.Validate(response);
                SubmitButtonDisabled = false;
            }

        }
        public async Task onSelectedStateCountry(CountryDto country)
        {
            // StateCountry, CountryId and the selector are all updated together so the DTO and the
            // picker agree.
            CreateOrEditStateDto.StateCountry = country;
            CreateOrEditStateDto.CountryId = country.Id;
            stateCountry.SelectedCountry = country;
            await Task.Delay(1000);
        }
        public async Task onResetStateCountry()
        {
            // Clearing both fields gives the no-country state, with a null StateCountry and a
            // CountryId of 0.
            CreateOrEditStateDto.StateCountry = null;
            CreateOrEditStateDto.CountryId = 0;
            await Task.CompletedTask;
        }

    }
}
