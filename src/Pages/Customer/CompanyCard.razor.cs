/*
 * Loads the current company's card data when the component initializes and works out how much of
 * its certificate's validity period has passed. OnInitializedAsync sets the loading flag and
 * awaits GetCompanyDetailForDbCard. On success that method stores the returned CompanyViewDto and,
 * if the certificate has an expiry date, fills ExpireDaysInPercent. On failure it passes the error
 * result to ServerSideValidator. ReIssueCertificate only navigates to the certificate reissue
 * page.
 */
using Taltelor.Application.Shared.Announcement;
using Taltelor.Application.Shared.Certificate;
using Taltelor.Application.Shared.Common;
using Taltelor.Application.Shared.Company;
using Taltelor.EnterpriseBlazor.Enums;
using Taltelor.EnterpriseBlazor.Extensions;
using Taltelor.EnterpriseBlazor.Helpers;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Pages.Customer;

public partial class CompanyCard
{
    [Inject]
    ISnackbar Snackbar { get; set; }

    [Inject]
    IDialogService DialogService { get; set; }

    [Inject]
    IAnnouncementClient AnnouncementClient { get; set; }

    [Inject]
    ICompanyClient CompanyClient { get; set; }

    [Inject]
    ICertificateClient CertificateClient { get; set; }

    [Inject]
    IJSRuntime Js { get; set; }

    [Inject]
    NavigationManager NavigationManager { get; set; }

    private ServerSideValidator ServerSideValidator { get; set; }

    private EditContextServerSideValidator EditContextServerSideValidator { get; set; }

    private List<AnnouncementDto> GetAllResponse { get; set; }

    public bool _loading { get; set; }
    public bool Submitted { get; set; } = false;

    GetAllRecordInput Query { get; set; } = new GetAllRecordInput();
    public CompanyViewDto CompanyViewDto { get; set; } = new CompanyViewDto(); 
    

    /// <summary>
    /// Share of the validity period already used up: 0 at issue, 100 at expiry, and above 100 once
    /// the expiry date has passed.
    /// </summary>
    public double ExpireDaysInPercent { get; set; }

    protected override async Task OnInitializedAsync()
    {
        _loading = true;
        await GetCompanyDetailForDbCard();
        _loading = false;
    }

    async Task GetCompanyDetailForDbCard()
    {
        _loading = true;

        var response = await CompanyClient.GetCompanyDetailForDbCard();

        if (response.Success)
        {
            var success = response.Response as SuccessResult<CompanyViewDto>;

            // Becomes null if the response is not a SuccessResult<CompanyViewDto>, and the
            // null-conditional check below then skips the percentage calculation.
            CompanyViewDto = success?.Result;

            if (CompanyViewDto?.CertificateDto?.ExpiryDate is not null)
            {
                CalculateExpiryDaysPercent(CompanyViewDto.CertificateDto);
            }

            _loading = false;
        }
        else
        {
            var error = response.Response as ExceptionResult;

            // The cast yields null if the response is some other type, so the validator may
            // receive null.
            ServerSideValidator.Validate(error);   

            _loading = false;
        }

        _loading = false;
    }

    void ReIssueCertificate()
    {
        NavigationManager.NavigateTo("/cs/reissue/certificates");
    }

    void CalculateExpiryDaysPercent(CertificateDto? certificate)
    {
        if(certificate is not null)
        {
            var externalDateTotal = (certificate.ExpiryDate.Value - certificate.IssueDate.Value).TotalDays;

            var externalDatePortion = (certificate.ExpiryDate.Value - DateTime.Now).TotalDays;

            var externalDatePortionAsPercentage = (externalDatePortion / externalDateTotal) * 100;

            // For a 100-day certificate with 25 days left, the remaining share is 25 / 100 * 100 =
            // 25, so ExpireDaysInPercent becomes 75.
            var externalDateRemainingPortion = 100 - externalDatePortionAsPercentage;

            ExpireDaysInPercent = externalDateRemainingPortion;
        }
    }
}
