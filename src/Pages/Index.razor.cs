/*
 * Drives the public landing page: on start it sets the breadcrumb and sends signed-in users to
 * their role's page, and after the first render it loads the home insight figures and links the
 * search box to its button through page script. Typing in the search box fetches company
 * suggestions, and the search button checks the entered text as a certificate number and shows the
 * result in a dialog. The nested FluentValidation validator checks the contact form field by field
 * before the message is sent. One _processing flag disables both the search and contact buttons
 * while either call runs.
 */
using System.Runtime.CompilerServices;
using System.Security.Claims;
using Blazored.FluentValidation;
using Blazored.LocalStorage;
using Taltelor.Application.Shared.Certificate;
using Taltelor.Application.Shared.Company;
using Taltelor.Application.Shared.Home;
using Taltelor.EnterpriseBlazor.Features.Dashboard.Queries.GetHeadlines;
using Taltelor.EnterpriseBlazor.Helpers;
using Taltelor.EnterpriseBlazor.Interfaces;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Interfaces.Providers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Providers;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.JSInterop;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Pages;

[Layout(typeof(LandingPageLayout))]
[Route("/")]
public partial class Index
{
    private ServerSideValidator ServerSideValidator { get; set; } = new();
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private IBreadcrumbService BreadcrumbService { get; set; }
    [Inject] private IDashboardClient DashboardClient { get; set; }
    private HeadlinesResponse HeadlinesResponse { get; set; } = new();
    [Inject] private IFpiClient FpiClient { get; set; }
    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private IAccessTokenProvider AccessTokenProvider { get; set; }
    [Inject] private ILocalStorageService LocalStorage { get; set; }
    [Inject] private IHomeClient HomeClient { get; set; }
    [Inject] private IApiUrlProvider ApiUrlProvider { get; set; }
    [Inject] private IJSRuntime JS { get; set; }
    [Inject] private AuthStateProvider AuthStateProvider { get; set; }
    [Inject] private IDialogService DialogService { get; set; }
    private HubConnection? HubConnection { get; set; }
    private string? Search;
    /// <summary>
    /// Shared by the search and contact buttons through Disabled="_processing" in the markup, so a
    /// running search also blocks the contact submit, and the reverse.
    /// </summary>
    private bool _processing = false;
    public bool _loading { get; set; } = false;
    private EditContextServerSideValidator EditContextServerSideValidator { get; set; }
    private IEnumerable<Claim> Claims { get; set; } = Enumerable.Empty<Claim>();
    public string CertificateNo { get; set; }
    public CertificateDto CertificateDto { get; set; }
    public HomeInsightDto HomeInsightDto { get; set; }
    /// <summary>
    /// Sends CertificateNo to the certificate check; a success opens the result dialog and a
    /// failure goes to the server-side validator.
    /// </summary>
    private async Task SearchCertificate()
    {
        _processing = true;
        var certResult = await FpiClient.VerifyCertificate(CertificateNo);
        if (certResult.Success)
        {
            var certificateResult = certResult.Response as SuccessResult<CertificateDto>;
            CertificateDto = certificateResult.Result;
            var parameters = new DialogParameters();
            parameters.Add("ContentText", "Search Result");
            parameters.Add("ButtonText", FrontendResources.Resource.Yes);
            parameters.Add("Color", Color.Error);
            parameters.Add("Data", CertificateDto);
            var options = new DialogOptions { CloseButton = true, MaxWidth = MaxWidth.Small};
            var dialog = DialogService.Show<CertificateModal>("Search Result", parameters, options);
            // Waiting for the dialog to close keeps _processing true, so the search button stays
            // disabled while the result is on screen.
            var result = await dialog.Result;
            if (!result.Canceled)
            {
            }
            _processing = false;
        }
        else
        {
            var errorResult = certResult.Response as ExceptionResult;
            ServerSideValidator.Validate(errorResult);
            _processing = false;
        }
    }
    
    
    protected override async Task OnInitializedAsync()
    {
        BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>
        {
            new BreadcrumbItem(FrontendResources.Resource.Home, "/"),
            new BreadcrumbItem(FrontendResources.Resource.Dashboard, "#", true)
        });

        // Runs before the first render, so a signed-in user with a matching role is redirected
        // before the landing content is used.
        await GetUserClaims();
    }
    
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Only the first render loads insight data and wires the script, so later re-renders
        // repeat neither the call nor the binding.
        if (firstRender)
        {
            await GetHomeInsight();
            // A manual re-render is needed because the data arrives after the first render has
            // already finished.
            StateHasChanged();
            // The ids passed here must match the id attributes of the search input and the SEARCH
            // button in the markup.
            await JS.InvokeVoidAsync("executeSearchOnEnter", "certificateInput", "searchButton");
        }
    }
    
    public async Task GetHomeInsight()
    {
        var result = await HomeClient.GetHomeInsight();
        if (result.Success)
        {
            var successResult = result.Response as SuccessResult<HomeInsightDto>;
            HomeInsightDto = successResult.Result;
        }
        else
        {
            var errorResult = result.Response as ExceptionResult;
            // The null-conditional call skips this validator when it has not been set, while
            // ServerSideValidator always exists because it is created with the component.
            EditContextServerSideValidator?.Validate(errorResult);
            ServerSideValidator.Validate(errorResult);
        }
    }

    public async Task showToggleClick()
    {
        await JS.InvokeVoidAsync("showMoreShowLessToggle");

    }

    private ContactusFluentValidator contactValidator = new ContactusFluentValidator();

    public class ContactusFluentValidator : AbstractValidator<ContactUs>
    {
        public ContactusFluentValidator()
        {
            RuleFor(x => x.OrganizationName)
                .NotEmpty()
                .Length(min: 1, max: 255);

            RuleFor(x => x.Website)
                .NotEmpty()
                .Length(min: 1, max: 255);

            RuleFor(x => x.PhoneNumber)
                .NotEmpty()
                .Length(min: 1, max: 15);

            // CascadeMode.Stop ends the chain at the first failure, so the two-second MustAsync
            // check runs only for a non-empty address that passes the email format check.
            // WithMessage applies only to that MustAsync rule.
            RuleFor(x => x.CompanyEmail).Cascade(CascadeMode.Stop).NotEmpty().EmailAddress(FluentValidation.Validators.EmailValidationMode.AspNetCoreCompatible).MustAsync(async (value, cancellationToken) => await EndsWithNgAsync(value))
           .WithMessage("Invalid email. Email must be .ng");

            RuleFor(x => x.Message)
                .NotEmpty()
                .Length(min: 1, max: 1024);

        }
        private async Task<bool> EndsWithNgAsync(string email)
        {
            await Task.Delay(2000);

            return email.EndsWith(".ng");
        }

        /// <summary>
        /// MudForm calls this delegate for each field. IncludeProperties limits validation to that
        /// one property, so typing in Website reports only Website errors, and a valid field
        /// returns an empty sequence.
        /// </summary>
        public Func<object, string, Task<IEnumerable<string>>> ValidateValue => async (model, propertyName) =>
        {
            var result = await ValidateAsync(ValidationContext<ContactUs>.CreateWithOptions((ContactUs)model, x => x.IncludeProperties(propertyName)));
            if (result.IsValid)
                return Array.Empty<string>();
            return result.Errors.Select(e => e.ErrorMessage);
        };

    }
    private ContactUs model = new ContactUs();

    public bool radMore = false;
    /// <summary>
    /// Switches between the short and the full "Why Register?" text, and between the "read more"
    /// and "show less" links in the markup.
    /// </summary>
    Task ToggleReadMore()
    {
        radMore = !radMore;
        return Task.CompletedTask;
    }

    private void SelectSuggestion(CompanyDto company)
    {
        // Copies the company name into the search box so SEARCH sends it to the certificate check,
        // and clearing suggestions hides the list, which the markup shows only when it is not
        // null.
        CertificateNo = company.CompanyName;
        suggestions = null;
    }

    private async Task<List<CompanyDto>> FetchSuggestions(string searchTerm)
    {
        // At least three characters are needed: "ab" returns null and hides the list, while "abc"
        // queries the server. A failed query also returns null.
        if (!string.IsNullOrEmpty(searchTerm)  && searchTerm.Length > 2)
        {
            var result = await FpiClient.CompanySearch(searchTerm);
            if (result.Success)
            {
                var successResult = result.Response as SuccessResult<List<CompanyDto>>;
                return  successResult.Result;
            }
        }
        return null;
    }

    private async Task HandleInput(ChangeEventArgs e)
    {
        // Runs on every keystroke, so each character of three or more starts its own server query;
        // a reply is shown only while its term is still the latest one typed.
        var term = Search = e.Value.ToString();
        var found = await FetchSuggestions(term);
        if (term == Search)
            suggestions = found;
        StateHasChanged();
    }

    private IEnumerable<CompanyDto> suggestions;

    private async Task GetUserClaims()
    {
        var authState = await AuthStateProvider.GetAuthenticationStateAsync();

        var user = authState.User;
        if (user.Identity.IsAuthenticated)
        {
            Claims = user.Claims;
            // Contains matches substrings, so any role value containing "Admin", "Super-Admin"
            // included, takes this branch. The branches are tried in order, so a user holding both
            // an admin role and "Company" goes to /dashboard.
            if (Claims.Any(x => x.Type.Equals(ClaimTypes.Role) && x.Value.Contains("Admin")) ||
                Claims.Any(x => x.Type.Equals(ClaimTypes.Role) && x.Value.Contains("Super-Admin")) ||
                Claims.Any(x => x.Type.Equals(ClaimTypes.Role) && x.Value.Contains("Approver")) ||
                Claims.Any(x => x.Type.Equals(ClaimTypes.Role) && x.Value.Contains("Validator")))
            {
                NavigationManager.NavigateTo("/dashboard");
            }
            else if (Claims.Any(x => x.Type.Equals(ClaimTypes.Role) && x.Value.Contains("FPIs")))
            {
                NavigationManager.NavigateTo("/");
            }
            else if (Claims.Any(x => x.Type.Equals(ClaimTypes.Role) && x.Value.Contains("Company")) ||
                Claims.Any(x => x.Type.Equals(ClaimTypes.Role) && x.Value.Contains("Customer_user")))
            {
                NavigationManager.NavigateTo("/cs/dashboard");
            }
            else
            {
                NavigationManager.NavigateTo("/");
            }
        }
    }

    private MudForm form;

    private async Task Submit()
    {
        // Validate runs the per-field delegate on every field, and the message is sent only when
        // all fields pass.
        await form.Validate();

        if (form.IsValid)
        {
            _processing = true;
            // Forces a render so the spinner and the disabled button appear before the send call
            // awaits.
            StateHasChanged();

            var result = await HomeClient.SendMessage(model);
            if (result.Success)
            {
                var successResult = result.Response as SuccessResult<bool>;
                Snackbar.Add("Your message has been sent!", Severity.Success);
                // A new model clears every bound field once the message is sent. On failure the
                // entered values stay so the user can correct them.
                model = new();
                _processing = false;
            }
            else
            {
                var errorResult = result.Response as ExceptionResult;
                EditContextServerSideValidator?.Validate(errorResult);
                ServerSideValidator.Validate(errorResult);
                _processing = false;
            }
        }
    }
}
