/*
 * A dialog that loads a certificate's preview data and the user-setting prerequisites, then asks a
 * SignalR hub to export the certificate to PDF in the background. On initialization it sets
 * breadcrumbs, opens the hub connection, fetches the certificate view, loads expiry years and the
 * signature URL, and defaults the issue and expiry dates. All of these steps write into one shared
 * CreateOrEditCertificateDto, which is what is finally sent to the hub. The date setters keep
 * expiry tied to the issue date plus exipresYears. Client failures go to ServerSideValidator, and
 * hub problems are shown as snackbar messages.
 */
using Taltelor.Application.Shared;
using Taltelor.Application.Shared.Certificate;
using Taltelor.EnterpriseBlazor.Extensions;
using Taltelor.EnterpriseBlazor.Helpers;
using Taltelor.EnterpriseBlazor.Interfaces;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Interfaces.Providers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using Taltelor.FrontendResources;
using FluentValidation;
using MudBlazor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using System.Net.WebSockets;
using System.Net.NetworkInformation;
using Microsoft.AspNetCore.SignalR.Client;
using Blazored.LocalStorage;
using Taltelor.Application.Shared.UserSetting;

namespace Taltelor.EnterpriseBlazor.Pages.POC.Certificates.Component
{
    [Authorize(Roles = "Admin,Validator")]
    public partial class GenerateCertificate
    {
        [Parameter]
        public string companyName { get; set; }

        /// <summary>
        /// Copied into the dto before the view request, and returned as the dialog result after a
        /// successful send.
        /// </summary>
        [Parameter]
        public int companyId { get; set; }

        /// <summary>
        /// Sent as the dto Id for the view request. The response's certificate Id then replaces it,
        /// and that value picks new export or reissue.
        /// </summary>
        [Parameter]
        public int certificateId { get; set; }

        [CascadingParameter]
        private MudDialogInstance MudDialog { get; set; }

        [Inject]
        private ISnackbar Snackbar { get; set; }

        [Inject]
        private ICertificateClient CertificateClient { get; set; }

        [Inject]
        private IBreadcrumbService BreadcrumbService { get; set; }

        [Inject]
        private IDialogService DialogService { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private ILocalStorageService LocalStorage { get; set; }

        [Inject]
        private IApiUrlProvider ApiUrlProvider { get; set; }

        [Inject]
        private IAccessTokenProvider AccessTokenProvider { get; set; }

        private ServerSideValidator ServerSideValidator { get; set; }

        private EditContextServerSideValidator EditContextServerSideValidator { get; set; }

        private HubConnection HubConnection { get; set; }

        /// <summary>
        /// Set false after a successful start, and true when the connection closes with an
        /// exception. A close without an exception leaves it unchanged.
        /// </summary>
        private bool IsHubConnectionClosed { get; set; }

        private CreateOrEditCertificateDto CreateOrEditCertificateDto { get; set; } = new CreateOrEditCertificateDto();

        private ViewCertificateResponse ViewCertificateResponse { get; set; }

        private bool SubmitButtonDisabled { get; set; } = false;

        /// <summary>
        /// Years added to the issue date to get the expiry date. While it is 0, before a successful
        /// prerequisite call, expiry equals the issue date.
        /// </summary>
        public int exipresYears { get; set; }

        public string Signature { get; set; }
        /// <summary>
        /// True while the certificate view request is in flight.
        /// </summary>
        public bool _loading { get; set; } = false;

        protected override async Task OnInitializedAsync()
        {
   
            BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>
            {
                new(Resource.Home, href: "/", disabled: false, icon: null),
                new("Detail", href: "#", disabled: true, icon: null),
            });

            await StartHubConnection();
            await ViewCertificateForPdf();
            await PreRequisiteForCertificate();
            // Repeats the request made by PreRequisiteForCertificate. On success, its values
            // overwrite the ones just loaded.
            var response = await CertificateClient.PreRequisiteForCertificate();
            if(response.Success)
            {
                var success = response.Response as SuccessResult<UserSettingsDto>;
                exipresYears =  success.Result.ExpiryYears;
                Signature = success.Result.FileUrl;

            }
            else
            {
                var request = response.Response as ExceptionResult;
                ServerSideValidator.Validate(request!);
            }

            // The defaults come after the prerequisite results because expiry needs exipresYears.
            // With exipresYears = 3, expiry is now plus three years.
            CreateOrEditCertificateDto.IssueDate = DateTime.Now;
            CreateOrEditCertificateDto.ExpiryDate = DateTime.Now.AddYears(exipresYears);
            StateHasChanged();

        }

        private async Task PreRequisiteForCertificate()
        {
            var response = await CertificateClient.PreRequisiteForCertificate();
            if (response.Success)
            {
                var success = response.Response as SuccessResult<UserSettingsDto>;
                exipresYears = success.Result.ExpiryYears;
                Signature = success.Result.FileUrl;
            }
            else
            {
                var request = response.Response as ExceptionResult;
                ServerSideValidator.Validate(request!);
            }
        }

        /// <summary>
        /// Requests the preview by companyId and certificateId. It then copies the server's
        /// document id, certificate id, UId and company id back into the dto, so the later hub send
        /// refers to the same record.
        /// </summary>
        private async Task ViewCertificateForPdf()
        {
            _loading = true;
            CreateOrEditCertificateDto.CompanyId = companyId;
            CreateOrEditCertificateDto.Id = certificateId;
            var response = await CertificateClient.ViewCertificateForPdf(CreateOrEditCertificateDto);
            if (response.Success)
            {
                var success = response.Response as SuccessResult<ViewCertificateResponse>;
                ViewCertificateResponse = success.Result;
                CreateOrEditCertificateDto.DocumentId = ViewCertificateResponse.CertificateDto.DocumentId;
                CreateOrEditCertificateDto.Id = ViewCertificateResponse.CertificateDto.Id;
                CreateOrEditCertificateDto.UId = ViewCertificateResponse.CertificateDto.UId;
                CreateOrEditCertificateDto.CompanyId = ViewCertificateResponse.CompanyDto.Id;
                // _loading is cleared on both branches, but only the success branch calls
                // StateHasChanged.
                _loading = false;
                StateHasChanged();
            }
            else
            {
                var request = response.Response as ExceptionResult;
                ServerSideValidator.Validate(request!);
                _loading = false;
            }
        }


        /// <summary>
        /// Disables submit and waits one second, then sends the dto if the hub is connected. A
        /// successful send closes the dialog. A send error or an inactive hub re-enables the button
        /// and shows a snackbar.
        /// </summary>
        private async Task DownloadCertificateInBackground()
        {
            SubmitButtonDisabled = true;

            await Task.Delay(1000);

            if (HubConnection.State == HubConnectionState.Connected)
            {
                try
                {
                    // Id 0 means no certificate exists yet, so a new export is requested. Any
                    // other Id asks for a reissue.
                    if(CreateOrEditCertificateDto.Id == 0)
                    {
                        await HubConnection.SendAsync("ExportCertificateToPdf", CreateOrEditCertificateDto);
                        // The dialog closes once SendAsync returns and does not wait for the PDF
                        // itself.
                        MudDialog.Close(DialogResult.Ok(companyId));
                    }
                    else
                    {
                        await HubConnection.SendAsync("ExportReissueCertificateToPdf", CreateOrEditCertificateDto);
                        MudDialog.Close(DialogResult.Ok(companyId));
                        
                    }
                }
                catch (Exception e)
                {

                    Snackbar.Add("Unable to send to the Certificate hub due to an error: " + e.Message, Severity.Error);
                    SubmitButtonDisabled = false;
                }
                
            }
            else
            {
                Snackbar.Add("Certificate Hub is not active.", Severity.Warning);
                SubmitButtonDisabled = false;
            }
        }


        #region SignalR Hub Connection

        private async Task StartHubConnection()
        {
            // Builds a new connection only when none exists or the previous one is disconnected,
            // so a connecting or connected one is reused.
            if (HubConnection is null || HubConnection.State == HubConnectionState.Disconnected)
            {
                // The tenant subdomain and the stored culture travel as query parameters on the
                // hub URL.
                var subDomain = NavigationManager.GetSubDomain();
                var culture = await LocalStorage.GetItemAsync<string>("Culture");
                HubConnection = new HubConnectionBuilder()
                    .WithUrl($"{ApiUrlProvider.BaseHubUrl}/Hubs/DataExportHub?X-Tenant={subDomain}&Accept-Language={culture}", options =>
                    {
                        options.AccessTokenProvider = () => AccessTokenProvider.TryGetAccessToken();
                    })
                    .Build();

                try
                {
                    // A failed start is reported but not rethrown, so initialization still goes on
                    // to load the certificate.
                    await HubConnection.StartAsync();
                }
                catch (Exception e)
                {
                    Snackbar.Add("Unable to connect to the Certificate hub due to an error: " + e.Message, Severity.Error);
                }

                if (HubConnection.State == HubConnectionState.Connected)
                {
                    IsHubConnectionClosed = false;
                }

                // The close handler is attached whether or not the start succeeded.
                HubConnection.Closed += OnHubConnectionClosed;
            }
        }

        private Task OnHubConnectionClosed(Exception exception)
        {
            switch (exception)
            {
                case null:
                    Snackbar.Add("Certificate Hub is closed.", Severity.Error);
                    break;
                default:
                    Snackbar.Add("Reporting Hub connection closed due to an error: " + exception.Message, Severity.Error);
                    IsHubConnectionClosed = true;
                    break;
            }


            return Task.CompletedTask;
        }


        #endregion


        /// <summary>
        /// A cleared picker value is ignored. Otherwise the issue date is set and expiry is
        /// recomputed, replacing any expiry picked earlier; for example, issue plus 5 years when
        /// exipresYears is 5.
        /// </summary>
        private Task SetIssueDate(DateTime? value)
        {
            if (value.HasValue)
            {
                CreateOrEditCertificateDto.IssueDate = value;
                CreateOrEditCertificateDto.ExpiryDate = value.Value.AddYears(exipresYears);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Lets the user override the computed expiry; a null value keeps the current one.
        /// </summary>
        private Task SetExpiryDate(DateTime? value)
        {
            if (value.HasValue)
            {
                CreateOrEditCertificateDto.ExpiryDate = value;
            }
            return Task.CompletedTask;
        }

    }
}
