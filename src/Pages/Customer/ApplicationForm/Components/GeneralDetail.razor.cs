/*
 * Renders and runs the general company-details step of an application form, with the MudBlazor
 * layout built in hand-written render-tree code. On initialization it loads, in order, the lookup
 * data (account email, service types with their categories, states and revenue bands), the country
 * list, and any saved general detail. Comma-separated service and category strings are split into
 * selection sets. Edits reach CreateCompanyDto through value-changed callbacks, and the nested
 * FluentValidation validator checks each field through MudForm's Validation hook. Submitting
 * validates the whole form, posts the DTO, and on success resets the model and raises
 * ReturnCurrentOpen with 2.
 */
using Taltelor.Application.Shared.Common;
using Taltelor.Application.Shared.Company;
using Taltelor.Application.Shared.Countries;
using Taltelor.Application.Shared.State;
using Taltelor.EnterpriseBlazor.Helpers;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Pages.Components;
using Taltelor.EnterpriseBlazor.Shared;
using FluentValidation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
namespace Taltelor.EnterpriseBlazor.Pages.Customer.ApplicationForm.Components
{
    [Authorize(Roles = "Company")]
    public class GeneralDetail : ComponentBase
    {   
        [Parameter]
        public MudTabs MudTab { get; set; }         
        [Parameter]
        public EventCallback<int> ReturnFormStatus { get; set; }

        /// <summary>
        /// Raised with the value 2 after a successful save; no other value is sent from this
        /// component.
        /// </summary>
        [Parameter]
        public EventCallback<int> ReturnCurrentOpen { get; set; }         
        

        [Inject]
        NavigationManager NavigationManager { get; set; }

        [Inject]
        ISnackbar Snackbar { get; set; }

        [Inject]
        ICompanyClient CompanyClient { get; set; }

        /// <summary>
        /// Supplies only the country list; every company-specific call goes through CompanyClient.
        /// </summary>
        [Inject]
        ICommonClient commonClient { get; set; }
        
        [Inject]
        Taltelor.EnterpriseBlazor.Services.IBreadcrumbService BreadcrumbService { get; set; }
        
        
        /// <summary>
        /// Form model behind every field. GetGeneralDetail replaces it on load and SubmitForm
        /// replaces it after a successful save, so the render code reads it through this property
        /// on each render instead of holding an old instance.
        /// </summary>
        public CreateCompanyDto CreateCompanyDto { get; set; } = new CreateCompanyDto();
        /// <summary>
        /// Lookup lists for the selects. It starts as an empty instance so the render has an object
        /// before loading finishes. GetPreRequisite replaces it, and OnCountrySelected later
        /// overwrites its States list.
        /// </summary>
        CreatePreRequisiteResponse PreRequisiteResponse { get; set; } = new CreatePreRequisiteResponse();
        /// <summary>
        /// Used only in the annual revenue label.
        /// </summary>
        string currency = "NGN";
        /// <summary>
        /// Service names shown as selected in the Services select. They are kept in step with
        /// CreateCompanyDto.BusinessType, which holds the same names as one comma-separated string.
        /// </summary>
        ICollection<string> Services { get; set; } = new HashSet<string>();
        /// <summary>
        /// Options for the Categories select. They are rebuilt from allCategories whenever the
        /// service selection changes, and the list is empty until the first change.
        /// </summary>
        public List<DropDownDTO> serviceCategeries { get; set; } = new List<DropDownDTO>();
        /// <summary>
        /// Maps each service type's Text to the categories whose ParentId equals that type's Id.
        /// GetPreRequisite builds it once, and onSelectedTypeChanged indexes it by the selected
        /// names.
        /// </summary>
        Dictionary<string, ICollection<DropDownDTO>> allCategories = new Dictionary<string, ICollection<DropDownDTO>>();
        /// <summary>
        /// Category names shown as selected in the Categories select, mirroring
        /// CreateCompanyDto.ServiceCatgory.
        /// </summary>
        ICollection<string> Categories { get; set; } = new HashSet<string>();

        List<StateDto> StateList;

        /// <summary>
        /// Set through the component reference captured in BuildRenderTree. Each failed server call
        /// passes its ExceptionResult here so the server's messages appear on the form.
        /// </summary>
        ServerSideValidator ServerSideValidator { get; set; }
        Taltelor.EnterpriseBlazor.Helpers.EditContextServerSideValidator EditContextServerSideValidator { get; set; }

        private Taltelor.EnterpriseBlazor.Pages.Components.CountrySelector Country;
        MudSelect<string> _state;
        /// <summary>
        /// Captured at render, so it exists only after the first render. SubmitForm relies on it to
        /// validate every field.
        /// </summary>
        MudForm form;

        /// <summary>
        /// True while a submit is in flight. It disables the Save button and shows the progress bar
        /// in RenderFields.
        /// </summary>
        bool SubmitButtonDisabled { get; set; }
        /// <summary>
        /// True only while GetGeneralDetail awaits the server.
        /// </summary>
        public bool _loading { get; set; }
        /// <summary>
        /// One shared validator instance. Its ValidateValue delegate is handed to MudForm as the
        /// per-field validation function.
        /// </summary>
        GeneralDetailFluentValidator generalDetailValidator = new GeneralDetailFluentValidator();
        List<CountryDto> countries { get; set; } = new List<CountryDto>();

        /// <summary>
        /// Order matters. The lookup data comes first so allCategories and the select options
        /// exist. GetGeneralDetail runs last, and because it replaces CreateCompanyDto, a saved
        /// record's Email wins over the account email that GetPreRequisite copied in.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await GetPreRequisite();
            await GetCountries();
            await GetGeneralDetail();
        }

        public async Task GetCountries()
        {
            // On failure, countries keeps its current list, which is empty on first load, so the
            // country search then offers nothing.
            HttpResponseWrapper<object> apiResponse = await commonClient.GetCountriesSelectList();
            if (apiResponse.Success)
            {
                // A successful response is treated as carrying exactly this result type.
                SuccessResult<List<CountryDto>> response = apiResponse.Response as SuccessResult<List<CountryDto>>;
                countries = response.Result;
            }
        }

        public async Task GetPreRequisite()
        {
            HttpResponseWrapper<object> apiResponse = await CompanyClient.GetPreRequisites();

            if (apiResponse.Success)
            {
                SuccessResult<CreatePreRequisiteResponse> response = apiResponse.Response as SuccessResult<CreatePreRequisiteResponse>;
                PreRequisiteResponse = response.Result;
                // Fills the disabled Email field with the account email before any saved detail is
                // loaded.
                CreateCompanyDto.Email = PreRequisiteResponse.Email;

                // Groups categories under their parent service. For example, types {Id 1
                // "Logistics", Id 2 "Retail"} with categories {ParentId 1 "Haulage", ParentId 2
                // "Grocery"} give allCategories["Logistics"] = [Haulage] and ["Retail"] =
                // [Grocery]. A type with no children maps to an empty list. When two types share a
                // Text, the later one's list replaces the earlier one.
                foreach (var service in PreRequisiteResponse.BusinessType)
                {
                    var serviceCategories = PreRequisiteResponse.BusinessCategory.Where(x => x.ParentId == service.Id).ToList();
                    allCategories[service.Text] = serviceCategories;
                }

                StateList = PreRequisiteResponse.States.ToList();
                // Re-renders now so the selects show the loaded options while OnInitializedAsync
                // is still awaiting the countries and saved detail.
                StateHasChanged();
            }
            else
            {
                // On failure, the server's error result is routed to the validators so its
                // messages show against the fields.
                ExceptionResult exceptionResult = apiResponse.Response as ExceptionResult;

                EditContextServerSideValidator?.Validate(exceptionResult);
                ServerSideValidator.Validate(exceptionResult);
            }
        }

        public async Task GetGeneralDetail()
        {
            _loading = true;
            HttpResponseWrapper<object> apiResponse = await CompanyClient.GetGeneralDetail();
            if (apiResponse.Success)
            {
                SuccessResult<CreateCompanyDto> response = apiResponse.Response as SuccessResult<CreateCompanyDto>;
                CreateCompanyDto = response.Result;

                // Turns the saved string into the selection set. For example, "Logistics, Retail"
                // becomes {"Logistics", "Retail"}. Repeated names collapse in the HashSet, and a
                // null BusinessType yields an empty set.
                Services = CreateCompanyDto.BusinessType?.Split(',').Select(p => p.Trim()).ToHashSet() ?? new HashSet<string>();
                // Same split as above for categories. A null ServiceCatgory leaves no category
                // selected.
                Categories = CreateCompanyDto.ServiceCatgory?.Split(",").Select(p => p.Trim()).ToHashSet() ?? new HashSet<string>();

            }
            else
            {
                ExceptionResult exceptionResult = apiResponse.Response as ExceptionResult;

                EditContextServerSideValidator?.Validate(exceptionResult);
                ServerSideValidator.Validate(exceptionResult);
            }
            _loading = false;
        }

        private async Task SubmitForm()
        {
            // Runs the validator for every bound field. IsValid is read only after this finishes,
            // so it reflects the current values.
            await form.Validate();
            if (form.IsValid)
            {

                // Disabling before the first await lets the button and progress bar update during
                // the await, so further clicks do nothing while the request runs.
                SubmitButtonDisabled = true;

                // Yields for 500 ms before the request. The disabled state and progress bar are
                // rendered during this wait.
                await Task.Delay(500);

                HttpResponseWrapper<object> apiResponse = await CompanyClient.AddGeneralDetail(CreateCompanyDto);

                if (apiResponse.Success)
                {
                    // After a successful save the model becomes a fresh instance, so the next
                    // render shows the text fields empty.
                    CreateCompanyDto = new CreateCompanyDto();

                    SubmitButtonDisabled = false;

                    // Raises ReturnCurrentOpen with 2 so the parent knows this section was saved.
                    await ReturnCurrentOpen.InvokeAsync(2);
                }
                else
                {
                    ExceptionResult exceptionResult = apiResponse.Response as ExceptionResult;

                    EditContextServerSideValidator?.Validate(exceptionResult);
                    ServerSideValidator.Validate(exceptionResult);

                    // Re-enables the button so the user can correct the fields flagged by the
                    // server and submit again.
                    SubmitButtonDisabled = false;
                }
            }
        }

        /// <summary>
        /// A null country, such as after the autocomplete text is emptied, changes nothing here;
        /// clearing the stored country is left to onResetStateCountry. Otherwise it stores the
        /// object for the autocomplete and the Id for the server, then loads that country's states.
        /// </summary>
        public async Task onUpdateCountryValue(CountryDto country)
        {
            if (country != null)
            {
                CreateCompanyDto.CountryDto = country;
                CreateCompanyDto.CountryId = country.Id;
                await OnCountrySelected(country.Id);
            }

            await Task.CompletedTask;
        }
        /// <summary>
        /// MudSelect in multi-selection mode passes all chosen names as one comma-joined string.
        /// The method first rebuilds the category options for every chosen name. It then syncs
        /// Services by at most one name per call: one name missing from the new list is removed, or
        /// else one new name is added. For example, with Services {A} and value "A, B", nothing is
        /// missing and B is added, giving {A, B}. Deselecting A then sends "B", so A is removed,
        /// giving {B}.
        /// </summary>
        public async Task onSelectedTypeChanged(string value)
        {
            if (value != null && value != "")
            {
                var splittedItems = value.Split(",").Select(p => p.Trim()).ToList();
                serviceCategeries = new List<DropDownDTO>();

                foreach (var service in splittedItems)
                {
                    // Each selected name must be a key of allCategories. The select's options come
                    // from the same BusinessType Text values as the map's keys.
                    serviceCategeries.AddRange(allCategories[service]);
                }

                // Syncing is skipped when the first trimmed entry is empty.
                if(splittedItems[0] != "")
                {
                    // Finds a name that is in Services but no longer selected, meaning the user
                    // just deselected it.
                    var isExist = this.Services.Except(splittedItems).FirstOrDefault();

                    if (isExist != null)
                    {
                        this.Services.Remove(isExist);

                        CreateCompanyDto.BusinessType = value;
                    }
                
                    if (isExist == null)
                    {
                        CreateCompanyDto.BusinessType = value;
                   
                        // With nothing deselected, finds a newly selected name that Services does
                        // not yet hold.
                        var isExistForAdd = splittedItems.Except(this.Services).FirstOrDefault();

                        if (isExistForAdd != null) this.Services.Add(isExistForAdd);
                    }
                    await Task.CompletedTask;
                }
            }

            // An empty or null value means everything was deselected. BusinessType is cleared and
            // one entry is removed from Services.
            if(value == null || value == "")
            {
                CreateCompanyDto.BusinessType = null;
                this.Services.Remove(this.Services.FirstOrDefault());
            }
        }

        /// <summary>
        /// Unlike the service handler, this replaces the whole Categories set with the names in the
        /// new value. For example, "Haulage, Storage" leaves exactly {Haulage, Storage}. A
        /// whitespace-only value counts as cleared.
        /// </summary>
        public async Task onSelectedSpecializationChanged(string value)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                var splittedItems = value.Split(",").Select(p => p.Trim()).ToList();

                Categories.Clear();

                splittedItems.ForEach(x => Categories.Add(x));

                CreateCompanyDto.ServiceCatgory = value;

                await Task.CompletedTask;
            }
            else
            {
                CreateCompanyDto.ServiceCatgory = null;

                Categories.Clear();
            }
        }
        
        /// <summary>
        /// Bound to the country clear button. It resets the country object, its Id and the chosen
        /// state together so no state from the old country remains, while the loaded states list is
        /// left as it is.
        /// </summary>
        public async Task onResetStateCountry()
        {
            CreateCompanyDto.CountryDto = null;
            CreateCompanyDto.CountryId = 0;
            CreateCompanyDto.State = null;

            await Task.CompletedTask;
        }

        /// <summary>
        /// Assigns a new empty set rather than clearing, so the Services select receives a new
        /// SelectedValues reference on the next render.
        /// </summary>
        public async Task onResetBusinessClick()
        {
            CreateCompanyDto.BusinessType = null;
            Services = new HashSet<string>();

            await Task.CompletedTask;
        }

        public async Task ClearServiceCategory()
        {
            CreateCompanyDto.ServiceCatgory = null;

            await Task.CompletedTask;
        }

        /// <summary>
        /// Backs the country autocomplete. Empty or null text returns the full list. Otherwise it
        /// returns countries whose Name starts with the text, ignoring case, so "ni" matches
        /// "Nigeria" and "Niger" but not "Benin".
        /// </summary>
        private async Task<IEnumerable<CountryDto>> CountrySearch(string value)
        {
            await Task.Delay(5);

            Console.WriteLine("\n\n\n\n\n");

            if (string.IsNullOrEmpty(value))
                return countries;

            var filteredPlaces = countries.Where(x => x.Name.StartsWith(value, StringComparison.InvariantCultureIgnoreCase));

            return filteredPlaces;
        }

        /// <summary>
        /// Loads states for CreateCompanyDto.CountryId, which onUpdateCountryValue sets just before
        /// calling this. On success the State select lists only that country's states. On failure
        /// the previous states stay in place.
        /// </summary>
        public async Task OnCountrySelected(int countryId)
        {
            if (CreateCompanyDto.CountryId.HasValue)
            {
                HttpResponseWrapper<object> apiResponse = await CompanyClient.GetStatesByCountry(CreateCompanyDto.CountryId.Value);

                if (apiResponse.Success)
                {
                    SuccessResult<List<StateDto>> response = apiResponse.Response as SuccessResult<List<StateDto>>;
                    PreRequisiteResponse.States = response.Result;
                }
            }
        }

        /// <summary>
        /// Builds the component by hand. Sequence numbers are fixed literals and must stay
        /// unchanged for each call site so Blazor's diff can match elements between renders. The
        /// output is a style block, a captured ServerSideValidator, and a MudForm whose content
        /// comes from RenderCard.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<style>\n    .hero-image {\n        background: linear-gradient(rgba(255, 255, 255, 1), rgba(255, 255, 255, 1)), url('images/officebg.jpg');\n        background-size: cover;\n    }\n</style>\n");

            builder.OpenComponent<ServerSideValidator>(1);
            builder.AddComponentReferenceCapture(2, value => ServerSideValidator = (ServerSideValidator)value);
            builder.CloseComponent();

            builder.OpenComponent<MudForm>(3);
            builder.AddAttribute(4, "Model", CreateCompanyDto);
            // MudForm calls this with the model and a property name for each field it validates,
            // and shows any returned strings as that field's errors.
            builder.AddAttribute(5, "Validation", generalDetailValidator.ValidateValue);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)RenderCard);
            builder.AddComponentReferenceCapture(7, value => form = (MudForm)value);
            builder.CloseComponent();
        }

        /// <summary>
        /// Nests a card, its content and a 12-column grid holding the fields, with the Save button
        /// below in the card actions.
        /// </summary>
        private void RenderCard(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudCard>(0);
            builder.AddAttribute(1, "Elevation", 0);
            builder.AddAttribute(2, "Class", "hero-image");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudCardContent>(4);
                card.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<MudGrid>(6);
                    content.AddAttribute(7, "Spacing", 2);
                    content.AddAttribute(8, "ChildContent", (RenderFragment)RenderFields);
                    content.CloseComponent();
                }));
                card.CloseComponent();

                card.OpenComponent<MudCardActions>(9);
                card.AddAttribute(10, "Class", "");
                card.AddAttribute(11, "Style", "");
                card.AddAttribute(12, "ChildContent", (RenderFragment)RenderActions);
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Sequence numbers step by 10 because AddTextField and AddSectionTitle use the given
        /// number plus 1 and 2. Each md value is the item's width on the 12-column grid, so three
        /// md=4 items fill one row on medium screens and up.
        /// </summary>
        private void RenderFields(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudItem>(0);
            builder.AddAttribute(1, "md", 12);
            builder.AddAttribute(2, "Style", "text-align : center");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)RenderHeader);
            builder.CloseComponent();

            AddTextField(builder, 10, 4, "Company Name *", () => CreateCompanyDto.CompanyName, CreateCompanyDto.CompanyName, value => CreateCompanyDto.CompanyName = value);
            // Disabled, so it shows the email from the server and cannot be edited here.
            AddTextField(builder, 20, 4, "Email Address *", () => CreateCompanyDto.Email, CreateCompanyDto.Email, value => CreateCompanyDto.Email = value, disabled: true);
            AddTextField(builder, 30, 4, "Web Site / Store URL *", () => CreateCompanyDto.WebsiteAddress, CreateCompanyDto.WebsiteAddress, value => CreateCompanyDto.WebsiteAddress = value, helperText: "");
            AddTextField(builder, 40, 4, "R.C No *", () => CreateCompanyDto.RCNo, CreateCompanyDto.RCNo, value => CreateCompanyDto.RCNo = value);

            builder.OpenComponent<MudItem>(50);
            builder.AddAttribute(51, "md", 4);
            builder.AddAttribute(52, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudSelect<string>>(0);
                // Two bindings work together: SelectedValues gives the set of chosen names and
                // Value gives the comma string. Changes go through onSelectedTypeChanged, which
                // updates both.
                item.AddAttribute(1, "SelectedValues", Services);
                item.AddAttribute(2, "ValueChanged", EventCallback.Factory.Create<string>(this, onSelectedTypeChanged));
                item.AddAttribute(3, "Label", "Services *");
                item.AddAttribute(4, "Variant", Variant.Outlined);
                item.AddAttribute(5, "Value", CreateCompanyDto.BusinessType);
                item.AddAttribute(6, "AnchorOrigin", Origin.BottomCenter);
                item.AddAttribute(7, "Placeholder", "");
                item.AddAttribute(8, "MultiSelection", true);
                item.AddAttribute(9, "For", (Expression<Func<string>>)(() => CreateCompanyDto.BusinessType));
                item.AddAttribute(10, "Clearable", true);
                item.AddAttribute(11, "OnClearButtonClick", EventCallback.Factory.Create<MouseEventArgs>(this, onResetBusinessClick));
                // Options are the service type Texts, the same strings used as keys of
                // allCategories.
                item.AddAttribute(12, "ChildContent", (RenderFragment)(options => AddSelectItems(options, PreRequisiteResponse.BusinessType.Select(x => x.Text))));
                item.CloseComponent();
            }));
            builder.CloseComponent();

            // Shown only when BusinessType, lowercased, is exactly "others". "Others" alone shows
            // the extra field, while "Retail, Others" does not.
            if (CreateCompanyDto?.BusinessType?.ToLower() == "others")
            {
                AddTextField(builder, 60, 12, "Please Explain Other Service *", () => CreateCompanyDto.OtherService, CreateCompanyDto.OtherService, value => CreateCompanyDto.OtherService = value);
            }

            builder.OpenComponent<MudItem>(70);
            builder.AddAttribute(71, "md", 4);
            builder.AddAttribute(72, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudSelect<string>>(0);
                item.AddAttribute(1, "Label", "Categories *");
                item.AddAttribute(2, "SelectedValues", Categories);
                item.AddAttribute(3, "Variant", Variant.Outlined);
                item.AddAttribute(4, "ValueChanged", EventCallback.Factory.Create<string>(this, onSelectedSpecializationChanged));
                item.AddAttribute(5, "For", (Expression<Func<string>>)(() => CreateCompanyDto.ServiceCatgory));
                item.AddAttribute(6, "AnchorOrigin", Origin.BottomCenter);
                item.AddAttribute(7, "Placeholder", "");
                item.AddAttribute(8, "Clearable", true);
                item.AddAttribute(9, "MultiSelection", true);
                // Options come from serviceCategeries, so they are empty until a service has been
                // chosen in this session.
                item.AddAttribute(10, "ChildContent", (RenderFragment)(options => AddSelectItems(options, serviceCategeries.Select(x => x.Text))));
                item.CloseComponent();
            }));
            builder.CloseComponent();

            // Same rule as the service field: the extra box appears only when "others" is the sole
            // category selected.
            if (CreateCompanyDto?.ServiceCatgory?.ToLower() == "others")
            {
                AddTextField(builder, 80, 12, "Please Explain Other Category *", () => CreateCompanyDto.Other, CreateCompanyDto.Other, value => CreateCompanyDto.Other = value);
            }

            builder.OpenComponent<MudItem>(90);
            builder.AddAttribute(91, "md", 4);
            builder.AddAttribute(92, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudSelect<string>>(0);
                item.AddAttribute(1, "Label", $"Annual Revenue Turnover(*) ({currency})");
                item.AddAttribute(2, "Variant", Variant.Outlined);
                item.AddAttribute(3, "For", (Expression<Func<string>>)(() => CreateCompanyDto.AnnualRevenue));
                item.AddAttribute(4, "AnchorOrigin", Origin.BottomCenter);
                item.AddAttribute(5, "Placeholder", "");
                item.AddAttribute(6, "Clearable", true);
                item.AddAttribute(7, "Value", CreateCompanyDto.AnnualRevenue);
                item.AddAttribute(8, "ValueChanged", EventCallback.Factory.Create<string>(this, value => CreateCompanyDto.AnnualRevenue = value));
                item.AddAttribute(9, "ChildContent", (RenderFragment)(options => AddSelectItems(options, PreRequisiteResponse.AnnualRevenue.Select(x => x.Text))));
                item.CloseComponent();
            }));
            builder.CloseComponent();

            AddTextField(builder, 100, 4, "Contact Person *", () => CreateCompanyDto.ContactPerson, CreateCompanyDto.ContactPerson, value => CreateCompanyDto.ContactPerson = value);
            // MaxLength caps input at 14 characters. The same cap applies to the other phone
            // fields below.
            AddTextField(builder, 110, 4, "Mobile No *", () => CreateCompanyDto.ContactMobileNo, CreateCompanyDto.ContactMobileNo, value => CreateCompanyDto.ContactMobileNo = value, maxLength: 14);
            AddTextField(builder, 120, 4, "Telephone Number", () => CreateCompanyDto.TelephoneNo, CreateCompanyDto.TelephoneNo, value => CreateCompanyDto.TelephoneNo = value, maxLength: 14);
            AddTextField(builder, 130, 4, "Location", () => CreateCompanyDto.OfficeGeoLocation, CreateCompanyDto.OfficeGeoLocation, value => CreateCompanyDto.OfficeGeoLocation = value);

            builder.OpenComponent<MudItem>(140);
            builder.AddAttribute(141, "md", 4);
            builder.AddAttribute(142, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudAutocomplete<CountryDto>>(0);
                item.AddAttribute(1, "Label", "Country *");
                item.AddAttribute(2, "Placeholder", "select country *");
                item.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<CountryDto>(this, onUpdateCountryValue));
                // Adapts CountrySearch to the callback shape the autocomplete expects, ignoring
                // the cancellation token.
                item.AddAttribute(4, "SearchFunc", new Func<string, CancellationToken, Task<IEnumerable<CountryDto>>>((v, _) => CountrySearch(v)));
                // Shows the country name in the input, and an empty string for a null country or a
                // null name.
                item.AddAttribute(5, "ToStringFunc", (Func<CountryDto, string>)(e => e == null ? "" : e.Name ?? ""));
                item.AddAttribute(6, "Value", CreateCompanyDto.CountryDto);
                item.AddAttribute(7, "Variant", Variant.Outlined);
                // Emptying the text resets the value to null, which onUpdateCountryValue ignores.
                item.AddAttribute(8, "ResetValueOnEmptyText", true);
                item.AddAttribute(9, "Clearable", true);
                item.AddAttribute(10, "OnClearButtonClick", EventCallback.Factory.Create<MouseEventArgs>(this, onResetStateCountry));
                item.AddAttribute(11, "ErrorText", "Country must not be empty");
                item.AddAttribute(12, "MaxItems", (int?)null);
                item.AddAttribute(13, "For", (Expression<Func<CountryDto>>)(() => CreateCompanyDto.CountryDto));
                // Each suggestion shows the country's flag image capped at 32px wide, followed by
                // its name.
                item.AddAttribute(14, "ItemTemplate", (RenderFragment<CountryDto>)(country => template =>
                {
                    template.OpenComponent<MudText>(0);
                    template.AddAttribute(1, "Typo", Typo.body1);
                    template.AddAttribute(2, "ChildContent", (RenderFragment)(text =>
                    {
                        text.OpenElement(3, "img");
                        text.AddAttribute(4, "src", country.CountryFlag);
                        text.AddAttribute(5, "alt", "country flag");
                        text.AddAttribute(6, "style", "max-width:32px");
                        text.CloseElement();
                        text.AddContent(7, " ");
                        text.OpenElement(8, "span");
                        text.AddAttribute(9, "class", "ml-2");
                        text.AddContent(10, country.Name);
                        text.CloseElement();
                    }));
                    template.CloseComponent();
                }));
                item.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudItem>(150);
            builder.AddAttribute(151, "md", 4);
            builder.AddAttribute(152, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudSelect<string>>(0);
                item.AddAttribute(1, "Label", "State *");
                item.AddAttribute(2, "Variant", Variant.Outlined);
                item.AddAttribute(3, "For", (Expression<Func<string>>)(() => CreateCompanyDto.State));
                item.AddAttribute(4, "AnchorOrigin", Origin.BottomCenter);
                item.AddAttribute(5, "Placeholder", "");
                item.AddAttribute(6, "Clearable", true);
                item.AddAttribute(7, "Value", CreateCompanyDto.State);
                item.AddAttribute(8, "ValueChanged", EventCallback.Factory.Create<string>(this, value => CreateCompanyDto.State = value));
                // Lists state names from PreRequisiteResponse.States, which OnCountrySelected
                // narrows to the chosen country.
                item.AddAttribute(9, "ChildContent", (RenderFragment)(options => AddSelectItems(options, PreRequisiteResponse.States.Select(x => x.Name))));
                item.AddComponentReferenceCapture(10, value => _state = (MudSelect<string>)value);
                item.CloseComponent();
            }));
            builder.CloseComponent();

            AddSectionTitle(builder, 160, "Primary Contact Person Info:");
            AddTextField(builder, 170, 6, "Full Name *", () => CreateCompanyDto.PrimaryContactPerson, CreateCompanyDto.PrimaryContactPerson, value => CreateCompanyDto.PrimaryContactPerson = value);
            AddTextField(builder, 180, 6, "Mobile Number *", () => CreateCompanyDto.PrimaryContactMobileNo, CreateCompanyDto.PrimaryContactMobileNo, value => CreateCompanyDto.PrimaryContactMobileNo = value, maxLength: 14);

            AddSectionTitle(builder, 190, "Chief Executive Officer (C.E.O) Info:");
            AddTextField(builder, 200, 4, "Full Name *", () => CreateCompanyDto.CEOName, CreateCompanyDto.CEOName, value => CreateCompanyDto.CEOName = value);
            AddTextField(builder, 210, 4, "Mobile Number *", () => CreateCompanyDto.CEOMobileNo, CreateCompanyDto.CEOMobileNo, value => CreateCompanyDto.CEOMobileNo = value, maxLength: 14);
            AddTextField(builder, 220, 4, "Email *", () => CreateCompanyDto.CEOEmail, CreateCompanyDto.CEOEmail, value => CreateCompanyDto.CEOEmail = value);

            // A full-width indeterminate progress bar is shown only while a submit is in flight.
            if (SubmitButtonDisabled)
            {
                builder.OpenComponent<MudItem>(230);
                builder.AddAttribute(231, "md", 12);
                builder.AddAttribute(232, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudProgressLinear>(0);
                    item.AddAttribute(1, "Color", Color.Secondary);
                    item.AddAttribute(2, "Indeterminate", true);
                    item.AddAttribute(3, "Class", "my-7");
                    item.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Shows the company avatar when AvatarUri is set and a person icon otherwise. The two
        /// branches use distinct sequence numbers so the diff never confuses them.
        /// </summary>
        private void RenderHeader(RenderTreeBuilder builder)
        {
            if (CreateCompanyDto.AvatarUri != null)
            {
                builder.OpenComponent<MudAvatar>(0);
                builder.AddAttribute(1, "Size", Size.Large);
                builder.AddAttribute(2, "ChildContent", (RenderFragment)(a => { a.OpenComponent<MudImage>(0); a.AddAttribute(1, "Src", CreateCompanyDto.AvatarUri); a.CloseComponent(); }));
                builder.AddAttribute(3, "Style", "height:70px; width:70px; font-size:80px;");
                builder.AddAttribute(4, "Color", Color.Primary);
                builder.AddAttribute(5, "Variant", Variant.Outlined);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<MudIcon>(6);
                builder.AddAttribute(7, "Icon", Icons.Material.Filled.Person);
                builder.AddAttribute(8, "Size", Size.Large);
                builder.AddAttribute(9, "Style", "font-size:80px;");
                builder.AddAttribute(10, "Title", "General Information");
                builder.AddAttribute(11, "Class", "form-icon");
                builder.CloseComponent();
            }

            builder.OpenComponent<MudText>(12);
            builder.AddAttribute(13, "Typo", Typo.h6);
            builder.AddAttribute(14, "Class", "my-1");
            builder.AddAttribute(15, "ChildContent", (RenderFragment)(text => text.AddContent(16, "General Information")));
            builder.CloseComponent();
        }

        /// <summary>
        /// ButtonType.Button keeps the click from acting as a native form submit. Saving runs only
        /// through OnClick into SubmitForm.
        /// </summary>
        private void RenderActions(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudItem>(0);
            builder.AddAttribute(1, "md", 12);
            builder.AddAttribute(2, "Class", "text-align-end");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudButton>(4);
                item.AddAttribute(5, "ButtonType", ButtonType.Button);
                item.AddAttribute(6, "Variant", Variant.Filled);
                item.AddAttribute(7, "Color", Color.Primary);
                item.AddAttribute(8, "Disabled", SubmitButtonDisabled);
                item.AddAttribute(9, "Class", "ml-auto");
                item.AddAttribute(10, "Size", Size.Large);
                item.AddAttribute(11, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SubmitForm));
                item.AddAttribute(12, "ChildContent", (RenderFragment)(button => button.AddMarkupContent(13, "Save & Continue")));
                item.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Wraps a text field in a grid item, using sequence, sequence+1 and sequence+2 for the
        /// outer item; a call at 10 uses 10 to 12, so the next call starts at 20. Inside its own
        /// fragment, numbering restarts at 0, and optional attributes are skipped without
        /// renumbering the rest. The expression in field drives validation, value is the current
        /// text, and setValue writes edits back to the model.
        /// </summary>
        private void AddTextField(RenderTreeBuilder builder, int sequence, int md, string label, Expression<Func<string>> field, string value, Action<string> setValue, int? maxLength = null, bool disabled = false, string helperText = null)
        {
            builder.OpenComponent<MudItem>(sequence);
            builder.AddAttribute(sequence + 1, "md", md);
            builder.AddAttribute(sequence + 2, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudTextField<string>>(0);
                item.AddAttribute(1, "Label", label);
                if (disabled) item.AddAttribute(2, "Disabled", true);
                if (helperText != null) item.AddAttribute(3, "HelperText", helperText);
                item.AddAttribute(4, "For", field);
                item.AddAttribute(5, "Variant", Variant.Outlined);
                if (maxLength.HasValue) item.AddAttribute(6, "MaxLength", maxLength.Value);
                item.AddAttribute(7, "Value", value);
                item.AddAttribute(8, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
                item.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Adds a full-width heading row inside the grid, using sequence through sequence+2 like
        /// AddTextField.
        /// </summary>
        private static void AddSectionTitle(RenderTreeBuilder builder, int sequence, string title)
        {
            builder.OpenComponent<MudItem>(sequence);
            builder.AddAttribute(sequence + 1, "md", 12);
            builder.AddAttribute(sequence + 2, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudText>(0);
                item.AddAttribute(1, "Typo", Typo.subtitle1);
                item.AddAttribute(2, "Class", "poppins-bold form-section-dotted");
                item.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(4, title)));
                item.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Every option reuses sequence numbers 0 to 3 on each pass of the loop, which Blazor's
        /// diff accepts for repeated content. The options carry no key, so they are matched by
        /// position.
        /// </summary>
        private static void AddSelectItems(RenderTreeBuilder builder, IEnumerable<string> values)
        {
            foreach (var value in values)
            {
                builder.OpenComponent<MudSelectItem<string>>(0);
                builder.AddAttribute(1, "Value", value);
                builder.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(3, value)));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Rules for CreateCompanyDto, used both per field through ValidateValue and for the whole
        /// form in SubmitForm.
        /// </summary>
        public class GeneralDetailFluentValidator : AbstractValidator<CreateCompanyDto>
        {
            /// <summary>
            /// Validates only the named property by using IncludeProperties, and returns an empty
            /// array when it passes. For example, CompanyName "" with propertyName "CompanyName"
            /// yields ["Company name must not be empty"].
            /// </summary>
            public Func<object, string, Task<IEnumerable<string>>> ValidateValue => async (model, propertyName) =>
            {
                var result = await ValidateAsync(ValidationContext<CreateCompanyDto>.CreateWithOptions((CreateCompanyDto)model, x => x.IncludeProperties(propertyName)));
                if (result.IsValid)
                    return Array.Empty<string>();
                return result.Errors.Select(e => e.ErrorMessage);
            };

            public GeneralDetailFluentValidator()
            {
                // WithMessage attaches to the NotEmpty rule just before it. A null value therefore
                // also fails NotNull, which uses the library's default message.
                RuleFor(x => x.BusinessType).NotNull().NotEmpty().WithMessage("Business type must not be empty");

                RuleFor(x => x.CompanyName).NotNull().NotEmpty().WithMessage("Company name must not be empty");

                RuleFor(x => x.WebsiteAddress).NotNull().NotEmpty().WithMessage("Website address must not be empty");

                RuleFor(x => x.RCNo).NotNull().NotEmpty().WithMessage("R.C no must not be empty");

                // NotEmpty alone already fails on null, empty and whitespace-only strings.
                RuleFor(x => x.ServiceCatgory).NotEmpty().WithMessage("Service Category must not be empty");

                //General
                RuleFor(x => x.Email).NotEmpty().WithMessage("Email must not be empty");

                RuleFor(x => x.CEOEmail).NotEmpty().WithMessage("C.E.O email must not be empty");
                RuleFor(x => x.CEOName).NotEmpty().WithMessage("C.E.O name must not be empty");
                RuleFor(x => x.CEOMobileNo).NotEmpty().WithMessage("C.E.O mobile no must not be empty");

                // For this object property, NotEmpty fails only when no country is set.
                RuleFor(x => x.CountryDto).NotEmpty().WithMessage("Country must not be empty");
                RuleFor(x => x.State).NotEmpty().WithMessage("State must not be empty");
                RuleFor(x => x.ContactPerson).NotEmpty().WithMessage("Contact person must not be empty");

                //Contact - Person
                RuleFor(x => x.PrimaryContactPerson).NotEmpty().WithMessage("Primary person must not be empty");
                RuleFor(x => x.PrimaryContactMobileNo).NotEmpty().WithMessage("Mobile no must not be empty");

            }
        }

    }
}
