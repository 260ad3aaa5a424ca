/*
 * A Blazor step of an application form where a company user keeps a list of team members. On start
 * it loads the skill and designation choices, then the saved team entries. CreateTeamDto is the
 * one edit buffer: clicking a row copies a saved entry into it and switches the button text to
 * "Update". A successful save or delete reloads the list and resets the buffer, the country
 * selector and the skill selection. Moving between steps is done by raising ReturnCurrentOpen with
 * a step number, 3 for back and 5 for forward.
 */
using Taltelor.Application.Shared.Company;
using Taltelor.Application.Shared.Team;
using Taltelor.Application.Shared.TechnicalSkill;
using Taltelor.EnterpriseBlazor.Helpers;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Pages.Components;
using Taltelor.FrontendResources;
using FluentValidation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Pages.Customer.ApplicationForm.Components
{
    [Authorize(Roles = "Company")]
    public partial class Management : ComponentBase
    {
        /// <summary>
        /// Every save path awaits Validate on this form and then reads IsValid, so the check always
        /// reflects the current buffer.
        /// </summary>
        private MudForm form;
        private AddTeamPreRequisiteResponse PreRequisiteResponse { get; set; } = new AddTeamPreRequisiteResponse();
        public CreateOrEditTeamDto CreateTeamDto { get; set; } = new CreateOrEditTeamDto();
        public List<CreateOrEditTeamDto> TeamDetails { get; set; } = new List<CreateOrEditTeamDto>();
        private string addRowButtonText = "Add";
        private CountrySelector Country;
        private MudSelect<string> skills;
        /// <summary>
        /// Holds the multi-select value; Edit rebuilds it from the entry's comma-separated
        /// TechnicalSkills, and it is set to null after a save or delete.
        /// </summary>
        IEnumerable<string> selectedSkills { get; set; } = new HashSet<string>();
        [Parameter] public MudTabs MudTab { get; set; }
        [Parameter] public EventCallback<int> ReturnFormStatus { get; set; }
        [Parameter] public EventCallback<int> ReturnCurrentOpen { get; set; }


        List<TechnicalSkillDto> TechnicalSkillsList;
        List<Application.Shared.Designation.DesignationDto> DesignationsList;
        /// <summary>
        /// Supplies the field rules and, through ValidateValue, the per-property check used while
        /// editing.
        /// </summary>
        private TeamsFluentValidator teamsValidator = new TeamsFluentValidator();

        [Inject] NavigationManager NavigationManager { get; set; }
        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private ICompanyClient CompanyClient { get; set; }
        [Inject] private IBreadcrumbService BreadcrumbService { get; set; }      
        [Inject] IDialogService DialogService { get; set; }
        private ServerSideValidator ServerSideValidator { get; set; }
        private EditContextServerSideValidator EditContextServerSideValidator { get; set; }




        /// <summary>
        /// Prerequisites are awaited before the team list, so the choice lists are filled before
        /// the saved entries are loaded.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await GetPreRequisite();
            await GetTeamsDetail();
        }


        /// <summary>
        /// On success the response is cast to SuccessResult and the skills and designations are
        /// copied into lists. On failure the ExceptionResult goes to both validators so the errors
        /// can be shown.
        /// </summary>
        public async Task GetPreRequisite()
        {
            var response = await CompanyClient.GetPreRequisitesForTeam();

            if (response.Success)
            {
                var success = response.Response as SuccessResult<AddTeamPreRequisiteResponse>;
                PreRequisiteResponse = success.Result;
                TechnicalSkillsList = PreRequisiteResponse.TechnicalSkills.ToList();
                DesignationsList = PreRequisiteResponse.Designations.ToList();
            }
            else
            {
                var error = response.Response as ExceptionResult;
                EditContextServerSideValidator?.Validate(error);
                ServerSideValidator.Validate(error);
            }

        }

        /// <summary>
        /// Replaces TeamDetails with the server's list instead of editing it locally; called after
        /// each add, update or delete so the table matches the stored data.
        /// </summary>
        public async Task GetTeamsDetail()
        {
            var response = await CompanyClient.GetTeamsDetail();

            if (response.Success)
            {
                var success = response.Response as SuccessResult<List<CreateOrEditTeamDto>>;
                TeamDetails = success.Result;
            }
            else
            {
                var error = response.Response as ExceptionResult;
                ServerSideValidator.Validate(error);
            }
        }

        /// <summary>
        /// Set to true while a request is in flight and set back to false in both the success and
        /// failure branches.
        /// </summary>
        bool SubmitButtonDisabled { get; set; } = false;
        /// <summary>
        /// Sends the buffer whether it is new or was filled by Edit with an existing Id. On failure
        /// it returns early, so the typed values stay in the form for correction.
        /// </summary>
        private async Task AddEmployeeDetail()
        {
            await form.Validate();

            if (form.IsValid)
            {
                SubmitButtonDisabled = true;

                var response = await CompanyClient.AddEmployeeDetail(CreateTeamDto);

                if (response.Success)
                {
                    var success = response.Response as SuccessResult<CreateCompanyResponse>;
                    Snackbar.Add(success.Result.SuccessMessage, Severity.Success);
                    await GetTeamsDetail();

                    SubmitButtonDisabled = false;
                    addRowButtonText = "Add";
                }
                else
                {
                    var error = response.Response as ExceptionResult;
                    EditContextServerSideValidator?.Validate(error);
                    ServerSideValidator.Validate(error);
                    SubmitButtonDisabled = false;
                    return;
                }

                // Reached only after a successful save. The selector, buffer and skill set are
                // cleared together so the next entry starts empty.
                await Country.ClearLocation();
                CreateTeamDto = new CreateOrEditTeamDto();
                selectedSkills = null;
                StateHasChanged();
            }


        }     
        /// <summary>
        /// Looks up the entry by Id and copies its fields one by one into the current buffer rather
        /// than pointing the buffer at the table's object. For example, TechnicalSkills "C#, SQL"
        /// becomes the set {"C#", "SQL"}; the pieces are trimmed so they match the option values.
        /// </summary>
        private async Task Edit(int id)
        {
            var team = TeamDetails.Where(a => a.Id == id).FirstOrDefault();

            CreateTeamDto.Id = team.Id;
            CreateTeamDto.FullName = team.FullName;
            CreateTeamDto.Designation = team.Designation;
            CreateTeamDto.TechnicalSkills = team.TechnicalSkills;
            CreateTeamDto.OtherTechnicalSkills = team.OtherTechnicalSkills;
            selectedSkills = team.TechnicalSkills.Split(",").Select(p => p.Trim()).ToHashSet();
            CreateTeamDto.PhoneNo = team.PhoneNo;
            CreateTeamDto.StreetAddress = team.StreetAddress;
            CreateTeamDto.CountryId = team.CountryId;
            CreateTeamDto.CountryDto = team.CountryDto;
            CreateTeamDto.OtherDesignation = team.OtherDesignation;
            CreateTeamDto.Experience = team.Experience;
            addRowButtonText = "Update";
            // Pushes the entry's country into the selector so the displayed location matches the
            // loaded buffer.
            await Country.Changed(CreateTeamDto.CountryDto);

        }


        /// <summary>
        /// Callback from the country selector. A null country is ignored, so the previously chosen
        /// country stays in the buffer.
        /// </summary>
        public async Task onSelectedStateCountry(Application.Shared.Countries.CountryDto country)
        {

            if (country != null)
            {
                CreateTeamDto.CountryDto = country;
                CreateTeamDto.CountryId = country.Id;
            }

            await Task.CompletedTask;
        }

        /// <summary>
        /// Clears both the country object and its Id (0). Because of this, the CountryDto rule
        /// fails until a new country is picked.
        /// </summary>
        public async Task onResetStateCountry()
        {
            CreateTeamDto.CountryDto = null;
            CreateTeamDto.CountryId = 0;
            await Task.CompletedTask;

        }

        private async Task RowClickEvent(TableRowClickEventArgs<CreateOrEditTeamDto> tableRowClickEventArgs)
        {
            await Edit(tableRowClickEventArgs.Item.Id);
        }


        /// <summary>
        /// Asks for confirmation in a dialog and acts only when it is not canceled. Unlike
        /// AddEmployeeDetail there is no early return, so the buffer and selector are reset even
        /// when the delete fails.
        /// </summary>
        private async Task DeleteEmployee(int id)
        {


            var parameters = new DialogParameters
            {
                { nameof(DialogModal.ContentText), Resource.Do_you_really_want_to_delete_this_record },
                { nameof(DialogModal.ButtonText), Resource.Delete },
                { nameof(DialogModal.Color), Color.Error }
            };

            var options = new DialogOptions() { CloseButton = true, MaxWidth = MaxWidth.ExtraSmall };

            var dialog = DialogService.Show<Shared.DialogModal>(Resource.Delete, parameters, options);
            var result = await dialog.Result;


            if (!result.Canceled)
            {
                SubmitButtonDisabled = true;

                var response = await CompanyClient.DeleteEmployee(id);

                if (response.Success)
                {
                    var success = response.Response as SuccessResult<string>;
                    Snackbar.Add(success.Result, Severity.Success);
                    await GetTeamsDetail();

                    SubmitButtonDisabled = false;
                    addRowButtonText = "Add";
                }
                else
                {
                    var error = response.Response as ExceptionResult;
                    EditContextServerSideValidator?.Validate(error);
                    ServerSideValidator.Validate(error);
                    SubmitButtonDisabled = false;
                }


                await Country.ClearLocation();
                CreateTeamDto = new CreateOrEditTeamDto();
                selectedSkills = null;
                StateHasChanged();

            }

        }

        MudTable<CreateOrEditTeamDto> mudTable;
        /// <summary>
        /// -1 means no row is currently remembered as highlighted.
        /// </summary>
        int selectedRowNumber = -1;
        /// <summary>
        /// Called for each row while rendering and returns the CSS class for that row. It returns
        /// "selected" for the row equal to mudTable.SelectedItem and remembers that row's number. A
        /// later call with the same number returns empty and forgets it. For example, with row 2
        /// selected, the first call for row 2 gives "selected" and stores 2, and the next call for
        /// row 2 gives "" and resets the number to -1.
        /// </summary>
        private string SelectedRowClassFunc(CreateOrEditTeamDto element, int rowNumber)
        {
            if (selectedRowNumber == rowNumber)
            {
                selectedRowNumber = -1;
                return string.Empty;
            }
            else if (mudTable.SelectedItem != null && mudTable.SelectedItem.Equals(element))
            {
                selectedRowNumber = rowNumber;

                return "selected";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// If at least one entry already exists, it goes straight to step 5 without saving the
        /// buffer. Otherwise the current buffer must pass validation and be saved before moving on;
        /// on failure it stays on this step.
        /// </summary>
        private async Task SubmitForm()
        {
            if (TeamDetails.Any())
            {
                await ReturnCurrentOpen.InvokeAsync(5);
            }
            else
            {
                await form.Validate();

                if (form.IsValid)
                {
                    SubmitButtonDisabled = true;

                    var response = await CompanyClient.AddEmployeeDetail(CreateTeamDto);

                    if (response.Success)
                    {
                        var success = response.Response as SuccessResult<CreateCompanyResponse>;

                        await GetTeamsDetail();

                        SubmitButtonDisabled = false;
                        addRowButtonText = "Add";
                        await ReturnCurrentOpen.InvokeAsync(5);
                    }
                    else
                    {
                        var error = response.Response as ExceptionResult;
                        EditContextServerSideValidator?.Validate(error);
                        ServerSideValidator.Validate(error);
                        SubmitButtonDisabled = false;
                    }
                }


            }
        }
        /// <summary>
        /// Asks the parent to open step 3.
        /// </summary>
        private async Task goToPreviousStep()
        {
            await ReturnCurrentOpen.InvokeAsync(3);
        }
        /// <summary>
        /// Autocomplete search over designation names with a case-insensitive substring match; for
        /// example "dev" matches "Developer". Empty input returns no suggestions.
        /// </summary>
        private async Task<IEnumerable<string>> SearchDesignation(string value)
        {
            await Task.Delay(5);
            if (string.IsNullOrEmpty(value))
                return new string[0];
            return PreRequisiteResponse.Designations.Select(a=>a.Name).Where(x => x.Contains(value, StringComparison.InvariantCultureIgnoreCase));
        }

        public class TeamsFluentValidator : AbstractValidator<CreateOrEditTeamDto>
        {
            public TeamsFluentValidator()
            {
                RuleFor(x => x.FullName).NotNull().NotEmpty().WithMessage("Full name must not be empty");
                RuleFor(x => x.PhoneNo).NotNull().NotEmpty().WithMessage("Phone no must not be empty");

                // value is captured by both Must checks below: TryParse writes it and the next
                // check reads it, so their order matters. For example, "5" passes, while "0"
                // parses but fails with "Experience can't be zero".
                int value = 0;
                RuleFor(x => x.Experience).NotNull().NotEmpty().WithMessage("Experience must not be empty").Must(x=> int.TryParse(x, out value)).WithMessage("Experience must be a number").Must(x=> value > 0).WithMessage("Experience can't be zero");
                RuleFor(x => x.TechnicalSkills).NotNull().NotEmpty().WithMessage("Area of specialization must not be empty");
                RuleFor(x => x.Designation).NotNull().NotEmpty().WithMessage("Designation must not be empty");
                RuleFor(x => x.StreetAddress).NotNull().NotEmpty().WithMessage("Street address must not be empty");
                RuleFor(x => x.CountryDto).NotNull().NotEmpty().WithMessage("Country must not be empty");
            }

            /// <summary>
            /// Validates only the named property of the model and returns that property's messages,
            /// or an empty array when it is valid. The model must be a CreateOrEditTeamDto, because
            /// it is cast before validation.
            /// </summary>
            public Func<object, string, Task<IEnumerable<string>>> ValidateValue => async (model, propertyName) =>
            {
                var result = await ValidateAsync(ValidationContext<CreateOrEditTeamDto>.CreateWithOptions((CreateOrEditTeamDto)model, x => x.IncludeProperties(propertyName)));
                if (result.IsValid)
                    return Array.Empty<string>();
                return result.Errors.Select(e => e.ErrorMessage);
            };

        }


    }
}
