/*
 * Blazor dashboard page at /dashboard that loads application statistics for an optional date range
 * and draws them as two Radzen charts inside a MudBlazor layout built by hand in BuildRenderTree.
 * On initialization it sets the breadcrumb, awaits the cascaded authentication state and calls
 * GetDashboardInsights. That method copies StartDate and EndDate into Query, calls the dashboard
 * client and turns the result into the AppStatus and ServiceCategory arrays that the chart helpers
 * read. The date pickers only update StartDate and EndDate, and the Submit button reruns
 * GetDashboardInsights with them. The user's roles decide which status columns appear and which
 * CompaniesForCertificate list is rendered below the charts, while isLoading switches each chart
 * slot between a skeleton and the chart.
 */
namespace Taltelor.EnterpriseBlazor.Pages.DashboardIndex
{
    using Taltelor.Application.Shared.Common;
    using Taltelor.Application.Shared.Dashboard;
    using Taltelor.EnterpriseBlazor.Helpers;
    using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
    using Taltelor.EnterpriseBlazor.Models;
    using Taltelor.EnterpriseBlazor.Pages.Customer;
    using Taltelor.EnterpriseBlazor.Pages.DashboardIndex.Component;
    using Taltelor.EnterpriseBlazor.Services;
    using Taltelor.EnterpriseBlazor.Shared;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Authorization;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using MudBlazor;
    using Radzen.Blazor;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading.Tasks;

    /// <summary>
    /// Only users in at least one of these four roles reach the page; the same role names are
    /// tested again below to shape the charts and lists.
    /// </summary>
    [Authorize(Roles = "Super-Admin,Admin,Approver,Validator")]
    [Route("/dashboard")]
    public class AdminDashboard : ComponentBase
    {
        #region property

        [CascadingParameter]
        private Task<AuthenticationState> authenticationState { get; set; }
        /// <summary>
        /// Starts as a principal with no identity, so every IsInRole check in BuildRenderTree
        /// returns false until OnInitializedAsync replaces it with the cascaded state.
        /// </summary>
        private AuthenticationState authState { get; set; } = new(new System.Security.Claims.ClaimsPrincipal());

        /// <summary>
        /// Gives the component an object before any response arrives; GetDashboardInsights replaces
        /// it only on a successful response.
        /// </summary>
        public AdminDashboardDto Insights = new();
        /// <summary>
        /// True once a fetch has finished: GetDashboardInsights sets it false at its start and true
        /// at its end, and BuildRenderTree shows charts when it is true and skeletons when it is
        /// false.
        /// </summary>
        private bool isLoading = false;

        #endregion property

        #region injection declaration

        [Inject]
        private IDashboardClient DashboardClient { get; set; }

        [Inject]
        private IBreadcrumbService BreadcrumbService { get; set; }

        #endregion injection declaration

        #region object declaration

        /// <summary>
        /// Used with ?. on the failure path, so errors are passed to it only when a reference has
        /// been set.
        /// </summary>
        private EditContextServerSideValidator EditContextServerSideValidator { get; set; }
        /// <summary>
        /// Assigned by the component reference capture in BuildRenderTree, so it stays null until
        /// that validator has been rendered once.
        /// </summary>
        private ServerSideValidator ServerSideValidator { get; set; }
        /// <summary>
        /// Request object reused by every fetch; GetDashboardInsights overwrites its StartDate and
        /// EndDate from the properties below before sending it.
        /// </summary>
        private GetAllRecordInput Query { get; set; } = new();

        #endregion object declaration

        #region variable declaration

        public bool _isPanelExpanded { get; set; }
        public bool SubmitButtonDisabled { get; set; }
        /// <summary>
        /// Holds the last range passed to FilterCompanyByDropdown; ClearFilters sets it to null.
        /// </summary>
        private DateRange _dateRange = new();

        /// <summary>
        /// Null leaves that side of the range unset; the pickers write these and
        /// GetDashboardInsights copies them into Query.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }

        #endregion variable declaration

        #region Radzen var

        private IEnumerable<ColorScheme> colorSchemes = Enum.GetValues(typeof(ColorScheme)).Cast<ColorScheme>();
        private ColorScheme colorScheme = ColorScheme.Pastel;
        /// <summary>
        /// Empty until a successful fetch, so the series bound to these show no bars or slices
        /// instead of receiving null.
        /// </summary>
        DataItem[] AppStatus = Array.Empty<DataItem>();
        DataItem[] ServiceCategory = Array.Empty<DataItem>();

        #endregion Radzen var

        #region methods

        /// <summary>
        /// On init.
        /// </summary>
        protected async override Task OnInitializedAsync()
        {
            // Replaces the breadcrumb trail with a single, disabled entry for this page.
            BreadcrumbService.SetBreadcrumbItems(new System.Collections.Generic.List<BreadcrumbItem>
            {
                new("Dashboard", "/dashboard", disabled: true)
            });

            // Awaited before the fetch because GetDashboardInsights picks the status columns from
            // the roles in authState.
            authState = await authenticationState;
            _isPanelExpanded = false;
            await GetDashboardInsights();
        }

        /// <summary>
        /// Get dashboard insights
        /// </summary>
        private async Task GetDashboardInsights()
        {
            // Puts both chart slots back into skeleton state for the duration of the request.
            isLoading = false;
            Query.StartDate = StartDate;
            // A null date is copied as null, so the request carries no bound on that side.
            Query.EndDate = EndDate;

            var response = await DashboardClient.GetDashboardInsights(Query);
            if (response.Success)
            {
                var result = response.Response as SuccessResult<AdminDashboardDto>;
                Insights = result.Result;

                // The three role checks are separate ifs, not else-if, so for a user with several
                // roles the last matching block wins; someone in both Admin and Validator ends
                // with only the Approved and Certified columns.
                if (authState.User.IsInRole("Admin") || authState.User.IsInRole("Super-Admin"))
                {
                    AppStatus = new DataItem[]
                    {
                        new DataItem{Category = "Confirmed", Value = Insights.ConfirmedCompanies},
                        new DataItem{Category = "Awaiting", Value = Insights.AwaitingCompanies},
                        new DataItem{Category = "Pending", Value = Insights.PendingCompanies},
                        new DataItem{Category = "Rejected", Value = Insights.RejectedCompanies},
                        new DataItem{Category = "Approved", Value = Insights.ApprovedCompanies},
                        new DataItem{Category = "Certified", Value = Insights.CertifiedCompanies},
                    };
                }
                if (authState.User.IsInRole("Approver"))
                {
                    AppStatus = new DataItem[]
                    {
                        new DataItem{Category = "Confirmed", Value = Insights.ConfirmedCompanies},
                        new DataItem{Category = "Approved", Value = Insights.ApprovedCompanies},
                        new DataItem{Category = "Rejected", Value = Insights.RejectedCompanies},
                        new DataItem{Category = "Certified", Value = Insights.CertifiedCompanies},
                    };
                }
                if (authState.User.IsInRole("Validator"))
                {
                    AppStatus = new DataItem[]
                    {
                        new DataItem{Category = "Approved", Value = Insights.ApprovedCompanies},
                        new DataItem{Category = "Certified", Value = Insights.CertifiedCompanies},
                    };
                }

                #region services chart data

                // One pie entry per category, in the DTO's order; an empty category list yields an
                // empty array and an empty pie.
                ServiceCategory = new DataItem[Insights.ServicesCategories.Count];

                for (int i = 0; i < Insights.ServicesCategories.Count; i++)
                {
                    ServiceCategory[i] = new DataItem
                    {
                        Category = Insights.ServicesCategories[i].ServiceCatgory,
                        Value = Insights.ServicesCategories[i].ServiceCount
                    };
                }

                #endregion services chart data
            }
            else
            {
                // On failure the error result goes to whichever validators are referenced, and the
                // chart arrays keep their previous contents.
                var exceptionResult = response.Response as ExceptionResult;
                EditContextServerSideValidator?.Validate(exceptionResult);
                ServerSideValidator?.Validate(exceptionResult);
            }

            // Reached on both success and failure, so after a failed fetch the charts render with
            // the arrays from the last successful fetch, or empty arrays if none succeeded.
            isLoading = true;
        }

        /// <summary>
        /// Filter insights by the selected date range
        /// </summary>
        private async void FilterCompanyByDropdown(DateRange dateRange)
        {
            // Takes both dates from the range; a null range clears both, so the next request is
            // unbounded.
            _dateRange = dateRange;
            StartDate = dateRange?.Start;
            EndDate = dateRange?.End;
            await GetDashboardInsights();
            // Requests a rerender so the charts pick up the arrays filled by the awaited fetch.
            StateHasChanged();
        }

        /// <summary>
        /// Clear all applied filters.
        /// </summary>
        private async Task ClearFilters()
        {
            // Clears the range and both dates, rerenders so the pickers show empty, and then
            // fetches with no date bounds.
            _dateRange = null;
            StartDate = null;
            EndDate = null;
            StateHasChanged();
            await GetDashboardInsights();
        }

        /// <summary>
        /// Value-axis formatter for both charts; the cast requires the axis value to arrive boxed
        /// as a double.
        /// </summary>
        string FormatAsNumber(object value)
        {
            return ((double)value).ToString("");
        }

        #endregion methods


        #region custom date picker

        private Task SetStartDate(DateTime? value)
        {
            // A null from the picker is ignored, so clearing the picker leaves the previous start
            // date in place; nothing is fetched here, only the Submit button does that.
            if (value != null)
            {
                StartDate = value;
            }

            return Task.CompletedTask;
        }

        private Task SetEndDate(DateTime? value)
        {
            // Same rule as SetStartDate: a null value leaves the previous end date in place.
            if (value != null)
            {
                EndDate = value;
            }

            return Task.CompletedTask;
        }
        #endregion custom date picker

        #region layout

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The capture assigns the rendered validator to ServerSideValidator so the failure
            // path in GetDashboardInsights can reach it.
            builder.OpenComponent<ServerSideValidator>(53);
            builder.AddComponentReferenceCapture(54, value => ServerSideValidator = (ServerSideValidator)value);
            builder.CloseComponent();

            // Filter bar: two date picker cells and a Submit button in one outlined paper.
            builder.OpenComponent<MudPaper>(0);
            builder.AddAttribute(1, "Class", "mb-2");
            builder.AddAttribute(2, "Elevation", 0);
            builder.AddAttribute(3, "Outlined", true);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenComponent<MudGrid>(5);
                paper.AddAttribute(6, "Class", "px-3 py-2");
                paper.AddAttribute(7, "ChildContent", (RenderFragment)(grid =>
                {
                    // Each helper call sits in its own region, which gives the helper's sequence
                    // numbers, restarting at 0, their own scope so they don't clash with this
                    // method's numbers or with each other.
                    grid.OpenRegion(8);
                    RenderDatePicker(grid, "Start Date", StartDate, SetStartDate);
                    grid.CloseRegion();

                    grid.OpenRegion(9);
                    RenderDatePicker(grid, "End Date", EndDate, SetEndDate);
                    grid.CloseRegion();

                    grid.OpenComponent<MudItem>(10);
                    grid.AddAttribute(11, "md", 1);
                    grid.AddAttribute(12, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudButton>(13);
                        item.AddAttribute(14, "ButtonType", ButtonType.Submit);
                        item.AddAttribute(15, "Style", "margin-top : 2px; height : 40px");
                        // Reruns the fetch with whatever dates the pickers last set; because the
                        // callback targets this component, it rerenders after the fetch completes.
                        item.AddAttribute(16, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GetDashboardInsights));
                        item.AddAttribute(17, "Variant", Variant.Filled);
                        item.AddAttribute(18, "Color", Color.Success);
                        item.AddAttribute(19, "FullWidth", false);
                        item.AddAttribute(20, "ChildContent", (RenderFragment)(button => button.AddContent(21, "Submit")));
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();
                }));
                paper.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudGrid>(30);
            builder.AddAttribute(31, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(32);
                grid.AddAttribute(33, "xs", 12);
                grid.AddAttribute(34, "sm", 12);
                grid.AddAttribute(35, "md", 12);
                grid.AddAttribute(36, "ChildContent", (RenderFragment)(item =>
                {
                    // Chooses per render between the status chart and a rectangle skeleton, based
                    // on isLoading.
                    if (isLoading)
                    {
                        item.OpenRegion(37);
                        RenderChartPaper(item, "Applications by status", RenderStatusChart);
                        item.CloseRegion();
                    }
                    else
                    {
                        item.OpenRegion(38);
                        RenderSkeleton(item, SkeletonType.Rectangle);
                        item.CloseRegion();
                    }
                }));
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(40);
                grid.AddAttribute(41, "xs", 12);
                grid.AddAttribute(42, "sm", 12);
                grid.AddAttribute(43, "md", 12);
                grid.AddAttribute(44, "ChildContent", (RenderFragment)(item =>
                {
                    // Same switch for the category chart, with a circle skeleton matching the pie
                    // shape.
                    if (isLoading)
                    {
                        item.OpenRegion(45);
                        RenderChartPaper(item, "Applications by category", RenderCategoryChart);
                        item.CloseRegion();
                    }
                    else
                    {
                        item.OpenRegion(46);
                        RenderSkeleton(item, SkeletonType.Circle);
                        item.CloseRegion();
                    }
                }));
                grid.CloseComponent();

                // Like the checks in GetDashboardInsights these are independent, so a user with
                // several roles gets one list per matching role; Approver plus Validator shows
                // both the confirmed and approved lists.
                if (authState.User.IsInRole("Admin") || authState.User.IsInRole("Super-Admin"))
                {
                    grid.OpenRegion(50);
                    RenderCompaniesForCertificate(grid, "awaiting");
                    grid.CloseRegion();
                }
                if (authState.User.IsInRole("Approver"))
                {
                    grid.OpenRegion(51);
                    RenderCompaniesForCertificate(grid, "confirmed");
                    grid.CloseRegion();
                }
                if (authState.User.IsInRole("Validator"))
                {
                    grid.OpenRegion(52);
                    RenderCompaniesForCertificate(grid, "approved");
                    grid.CloseRegion();
                }
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Picker cell shared by both dates; the callback is wrapped with EventCallback.Factory
        /// against this component, so it rerenders with the new date after the callback runs.
        /// </summary>
        private void RenderDatePicker(RenderTreeBuilder builder, string label, DateTime? date, Func<DateTime?, Task> dateChanged)
        {
            builder.OpenComponent<MudItem>(0);
            builder.AddAttribute(1, "md", 3);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudDatePicker>(3);
                item.AddAttribute(4, "Margin", Margin.Dense);
                item.AddAttribute(5, "Label", label);
                item.AddAttribute(6, "Variant", Variant.Outlined);
                item.AddAttribute(7, "OpenTo", OpenTo.Date);
                item.AddAttribute(8, "Date", date);
                item.AddAttribute(9, "DateChanged", EventCallback.Factory.Create(this, dateChanged));
                item.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Titled card around a RadzenChart; chartContent becomes the chart's ChildContent, so the
        /// series, axes and legends it adds belong to that chart and use colorScheme.
        /// </summary>
        private void RenderChartPaper(RenderTreeBuilder builder, string title, RenderFragment chartContent)
        {
            builder.OpenComponent<MudPaper>(0);
            builder.AddAttribute(1, "Outlined", true);
            builder.AddAttribute(2, "Class", "px-7 py-6");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenComponent<MudText>(4);
                paper.AddAttribute(5, "Typo", Typo.subtitle2);
                paper.AddAttribute(6, "Class", "poppins-bold");
                paper.AddAttribute(7, "ChildContent", (RenderFragment)(text => text.AddContent(8, title)));
                paper.CloseComponent();

                paper.OpenComponent<RadzenChart>(9);
                paper.AddAttribute(10, "ColorScheme", colorScheme);
                paper.AddAttribute(11, "ChildContent", chartContent);
                paper.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Column chart with one bar per AppStatus entry, labelled by Category and sized by Value,
        /// with the legend hidden and values shown on the bars.
        /// </summary>
        private void RenderStatusChart(RenderTreeBuilder chart)
        {
            chart.OpenComponent<RadzenColumnSeries<DataItem>>(0);
            chart.AddAttribute(1, "Data", AppStatus);
            chart.AddAttribute(2, "CategoryProperty", "Category");
            chart.AddAttribute(3, "Title", "Total");
            chart.AddAttribute(4, "ValueProperty", "Value");
            chart.AddAttribute(5, "ChildContent", (RenderFragment)RenderDataLabels);
            chart.CloseComponent();

            chart.OpenComponent<RadzenLegend>(6);
            chart.AddAttribute(7, "Visible", false);
            chart.CloseComponent();

            chart.OpenComponent<RadzenValueAxis>(8);
            chart.AddAttribute(9, "Formatter", new Func<object, string>(FormatAsNumber));
            chart.AddAttribute(10, "ChildContent", (RenderFragment)(axis => RenderAxisContent(axis, "Applications Details")));
            chart.CloseComponent();
        }

        /// <summary>
        /// Pie chart over ServiceCategory, with the same data labels and number formatter as the
        /// status chart.
        /// </summary>
        private void RenderCategoryChart(RenderTreeBuilder chart)
        {
            chart.OpenComponent<RadzenPieSeries<DataItem>>(0);
            chart.AddAttribute(1, "Data", ServiceCategory);
            chart.AddAttribute(2, "Title", "Total");
            chart.AddAttribute(3, "CategoryProperty", "Category");
            chart.AddAttribute(4, "ValueProperty", "Value");
            chart.AddAttribute(5, "ChildContent", (RenderFragment)RenderDataLabels);
            chart.CloseComponent();

            chart.OpenComponent<RadzenValueAxis>(6);
            chart.AddAttribute(7, "Formatter", new Func<object, string>(FormatAsNumber));
            chart.AddAttribute(8, "ChildContent", (RenderFragment)(axis => RenderAxisContent(axis, "Certificates Details")));
            chart.CloseComponent();

            chart.OpenComponent<RadzenLegend>(9);
            chart.AddAttribute(10, "Visible", false);
            chart.CloseComponent();

            chart.OpenComponent<RadzenLegend>(11);
            chart.AddAttribute(12, "Position", LegendPosition.Right);
            chart.CloseComponent();
        }

        /// <summary>
        /// Turns on per-point value labels; used as ChildContent by both series.
        /// </summary>
        private static void RenderDataLabels(RenderTreeBuilder series)
        {
            series.OpenComponent<RadzenSeriesDataLabels>(0);
            series.AddAttribute(1, "Visible", true);
            series.CloseComponent();
        }

        private static void RenderAxisContent(RenderTreeBuilder axis, string title)
        {
            axis.OpenComponent<RadzenGridLines>(0);
            axis.AddAttribute(1, "Visible", false);
            axis.CloseComponent();

            axis.OpenComponent<RadzenAxisTitle>(2);
            axis.AddAttribute(3, "Text", title);
            axis.CloseComponent();
        }

        /// <summary>
        /// Fixed 250px placeholder card shown in a chart slot while isLoading is false.
        /// </summary>
        private static void RenderSkeleton(RenderTreeBuilder builder, SkeletonType skeletonType)
        {
            builder.OpenComponent<MudCard>(0);
            builder.AddAttribute(1, "Class", "rounded-0 text-center");
            builder.AddAttribute(2, "Elevation", 1);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudCardContent>(4);
                card.AddAttribute(5, "Class", "text-center d-flex justify-center align-content-center text-center");
                card.AddAttribute(6, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<MudSkeleton>(7);
                    content.AddAttribute(8, "SkeletonType", skeletonType);
                    content.AddAttribute(9, "Class", "");
                    content.AddAttribute(10, "Width", "250px");
                    content.AddAttribute(11, "Height", "250px");
                    content.CloseComponent();
                }));
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Full-width row hosting CompaniesForCertificate, passing the status string chosen by the
        /// role check in BuildRenderTree.
        /// </summary>
        private static void RenderCompaniesForCertificate(RenderTreeBuilder builder, string appStatus)
        {
            builder.OpenComponent<MudItem>(0);
            builder.AddAttribute(1, "md", 12);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<CompaniesForCertificate>(3);
                item.AddAttribute(4, "AppStatus", appStatus);
                item.CloseComponent();
            }));
            builder.CloseComponent();
        }

        #endregion layout
    }
}
