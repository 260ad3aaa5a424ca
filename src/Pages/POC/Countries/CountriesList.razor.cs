/*
 * Shows administrators a server-paged, sortable and searchable MudBlazor table of countries, built
 * in C# render-tree code. The table calls ServerReload whenever it needs a page. ServerReload
 * copies the table's page, page size and sort, plus the current search text, into one reused
 * GetCountriesQuery and asks the country client for data. It then returns the rows and total
 * count, or passes the error result to the captured ServerSideValidator. Search input stores the
 * text and forces a reload, while the add, status, edit and mapping buttons navigate to other
 * client-side routes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MudBlazor;
using Taltelor.EnterpriseBlazor.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.FrontendResources;
using Taltelor.EnterpriseBlazor.Shared;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Features.POC.Countries.Queries.GetCountries;

namespace Taltelor.EnterpriseBlazor.Pages.POC.Countries
{
    /// <summary>
    /// Access is limited to users in either the Super-Admin or the Admin role.
    /// </summary>
    [Authorize(Roles = "Super-Admin,Admin")]
    [Route("/admin/countries")]
    public class CountriesList : ComponentBase
    {
        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private IDialogService DialogService { get; set; }
        [Inject] private IBreadcrumbService BreadcrumbService { get; set; }
        /// <summary>
        /// Source of country pages for ServerReload; each call returns a wrapper whose Success flag
        /// decides how its Response is read.
        /// </summary>
        [Inject] ICountryClient CountriesClient { get; set; }
        [Inject] NavigationManager NavigationManager { get; set; }

        /// <summary>
        /// Latest text typed in the toolbar search field; null until the user types, and sent as
        /// SearchText on every reload.
        /// </summary>
        private string SearchString { get; set; }
        /// <summary>
        /// Filled by the reference capture in BuildRenderTree, so FilterCountries can only call
        /// ReloadServerData after the first render.
        /// </summary>
        private MudTable<CountryItem> Table { get; set; }
        /// <summary>
        /// Filled by reference capture and given the ExceptionResult whenever a page request fails.
        /// </summary>
        private ServerSideValidator ServerSideValidator { get; set; }
        /// <summary>
        /// Holds the last successful response; a failed request leaves the previous value in place.
        /// </summary>
        private CountriesResponse CountriesResponse { get; set; }
        /// <summary>
        /// One query instance is reused for every reload, and ServerReload overwrites its search,
        /// page, page-size and sort fields each time.
        /// </summary>
        private GetCountriesQuery GetCountriesQuery { get; set; } = new GetCountriesQuery();

        protected override void OnInitialized()
        {
            // The Home crumb links to the root, while the Countries crumb points at "#" and gets
            // true as its third argument, the disabled flag of MudBlazor's BreadcrumbItem.
            BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>
            {
                new BreadcrumbItem(Resource.Home, "/", false),
                new BreadcrumbItem("Countries", "#", true)
            });
        }

        /// <summary>
        /// Called by MudTable through the ServerData delegate on first load, on paging or sorting,
        /// and on ReloadServerData. On failure it returns an empty TableData, so the table shows no
        /// rows and a total of zero.
        /// </summary>
        private async Task<TableData<CountryItem>> ServerReload(TableState state)
        {
            GetCountriesQuery.SearchText = SearchString;
            // MudTable pages are zero-based but the query is one-based: state.Page 0 becomes
            // PageNumber 1, and state.Page 2 becomes 3.
            GetCountriesQuery.PageNumber = state.Page + 1;
            GetCountriesQuery.RowsPerPage = state.PageSize;
            // Builds "label direction" from the enum name, e.g. sorting the Display Order column
            // descending gives "DisplayOrder Descending". With no sort it sends an empty string.
            GetCountriesQuery.SortBy = state.SortDirection == SortDirection.None ? string.Empty : $"{state.SortLabel} {state.SortDirection}";
            var responseWrapper = await CountriesClient.GetCountries(GetCountriesQuery);

            // Starts empty so the failure branch can return it unchanged.
            TableData<CountryItem> tableData = new TableData<CountryItem>();
            if (responseWrapper.Success)
            {
                // On success the response is read as SuccessResult<CountriesResponse>; Result
                // carries the current page of items and the overall row count.
                var successResult = responseWrapper.Response as SuccessResult<CountriesResponse>;
                CountriesResponse = successResult.Result;
                // TotalItems is the server's count of all matching rows, which lets the pager size
                // itself, while Items holds only the current page.
                tableData = new TableData<CountryItem>
                {
                    TotalItems = CountriesResponse.Countries.TotalRows,
                    Items = CountriesResponse.Countries.Items
                };
            }
            else
            {
                // On failure the response is read as ExceptionResult and handed to the validator
                // component for display.
                var exceptionResult = responseWrapper.Response as ExceptionResult;
                ServerSideValidator.Validate(exceptionResult);
            }
            return tableData;
        }

        private void FilterCountries(string searchString)
        {
            // The text is stored before reloading because ServerReload reads SearchString, not the
            // event argument.
            SearchString = searchString;
            Table.ReloadServerData();
        }
        private void AddCountry()
        {
            // forceLoad false keeps navigation client-side, without a full page reload; the same
            // holds for the other two navigations.
            NavigationManager.NavigateTo("/poc/Countries/AddCountry", forceLoad: false);
        }
        private void EditCountry(int countryId)
        {
            NavigationManager.NavigateTo($"/poc/countries/editcountry/{countryId}", forceLoad: false);
        }
        /// <summary>
        /// Opens the bank-mapping list for the given country id.
        /// </summary>
        private void MappedBankList(int countrylistId)
        {
            NavigationManager.NavigateTo($"/poc/countrybankmappings/countrynbankmappinglist/{countrylistId}", forceLoad: false);
        }

        /// <summary>
        /// Each builder needs constant sequence numbers per call site, and every nested
        /// RenderFragment starts its own numbering at 0. The validator is rendered before the table
        /// so its reference exists for ServerReload's failure branch.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ServerSideValidator>(0);
            builder.AddComponentReferenceCapture(1, value => ServerSideValidator = (ServerSideValidator)value);
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\r\n");

            builder.OpenComponent<MudTable<CountryItem>>(3);
            // Initial page size of 50, which reaches the server as state.PageSize.
            builder.AddAttribute(4, "RowsPerPage", 50);
            // Adapts ServerReload to the ServerData signature; the table's CancellationToken is
            // discarded, so requests are not cancelled.
            builder.AddAttribute(5, "ServerData", new Func<TableState, CancellationToken, Task<TableData<CountryItem>>>((s, _) => ServerReload(s)));
            builder.AddAttribute(6, "Dense", true);
            builder.AddAttribute(7, "Hover", true);
            builder.AddAttribute(8, "Bordered", true);
            builder.AddAttribute(9, "Striped", true);
            builder.AddAttribute(10, "ToolBarContent", (RenderFragment)RenderToolBar);
            builder.AddAttribute(11, "HeaderContent", (RenderFragment)RenderHeader);
            // MudTable calls this once per CountryItem in the current page, and each call forwards
            // the item to RenderRow.
            builder.AddAttribute(12, "RowTemplate", (RenderFragment<CountryItem>)(country => rowBuilder => RenderRow(rowBuilder, country)));
            builder.AddAttribute(13, "PagerContent", (RenderFragment)RenderPager);
            builder.AddComponentReferenceCapture(14, value => Table = (MudTable<CountryItem>)value);
            builder.CloseComponent();
        }

        private void RenderToolBar(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddAttribute(1, "Typo", Typo.h5);
            builder.AddAttribute(2, "Color", Color.Primary);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Countries")));
            builder.CloseComponent();

            builder.OpenComponent<MudSpacer>(4);
            builder.CloseComponent();

            builder.OpenComponent<MudTextField<string>>(5);
            // Immediate makes ValueChanged fire on each input rather than on blur, so every
            // keystroke triggers a server reload through FilterCountries.
            builder.AddAttribute(6, "Immediate", true);
            builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<string>(this, FilterCountries));
            builder.AddAttribute(8, "Placeholder", Resource.Search);
            builder.AddAttribute(9, "Adornment", Adornment.Start);
            builder.AddAttribute(10, "AdornmentIcon", Icons.Material.Filled.Search);
            builder.AddAttribute(11, "IconSize", Size.Small);
            builder.AddAttribute(12, "Class", "mt-0");
            builder.CloseComponent();

            builder.OpenComponent<MudFab>(13);
            builder.AddAttribute(14, "Style", "margin-left:20px;margin-top:10px");
            builder.AddAttribute(15, "Color", Color.Primary);
            builder.AddAttribute(16, "Size", Size.Small);
            builder.AddAttribute(17, "StartIcon", Icons.Material.Filled.Add);
            // The floating add button opens the add-country page.
            builder.AddAttribute(18, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddCountry));
            builder.CloseComponent();
        }

        private void RenderHeader(RenderTreeBuilder builder)
        {
            // Each sort label is sent verbatim in SortBy, so it must match a field name the server
            // can sort on. Header order must match the cell order in RenderRow: six sortable
            // columns, then Options, then one untitled column.
            builder.AddContent(0, SortableHeader("Flag", "Flag"));
            // Only Name starts sorted, so the first load requests "Name Ascending".
            builder.AddContent(1, SortableHeader("Name", "Name", SortDirection.Ascending));
            builder.AddContent(2, SortableHeader("ThreeLetterIsoCode", "Three Letter Code"));
            builder.AddContent(3, SortableHeader("NumaricIsoCode", "Numeric Code"));
            builder.AddContent(4, SortableHeader("DisplayOrder", "Display Order"));
            builder.AddContent(5, SortableHeader("Active", "Status"));

            // Titles the edit-button column.
            builder.OpenComponent<MudTh>(6);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(header => header.AddContent(0, Resource.Options)));
            builder.CloseComponent();

            // Empty header above the bank-mapping button column, keeping the header count equal to
            // the row's eight cells.
            builder.OpenComponent<MudTh>(8);
            builder.CloseComponent();
        }

        /// <summary>
        /// Returns a fragment for one sortable column header. InitialDirection is added only when a
        /// direction is given, so other columns keep the sort label's default and start unsorted.
        /// </summary>
        private static RenderFragment SortableHeader(string sortLabel, string title, SortDirection initialDirection = SortDirection.None) => builder =>
        {
            builder.OpenComponent<MudTh>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(header =>
            {
                header.OpenComponent<MudTableSortLabel<CountryItem>>(0);
                header.AddAttribute(1, "SortLabel", sortLabel);
                if (initialDirection != SortDirection.None)
                {
                    header.AddAttribute(2, "InitialDirection", initialDirection);
                }
                header.AddAttribute(3, "ChildContent", (RenderFragment)(label => label.AddContent(0, title)));
                header.CloseComponent();
            }));
            builder.CloseComponent();
        };

        /// <summary>
        /// Emits eight cells in header order: flag image, four text cells, status button, edit
        /// button and bank-mapping button. The button lambdas capture this row's country, so each
        /// row navigates with its own Id.
        /// </summary>
        private void RenderRow(RenderTreeBuilder builder, CountryItem country)
        {
            builder.OpenComponent<MudTd>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudImage>(0);
                cell.AddAttribute(1, "Fluid", true);
                // CountryFlag is used directly as the image source, shown at 60 pixels wide.
                cell.AddAttribute(2, "Src", country.CountryFlag);
                cell.AddAttribute(3, "Alt", "Flag");
                cell.AddAttribute(4, "Elevation", 0);
                cell.AddAttribute(5, "Class", "");
                cell.AddAttribute(6, "Width", 60);
                cell.CloseComponent();
            }));
            builder.CloseComponent();

            builder.AddContent(2, TextCell("Name", country.Name));
            builder.AddContent(3, TextCell("ThreeLetterIsoCode", country.ThreeLetterIsoCode));
            builder.AddContent(4, TextCell("NumaricIsoCode", country.NumaricIsoCode));
            builder.AddContent(5, TextCell("DisplayOrder", country.DisplayOrder));

            // The status cell is green for active and warning-coloured for inactive countries.
            // Clicking it opens the edit page rather than toggling the status in place.
            builder.OpenComponent<MudTd>(6);
            builder.AddAttribute(7, "Class", "td_country");
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudTooltip>(0);
                cell.AddAttribute(1, "Text", "Click to change Status");
                cell.AddAttribute(2, "Placement", Placement.Top);
                cell.AddAttribute(3, "Arrow", true);
                cell.AddAttribute(4, "ChildContent", (RenderFragment)(tooltip =>
                {
                    tooltip.OpenComponent<MudButtonGroup>(0);
                    tooltip.AddAttribute(1, "Color", country.Active ? Color.Success : Color.Warning);
                    tooltip.AddAttribute(2, "Variant", Variant.Text);
                    tooltip.AddAttribute(3, "ChildContent", (RenderFragment)(group =>
                    {
                        group.OpenComponent<MudButton>(0);
                        group.AddAttribute(1, "Variant", Variant.Filled);
                        group.AddAttribute(2, "Size", Size.Small);
                        group.AddAttribute(3, "Color", Color.Default);
                        group.AddAttribute(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditCountry(country.Id)));
                        group.AddAttribute(5, "ChildContent", (RenderFragment)(button => button.AddContent(0, country.Active ? "Active" : "Not Active")));
                        group.CloseComponent();
                    }));
                    tooltip.CloseComponent();
                }));
                cell.CloseComponent();
            }));
            builder.CloseComponent();

            // Edit column; the button goes to the same edit route as the status button.
            builder.OpenComponent<MudTd>(9);
            builder.AddAttribute(10, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudButtonGroup>(0);
                cell.AddAttribute(1, "Color", Color.Primary);
                cell.AddAttribute(2, "Variant", Variant.Text);
                cell.AddAttribute(3, "ChildContent", (RenderFragment)(group =>
                {
                    group.OpenComponent<MudButton>(0);
                    group.AddAttribute(1, "Variant", Variant.Filled);
                    group.AddAttribute(2, "StartIcon", Icons.Material.Filled.Edit);
                    group.AddAttribute(3, "Size", Size.Small);
                    group.AddAttribute(4, "Color", Color.Success);
                    group.AddAttribute(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditCountry(country.Id)));
                    group.AddAttribute(6, "ChildContent", (RenderFragment)(button => button.AddContent(0, "Edit")));
                    group.CloseComponent();
                }));
                cell.CloseComponent();
            }));
            builder.CloseComponent();

            // Bank-mapping column; the button has only an arrow icon, and its tooltip supplies the
            // explanation.
            builder.OpenComponent<MudTd>(11);
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudTooltip>(0);
                cell.AddAttribute(1, "Text", "Click to view Bank Mapped Countries");
                cell.AddAttribute(2, "Placement", Placement.Top);
                cell.AddAttribute(3, "Arrow", true);
                cell.AddAttribute(4, "ChildContent", (RenderFragment)(tooltip =>
                {
                    tooltip.OpenComponent<MudButtonGroup>(0);
                    tooltip.AddAttribute(1, "Color", Color.Primary);
                    tooltip.AddAttribute(2, "Variant", Variant.Text);
                    tooltip.AddAttribute(3, "ChildContent", (RenderFragment)(group =>
                    {
                        group.OpenComponent<MudButton>(0);
                        group.AddAttribute(1, "Variant", Variant.Filled);
                        group.AddAttribute(2, "StartIcon", Icons.Material.Filled.ArrowForwardIos);
                        group.AddAttribute(3, "Size", Size.Medium);
                        group.AddAttribute(4, "Color", Color.Success);
                        group.AddAttribute(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MappedBankList(country.Id)));
                        group.CloseComponent();
                    }));
                    tooltip.CloseComponent();
                }));
                cell.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Returns a fragment for one plain cell; value is an object so strings and numbers share
        /// one helper, and DataLabel labels the cell when MudTable switches to its stacked
        /// small-screen layout.
        /// </summary>
        private static RenderFragment TextCell(string dataLabel, object value) => builder =>
        {
            builder.OpenComponent<MudTd>(0);
            builder.AddAttribute(1, "DataLabel", dataLabel);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, value)));
            builder.CloseComponent();
        };

        /// <summary>
        /// Pager whose rows-per-page caption comes from the shared resource strings.
        /// </summary>
        private void RenderPager(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTablePager>(0);
            builder.AddAttribute(1, "RowsPerPageString", Resource.Rows_Per_Page);
            builder.CloseComponent();
        }
    }
}
