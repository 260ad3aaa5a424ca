/*
 * Drives the shareholding step of a tabbed company application form and is open only to the
 * Company role. On initialisation it loads the saved shareholders from CompanyClient. The user
 * adds or updates one shareholder at a time through the single bound ShareHolderDto, clicks a row
 * to load it for editing, or deletes a row after a confirmation dialog. After each save or delete
 * it reloads the list and resets the form and the country selector. SubmitButtonDisabled and
 * SubmitForm both track whether the shares total exactly 100%, and ReturnCurrentOpen tells the
 * parent which step to open next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Taltelor.Application.Shared.Company;
using Taltelor.Application.Shared.ShareHolder;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Pages.Components;
using Taltelor.EnterpriseBlazor.Services;
using FluentValidation;
using FluentValidation.Results;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Microsoft.AspNetCore.Components.Forms;
using Taltelor.EnterpriseBlazor.Shared;
using Taltelor.FrontendResources;
using Taltelor.EnterpriseBlazor.Helpers;
using Taltelor.Application.Shared.Countries;

namespace Taltelor.EnterpriseBlazor.Pages.Customer.ApplicationForm.Components
{
	[Authorize(Roles = "Company")]
	public partial class ShareHolding
	{
		/// <summary>
		/// This is the one model behind the form for both adding and editing. Edit copies a row
		/// into it, and after every save or delete it is replaced with a fresh instance.
		/// </summary>
		public CreateOrEditShareHolderDto ShareHolderDto { get; set; } = new();
		/// <summary>
		/// This holds the list as last returned by the server, and every percentage total except
		/// the pending entry's is summed from it.
		/// </summary>
		public List<CreateOrEditShareHolderDto> ShareHolderDetails { get; set; } = new();
		[Parameter]
		public MudTabs MudTab { get; set; }
		[Parameter]
		public EventCallback<int> ReturnFormStatus { get; set; }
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
        /// This receives the ExceptionResult of any failed client call so the server's errors can
        /// be shown.
        /// </summary>
        private ServerSideValidator ServerSideValidator { get; set; }
        private EditContextServerSideValidator EditContextServerSideValidator { get; set; }
        private MudForm form;
        /// <summary>
        /// A value of -1 means no row number is stored for highlighting; see SelectedRowClassFunc.
        /// </summary>
        private int selectedRowNumber = -1;
        /// <summary>
        /// The text switches to "Update" once Edit loads a row and back to "Add" after a successful
        /// save or delete.
        /// </summary>
        private string addRowButtonText = "Add";
        private bool SubmitButtonDisabled { get; set; }
        private bool ShowProgressBar { get; set; }
        private CountrySelector Country;
        private MudTable<CreateOrEditShareHolderDto> mudTable;

        private ShareHolderFluentValidator shareHolderValidator = new();
        protected override async Task OnInitializedAsync()
		{
			await GetShareholdersDetail();
		}

		/// <summary>
		/// Replaces the whole list and disables submit while the total is below 100. For example,
		/// 60 + 30 = 90 disables it, while a total of 100 or more leaves it enabled.
		/// </summary>
		public async Task GetShareholdersDetail()
		{
			var result = await CompanyClient.GetShareholdersDetail();
			if (result.Success)
			{
				var resp = result.Response as SuccessResult<List<CreateOrEditShareHolderDto>>;
				ShareHolderDetails = resp.Result;
				var totalPercentage = ShareHolderDetails.Sum(sh => sh.SharePercentage);
				SubmitButtonDisabled = (totalPercentage < 100); 
                // IsNigeria is recomputed from each row's country so the validator's When
                // conditions match the loaded data.
                ShareHolderDetails.ForEach(item => item.IsNigeria = item.CountryDto.ThreeLetterIsoCode == "NGA");
            }
			else
			{
				var errResp = result.Response as ExceptionResult;
				EditContextServerSideValidator?.Validate(errResp);
				ServerSideValidator.Validate(errResp);
			}

		}
        /// <summary>
        /// The form must validate first. The total then counts every saved row except the one with
        /// the same Id, so an edited row's old share is not counted twice. For example, with A=40
        /// and B=60, editing B to 50 gives 40 + 50 = 90, which is saved with submit disabled.
        /// </summary>
        private async Task AddShareHolderDetail()
        {
            await form.Validate();
            if (form.IsValid)
            {
				ShowProgressBar = true;
                var newShareHolderPercentage = ShareHolderDto.SharePercentage;
                var totalPercentage = ShareHolderDetails
					.Where(sh => sh.Id != ShareHolderDto.Id)
					.Sum(sh => sh.SharePercentage);

                totalPercentage += newShareHolderPercentage;

                // Going over 100 stops the method before any server call, and the form keeps its
                // contents.
                if (totalPercentage > 100)
                {
                    Snackbar.Add("The total percentage of shares held cannot exceed 100%.", MudBlazor.Severity.Error);
                    SubmitButtonDisabled = true;
					ShowProgressBar = false;
					return;
                }
                // The button state is set from the attempted total before saving; after a
                // successful save, GetShareholdersDetail recomputes it from the server's list.
                if (totalPercentage < 100)
                {
                    SubmitButtonDisabled = true;
                }
                else
                {
                    SubmitButtonDisabled = false;
                }
                var result = await CompanyClient.AddShareHolderDetail(ShareHolderDto);
				if (result.Success)
				{
					var resp = result.Response as SuccessResult<CreateCompanyResponse>;
					Snackbar.Add(resp.Result.SuccessMessage, MudBlazor.Severity.Success);
					await GetShareholdersDetail();
					ShowProgressBar = false;
					addRowButtonText = "Add";
				}
				else
				{
					var errResp = result.Response as ExceptionResult;
					EditContextServerSideValidator?.Validate(errResp);
					ServerSideValidator.Validate(errResp);
					ShowProgressBar = false;
				}
				// This runs after both outcomes, so the form and the country selector are emptied
				// even when the server rejects the entry.
				await Country.ClearLocation();
				ShareHolderDto = new CreateOrEditShareHolderDto();
				StateHasChanged();
			}
        }

		/// <summary>
		/// Copies the row's fields into the existing bound instance rather than replacing it. The
		/// Id is kept, and AddShareHolderDetail uses it to leave the old row out of the total.
		/// </summary>
		private async Task Edit(int Id)
        {
            var shareHolder = ShareHolderDetails.Where(a => a.Id == Id).FirstOrDefault();
            if (shareHolder == null)
                return;
            ShareHolderDto.Id = shareHolder.Id;
            ShareHolderDto.FullName = shareHolder.FullName;
            ShareHolderDto.SharePercentage = shareHolder.SharePercentage;
            ShareHolderDto.StreetAddress = shareHolder.StreetAddress;
            ShareHolderDto.Index = shareHolder.Index;
            ShareHolderDto.CountryId = shareHolder.CountryId;
            ShareHolderDto.CountryDto = shareHolder.CountryDto;
            ShareHolderDto.ResidenceNumber = shareHolder.ResidenceNumber;
            ShareHolderDto.PassportNumber = shareHolder.PassportNumber;
            ShareHolderDto.PhoneNumber = shareHolder.PhoneNumber;
            ShareHolderDto.NIN = shareHolder.NIN;
            // Pushes the row's country into the selector component so it shows the loaded value.
            await Country.Changed(ShareHolderDto.CountryDto);
            addRowButtonText = "Update";
        }
      
        /// <summary>
        /// Nothing happens unless the confirmation dialog closes without being cancelled. Submit
        /// stays disabled while the delete call runs.
        /// </summary>
        private async Task DeleteShareHolder(int id)
		{
			var parameters = new DialogParameters();
			parameters.Add("ContentText", Resource.Do_you_really_want_to_delete_this_record);
			parameters.Add("ButtonText", Resource.Delete);
			parameters.Add("Color", Color.Error);
			var options = new DialogOptions()
			{
				CloseButton = true,
                MaxWidth = MaxWidth.ExtraSmall
            };
			var dialog = DialogService.Show<DialogModal>(Resource.Delete, parameters, options);
            var result = await dialog.Result;
            if (result.Canceled == false)
            {
                SubmitButtonDisabled = true;
                var delete = await CompanyClient.DeleteShareHolder(id);
				if (delete.Success)
				{
					var resp = delete.Response as SuccessResult<string>;
					Snackbar.Add(resp.Result, MudBlazor.Severity.Success);
					SubmitButtonDisabled = false;
					await GetShareholdersDetail();
					addRowButtonText = "Add";
				}
				else
				{
					var errResp = delete.Response as ExceptionResult;
					EditContextServerSideValidator?.Validate(errResp);
					ServerSideValidator.Validate(errResp);
					SubmitButtonDisabled = false;
				}
				// As after a save, the form is reset whatever the delete outcome was.
				await Country.ClearLocation();
				ShareHolderDto = new CreateOrEditShareHolderDto();
				StateHasChanged();
			}
		}
        /// <summary>
        /// This is the country selector's callback. It stores the chosen country and sets
        /// IsNigeria, which decides whether the validator requires passport and residence numbers.
        /// </summary>
        public async Task onSelectedStateCountry(CountryDto country)
        {
            ShareHolderDto.CountryDto = country;
            ShareHolderDto.CountryId = country.Id;
            if (country.ThreeLetterIsoCode == "NGA")
                ShareHolderDto.IsNigeria = true;
            else
                ShareHolderDto.IsNigeria = false;
            await Task.Delay(1000);
        }

        /// <summary>
        /// Clears the country and sets CountryId back to 0 when the selector is reset.
        /// </summary>
        public async Task onResetStateCountry()
        {
            ShareHolderDto.CountryDto = null;
            ShareHolderDto.CountryId = 0;
            await Task.CompletedTask;
        }
		private async Task RowClickEvent(TableRowClickEventArgs<CreateOrEditShareHolderDto> tableRowClickEventArgs)
		{
			await Edit(tableRowClickEventArgs.Item.Id);
		}
		/// <summary>
		/// Returns the CSS class for each rendered row. A row equal to mudTable.SelectedItem has
		/// its number recorded and gets "selected". A later call for that same number returns empty
		/// and resets the stored number to -1, so the highlight is cleared on that pass.
		/// </summary>
		private string SelectedRowClassFunc(CreateOrEditShareHolderDto element, int rowNumber)
		{
			if (selectedRowNumber == rowNumber)
			{
				selectedRowNumber = -1;
                return string.Empty; // Clear selection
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
		/// There are two paths. With saved rows, only their total is checked and any unsaved form
		/// input is ignored; exactly 100 (e.g. 70 + 30) moves on to step 4. With no saved rows, the
		/// pending form entry alone must reach 100, because the empty list sums to 0. It is then
		/// saved, the list is reloaded, and the form moves on.
		/// </summary>
		private async Task SubmitForm()
		{
			if (ShareHolderDetails.Any())
			{
                var totalPercentage = ShareHolderDetails.Sum(sh => sh.SharePercentage);
                if (totalPercentage > 100)
                {
                    Snackbar.Add("The total percentage of shares held cannot exceed 100%.", MudBlazor.Severity.Error);
                    return;
                }

                if (totalPercentage < 100)
                {
                    Snackbar.Add("The total percentage of shares held must be at least 100%.", MudBlazor.Severity.Error);
					SubmitButtonDisabled = true;
					return;
				}
                await ReturnCurrentOpen.InvokeAsync(4);
            }
			else
			{
				await form.Validate();
				if (form.IsValid)
				{
					SubmitButtonDisabled = true;
                    var totalPercentage = ShareHolderDetails.Sum(sh => sh.SharePercentage) + ShareHolderDto.SharePercentage;
                    if (totalPercentage > 100)
                    {
                        Snackbar.Add("The total percentage of shares held cannot exceed 100%.", MudBlazor.Severity.Error);
						SubmitButtonDisabled = false;
						return;
					}

                    if (totalPercentage < 100)
                    {
                        Snackbar.Add("The total percentage of shares held must be at least 100%.", MudBlazor.Severity.Error);
						SubmitButtonDisabled = false;
						return;

					}
                    var result = await CompanyClient.AddShareHolderDetail(ShareHolderDto);
                    if (result.Success)
                    {
                        var resp = result.Response as SuccessResult<CreateCompanyResponse>;
                        Snackbar.Add(resp.Result.SuccessMessage, MudBlazor.Severity.Success);
                        await GetShareholdersDetail();
                        SubmitButtonDisabled = false;
                        addRowButtonText = "Add";
                        await ReturnCurrentOpen.InvokeAsync(4);
                    }
                    else
                    {
                        var errResp = result.Response as ExceptionResult;
                        EditContextServerSideValidator?.Validate(errResp);
                        ServerSideValidator.Validate(errResp);
                        SubmitButtonDisabled = false;
                    }
				}

			}
		}
		/// <summary>
		/// Asks the parent to open step 2.
		/// </summary>
		private async Task goToPreviousStep()
		{
			await ReturnCurrentOpen.InvokeAsync(2);
		}
	}
}
