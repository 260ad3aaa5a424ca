/*
 * Admin page that either starts a new announcement, active by default, or loads an existing one by
 * route id, then submits it through the announcement client. Loading and submitting both check
 * response.Success and cast the payload to a success or exception result. Failures are handed to
 * the server-side validator; a successful save shows the returned message and goes back to the
 * announcement list.
 */
using Taltelor.Application.Shared.Announcement;
using Taltelor.EnterpriseBlazor.Helpers;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Pages.POC.Announcements
{
    [Authorize(Roles = "Super-Admin,Admin")]
    [Route("/admin/announcement/detail")]
    [Route("/admin/announcement/detail/{Id:int}")]
    public partial class CreateAnnouncement
    {
        [Parameter]
        public int Id { get; set; }

        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private IAnnouncementClient AnnouncementClient { get; set; }
        [Inject] private IBreadcrumbService BreadcrumbService { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }

        private ServerSideValidator ServerSideValidator { get; set; }
        private EditContextServerSideValidator EditContextServerSideValidator { get; set; }

        private CreateOrEditAnnouncementDto CreateOrEditAnnouncementDto { get; set; } = new();

        private bool SubmitButtonDisabled { get; set; } = false;

        protected override async Task OnInitializedAsync()
        {
            BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>
            {
                new BreadcrumbItem("Announcement", "/admin/announcements", false),
                new BreadcrumbItem("Detail", "#", true)
            });
            CreateOrEditAnnouncementDto.IsActive = true;
            // Id stays 0 when the route has no {Id:int} segment, which means create mode; for
            // example, /admin/announcement/detail/5 loads record 5 for editing.
            if (Id != 0)
            {
                var response = await this.AnnouncementClient.GetForEdit(Id);
                if (response.Success)
                {
                    var successResult = response.Response as SuccessResult<CreateOrEditAnnouncementDto>;
                    // Replaces the default DTO, so IsActive now comes from the loaded record
                    // rather than the true set above.
                    this.CreateOrEditAnnouncementDto = successResult?.Result;
                }
                else
                {
                    var erroResult = response.Response as ExceptionResult;
                    this.ServerSideValidator.Validate(erroResult);
                }
            }
        }

        private async Task SubmitForm()
        {
            // Disabled before the await so a second click cannot post again while the request is
            // pending.
            SubmitButtonDisabled = true;

            var response = await AnnouncementClient.CreateOrEdit(CreateOrEditAnnouncementDto);

            if (response.Success)
            {
                // On this call the success payload is a string, used as the snackbar text.
                var sucessrResult = response.Response as SuccessResult<string>;

                this.Snackbar.Add(sucessrResult.Result, Severity.Success);
                this.NavigationManager.NavigateTo("/admin/announcements");
            }
            else
            {
                var erroResult = response.Response as ExceptionResult;
                this.ServerSideValidator.Validate(erroResult);
                // Re-enabled only on failure, because success navigates away from the page.
                SubmitButtonDisabled = false;
            }
        }
    }
}
