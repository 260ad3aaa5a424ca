/*
 * Renders a printable report page, reached by a route carrying an integer company status and
 * limited to four roles. On initialization it sets a single breadcrumb, then fetches report data
 * for that status through the dashboard client and keeps it in ReportsViewDto for the markup. A
 * separate export path first checks that the current user is authenticated, then asks the same
 * client for a PDF export and passes the returned file name and URL to a JavaScript download
 * function. Both calls share one Query object, and each copies CompanyStatus into it just before
 * sending.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Append.Blazor.Printing;
using Blazored.FluentValidation;
using Taltelor.Application.Shared.Common;
using Taltelor.Application.Shared.ReportingDashboard;
using Taltelor.EnterpriseBlazor.Features.POC.Applicants.Queries.ExportApplicants;
using Taltelor.EnterpriseBlazor.Helpers;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using Taltelor.FrontendResources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.JSInterop;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Pages.POC.ReportingDashboard
{
    [Authorize(Roles = "Super-Admin,Admin,Approver,Validator")]
    [Layout(typeof(PrintLayout))]
    [Route("/admin/companies/report/{CompanyStatus:int}")]
    public partial class ApplicationReportView: ComponentBase
    {
        /// <summary>
        /// Bound from the route segment; the :int constraint means a non-integer segment does not
        /// match this page.
        /// </summary>
        [Parameter]
        public int CompanyStatus { get; set; }

        [CascadingParameter] private MudDialogInstance MudDialog { get; set; }

        [Inject] private IDashboardClient DashboardClient { get; set; } = null!;

        [Inject] private IBreadcrumbService BreadcrumbService { get; set; } = null!;

        [Inject] private NavigationManager NavigationManager { get; set; } = null!;

        [Inject] private IPrintingService PrintingService { get; set; } = null!;

        [Inject] private IDialogService DialogService { get; set; } = null!;

        [Inject] private ISnackbar Snackbar { get; set; } = null!;

        [Inject] private IJSRuntime Js { get; set; } = null!;

        [Inject] private AuthenticationStateProvider AuthenticationStateProvider { get; set; } = null!;

        private EditContextServerSideValidator EditContextServerSideValidator { get; set; } = null!;
        private ServerSideValidator ServerSideValidator { get; set; } = null!;
        public ReportsViewDto ReportsViewDto = new();
        private bool isLoading = false;
        public bool SubmitButtonDisabled { get; set; }
        public string rawHtml { get; set; }
        public string qualificationRow { get; set; }
        /// <summary>
        /// The report fetch and the PDF export both send this object, so any other value set on it
        /// goes out with both requests.
        /// </summary>
        private GetAllRecordInput Query { get; set; } = new GetAllRecordInput();
        protected override async Task OnInitializedAsync()
        {
            BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>
            {
                new("Reports View", "#", true)
            });

            await GetReportsViewInsight();
        }

        private async Task GetReportsViewInsight()
        {
            // The loading flag brackets the fetch so the markup can show progress, and it is
            // cleared only after either branch has finished.
            isLoading = true;
            this.Query.CompanyStatus = CompanyStatus;
            var reportDB = await DashboardClient.GetReportsViewInsight(Query);
            // On success the response is read as the typed DTO; on failure the exception result
            // goes to whichever server-side validators are set, and the null-conditional calls
            // skip any that are null.
            if (reportDB.Success)
            {
                var ret = reportDB.Response as SuccessResult<ReportsViewDto>;
                ReportsViewDto = ret.Result;
            }
            else
            {
                var ret = reportDB.Response as ExceptionResult;
                EditContextServerSideValidator?.Validate(ret);
                ServerSideValidator?.Validate(ret);
            }
            isLoading = false;
        }

        public void Back()
        {
            NavigationManager.NavigateTo($"/admin/reporting_view");
        }

        private async Task ImmediateExportCompaniesToPdf()
        {
            var authState = await AuthenticationStateProvider.GetAuthenticationStateAsync();
            var user = authState.User;
            if (user.Identity!=null && user.Identity.IsAuthenticated)
            {
                // The button stays disabled while the export is pending so a second request cannot
                // start, and it is re-enabled after either the success or the failure branch.
                SubmitButtonDisabled = true;
                Query.CompanyStatus = CompanyStatus;
                var res = await DashboardClient.ImmediateExportCompaniesToPdf(Query);
                if (res.Success)
                {
                    if (res.Response is SuccessResult<ExportApplicantsResponse> result)
                    {
                        Snackbar.Add("File printed successfully", Severity.Success);
                        // The snackbar appears before the download call, and the JavaScript
                        // function receives the file name first, then the URL.
                        await Js.InvokeVoidAsync("triggerFileDownload", result.Result.FileName, result.Result.FileUrl);
                    }
                }
                else
                {
                    var ret = res.Response as ExceptionResult;
                    ServerSideValidator.Validate(ret);
                }

                SubmitButtonDisabled = false;
            }
            else
            {
                // An unauthenticated user gets only this warning, and no export request is sent.
                Snackbar.Add(Resource.You_are_not_authenticated_to_export_this_report,
                    Severity.Warning);
            }
        }
    }
}
