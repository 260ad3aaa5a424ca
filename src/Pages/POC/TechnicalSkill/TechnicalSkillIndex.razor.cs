/*
 * Runs an admin-only page that lists technical skills in a server-paged, searchable, sortable
 * MudTable and lets the user add, edit and delete them. ServerReload turns the table's paging and
 * sort state plus the current search text into a query, calls the skill client and hands rows back
 * to the table. Filter, Add, Edit and Delete all end by asking the table to reload, so every
 * change goes back through ServerReload. Table and ServerSideValidator are dereferenced without
 * null checks, so they must be assigned before any of these methods run.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Taltelor.Application.Shared.Common;
using Taltelor.Application.Shared.TechnicalSkill;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Pages.POC.TechnicalSkill.Component;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.JSInterop;
using MudBlazor;
using Taltelor.FrontendResources;
using Microsoft.AspNetCore.Components;

namespace Taltelor.EnterpriseBlazor.Pages.POC.TechnicalSkill
{
    [Authorize(Roles = "Admin")]
    [Route("/admin/skills")]
    public partial class TechnicalSkillIndex : ComponentBase
    {
        #region Injection

        [Inject] private ISnackbar Snackbar { get; set; }

        [Inject] private IDialogService DialogService { get; set; }

        [Inject] private IBreadcrumbService BreadcrumbService { get; set; }

        [Inject] private ITechnicalSkillClient TechnicalSkillClient { get; set; }

        [Inject] private NavigationManager NavigationManager { get; set; }

        [Inject] private IJSRuntime Js { get; set; }
        #endregion
        #region "Properties"
        private string SearchString { get; set; }

        private MudTable<TechnicalSkillDto> Table { get; set; }
        private ServerSideValidator ServerSideValidator { get; set; }
        private PagedList<TechnicalSkillDto> GetAllResponse { get; set; }
        /// <summary>
        /// One query object is reused across reloads, and each field is overwritten on every call.
        /// </summary>
        private GetAllRecordInput Query { get; set; } = new GetAllRecordInput();
        #endregion
        #region "Method"
        protected override void OnInitialized()
        {

            BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>()
            {
                new BreadcrumbItem(Resource.Home, "/"),
                new BreadcrumbItem("Back", "/", false),
                new BreadcrumbItem("Area of Specialization", "#", true),
            });
        }
        /// <summary>
        /// Shaped as MudTable's server-data callback. On failure it returns an empty TableData with
        /// zero items, and the error goes to the validator instead.
        /// </summary>
        private async Task<TableData<TechnicalSkillDto>> ServerReload(TableState state)
        {
            Query.SearchText = SearchString;
            // MudBlazor pages count from zero while the query counts from one, so table page 0 is
            // sent as PageNumber 1.
            Query.PageNumber = state.Page + 1;
            Query.RowsPerPage = state.PageSize;
            // With a sort label "Name" and direction Ascending this sends "Name Ascending". With
            // no direction it sends an empty string, not null.
            Query.SortBy = state.SortDirection == SortDirection.None ? string.Empty : $"{state.SortLabel} {state.SortDirection}";
            var responseWrapper = await TechnicalSkillClient.GetAll(Query);
            var dataTable = new TableData<TechnicalSkillDto>();
            if (responseWrapper.Success)
            {
                // The Success flag decides which result type is read from Response. The page is
                // kept in GetAllResponse as well as returned.
                GetAllResponse = (responseWrapper.Response as SuccessResult<PagedList<TechnicalSkillDto>>).Result;

                dataTable = new TableData<TechnicalSkillDto>()
                {
                    TotalItems = GetAllResponse.TotalRows,
                    Items = GetAllResponse.Items
                };
            }
            else
            {
                ServerSideValidator.Validate(responseWrapper.Response as ExceptionResult);
            }
            return dataTable;
        }

        private void Filter(string searchString)
        {
            // The search text is stored first so that the ServerReload triggered by the next line
            // reads it. The reload task is not awaited here.
            SearchString = searchString;
            Table.ReloadServerData();
        }
        private async Task Add()
        {
            var options = new DialogOptions
            {
                CloseOnEscapeKey = true,
                CloseButton = true,
                MaxWidth = MaxWidth.Small,
                Position = DialogPosition.TopCenter
            };

            var dialog = DialogService.Show<CreateTechnicalSkill>("Add New", options);

            // Waits until the dialog closes, and reloads only when the user did not cancel.
            var result = await dialog.Result;

            if (!result.Canceled)
            {
                await Table.ReloadServerData();
            }
        }

        private async Task Edit(int id)
        {
            // The key "skillId" is matched by name to a parameter of the dialog component.
            var parameters = new DialogParameters { ["skillId"] = id };

            var options = new DialogOptions
            {
                CloseOnEscapeKey = true,
                CloseButton = true,
                MaxWidth = MaxWidth.Small,
                Position = DialogPosition.TopCenter
            };

            var dialog = DialogService.Show<CreateTechnicalSkill>("Edit Skill", parameters, options);

            var result = await dialog.Result;

            if (!result.Canceled)
            {
                await Table.ReloadServerData();
            }
        }

        private async Task Delete(int id)
        {
            var parameters = new DialogParameters
        {
            { "ContentText", Resource.Do_you_really_want_to_delete_this_record },
            { "ButtonText", Resource.Delete },
            { "Color", Color.Error }
        };
            var options = new DialogOptions
            {
                CloseButton = true,
                MaxWidth = MaxWidth.ExtraSmall,
            };
            // A confirmation dialog; the server delete runs only if it is not canceled.
            var dialog = DialogService.Show<DialogModal>(Resource.Delete, parameters, options);
            var result = await dialog.Result;

            if (!result.Canceled)
            {
                var responseWrapper = await TechnicalSkillClient.Delete(id);

                if (responseWrapper.Success)
                {
                    // The snackbar shows the message text returned by the server. The table
                    // reloads only after a successful delete.
                    Snackbar.Add((responseWrapper.Response as SuccessResult<string>).Result, Severity.Success);
                    await Table.ReloadServerData();
                }
                else
                {
                    ServerSideValidator.Validate(responseWrapper.Response as ExceptionResult);
                }
            }
        }
        #endregion
    }
}
