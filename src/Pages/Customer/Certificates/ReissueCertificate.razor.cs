/*
 * Page for company users that shows the company details used on a certificate card and offers two
 * actions: reissuing the certificate and updating company information. The details load on
 * initialization through GetCompanyDetailForDbCard, and a successful reissue loads them again so
 * the card is refreshed. Both actions hold SubmitButtonDisabled true while their request runs and
 * reset it afterwards on either outcome, and both pass failures to the server-side validator.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Taltelor.Application.Shared.Company;
using Taltelor.EnterpriseBlazor.Helpers;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;

namespace Taltelor.EnterpriseBlazor.Pages.Customer.Certificates;
[Authorize(Roles = "Company")]
[Layout(typeof(CustomerLayout))]
[Route("/cs/reissue/certificates")]
public partial class ReissueCertificate
{
    [Inject]
    ISnackbar Snackbar { get; set; }
    [Inject]
    private ICertificateClient CertificateClient { get; set; }
    [Inject]
    private ICompanyClient CompanyClient { get; set; }
    [Inject]
    private IBreadcrumbService BreadcrumbService { get; set; }
    [Inject]
    private NavigationManager NavigationManager { get; set; }
    ServerSideValidator ServerSideValidator { get; set; }
    EditContextServerSideValidator EditContextServerSideValidator { get; set; }
    public CompanyViewDto CompanyViewDto { get; set; } = new CompanyViewDto();

    bool SubmitButtonDisabled;
    bool _loading;

    protected async override Task OnInitializedAsync()
    {
        BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>() { new BreadcrumbItem("ReIssue Certificate", "#", true) });
        await GetCompanyDetailForDbCard();
    }
    private async Task GetCompanyDetailForDbCard()
    {
        _loading = true;
        var response = await CompanyClient.GetCompanyDetailForDbCard();
        if (response.Success)
        {
            var successResult = response.Response as SuccessResult<CompanyViewDto>;
            // The null-conditional leaves CompanyViewDto null if the response is not a
            // SuccessResult of CompanyViewDto, replacing the empty default.
            CompanyViewDto = successResult?.Result;
            _loading = false;
        }
        else
        {
            var error = response.Response as ExceptionResult;
            ServerSideValidator.Validate(error);
            _loading = false;
        }
        // _loading is cleared in both branches and again here, so it ends false whatever the
        // outcome.
        _loading = false;
    }
    private async Task ReIssueCertificate()
    {
        SubmitButtonDisabled = true;
        var response = await CertificateClient.ReIssueCertificate();
        if (response.Success)
        {
            var successResult = response.Response as SuccessResult<string>;
            // The server's success message is shown as given, then the card details are fetched
            // again.
            Snackbar.Add(successResult.Result, Severity.Success);
            await GetCompanyDetailForDbCard();
        }
        else
        {
            var error = response.Response as ExceptionResult;
            ServerSideValidator.Validate(error);
        }
        SubmitButtonDisabled = false;
    }

    private async Task UpdateCompanyInformation()
    {
        SubmitButtonDisabled = true;
        var response = await CompanyClient.UpdateCompanyInformation();
        if (response.Success)
        {
            var successResult = response.Response as SuccessResult<string>;
            // The returned message is not used; success only sends the user to the application
            // form page, and SubmitButtonDisabled is reset after the navigation call.
            NavigationManager.NavigateTo("/cs/application/create");
        }
        else
        {
            var error = response.Response as ExceptionResult;
            ServerSideValidator.Validate(error);
        }
        SubmitButtonDisabled = false;
    }
}
