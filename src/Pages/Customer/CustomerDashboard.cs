/*
 * Renders the customer dashboard at /cs/dashboard for users in the Company role, building its
 * render tree in C# rather than from markup. On initialization it sets one breadcrumb, fetches the
 * customer insights through the dashboard client and, on success, copies ten of the DTO's values
 * into two five-item DataItem arrays. BuildRenderTree nests a grid that hands off to BuildCards,
 * which places BuildStatusCard (a bar chart over completion), BuildComponentsCard (a pie chart
 * over Components), CompanyCard and ApplicantAnnouncements. Both charts read the arrays and the
 * colorScheme field on each render, so they draw whatever the initialization step loaded.
 */
using Taltelor.Application.Shared.Dashboard;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Radzen.Blazor;

namespace Taltelor.EnterpriseBlazor.Pages.Customer
{
    [Authorize(Roles = "Company")]
    [Layout(typeof(Shared.CustomerLayout))]
    [Route("/cs/dashboard")]
    public class CustomerDashboard : ComponentBase
    {
        [Inject] private IBreadcrumbService? BreadcrumbService { get; set; }
        [Inject] private IDashboardClient? DashboardClient { get; set; }

        /// <summary>
        /// Starts as an empty DTO so that reads of Insights before or without a successful load do
        /// not hit null; it is replaced only when the insights call succeeds.
        /// </summary>
        public CustomerDashboardDto Insights = new CustomerDashboardDto();
        private bool isLoading = false;
        IEnumerable<ColorScheme> colorSchemes = Enum.GetValues(typeof(ColorScheme)).Cast<ColorScheme>();
        /// <summary>
        /// Passed to both RadzenChart components, so changing this one value recolours the bar and
        /// the pie chart together.
        /// </summary>
        ColorScheme colorScheme = ColorScheme.Monochrome;

        /// <summary>
        /// Both arrays start empty and keep that state when the insights call fails, in which case
        /// the charts render with no bars or slices.
        /// </summary>
        DataItem[] completion = Array.Empty<DataItem>();
        DataItem[] Components = Array.Empty<DataItem>();
        private DateTime startDate;
        private DateTime endDate;

        /// <summary>
        /// Runs once before the first render; the await on the dashboard client lets Blazor render
        /// with empty chart data while the request is in flight.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // First day of the current month; adding one month and subtracting a day then gives
            // that month's last day, so a 30-day month yields the 30th and February yields the
            // 28th or 29th.
            startDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            endDate = startDate.AddMonths(1).AddDays(-1);
            BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>
            {
                new BreadcrumbItem("Dashboard", href: "/dashboard", disabled: true)
            });
            HttpResponseWrapper<object> response = await DashboardClient.GetDashboardInsightsForCustomer();

            if (response.Success)
            {
                // The wrapper carries its payload as object, so it is read back as the typed
                // success result before its Result is used.
                var result = response.Response as SuccessResult<CustomerDashboardDto>;
                Insights = result.Result;
                // Each DataItem pairs a chart label with one DTO value; the bar chart's axis runs
                // from 0 to 1, so these values are drawn as fractions of completion.
                completion = new DataItem[]
                {
                    new DataItem { Category = "General Info", Value = Insights.GeneralInformation },
                    new DataItem { Category = "Shareholders", Value = Insights.ShareHolders },
                    new DataItem { Category = "Management", Value = Insights.Teams },
                    new DataItem { Category = "Job History", Value = Insights.JobHistories },
                    new DataItem { Category = "Documents", Value = Insights.Attachments },
                };

                // Same five labels in the same order as completion, so the pie slices and the bars
                // line up category for category.
                Components = new DataItem[]
                  {
                    new DataItem { Category = "General Info", Value = Insights.ComponentGeneralInformation },
                    new DataItem { Category = "Shareholders", Value = Insights.ComponentShareHolders },
                    new DataItem { Category = "Management", Value = Insights.ComponentTeams },
                    new DataItem { Category = "Job History", Value = Insights.ComponentJobHistories },
                    new DataItem { Category = "Documents", Value = Insights.ComponentAttachments },
                  };
            }
            isLoading = true;
        }


        /// <summary>
        /// The cast unboxes, so it only succeeds when the chart passes the tick value as a boxed
        /// double; "P0" multiplies by 100 and drops decimals, so 0.75 shows as 75% in a culture
        /// such as en-US.
        /// </summary>
        string FormatAsPercent(object value)
        {
            return ((double)value).ToString("P0");
        }

        /// <summary>
        /// Sequence numbers are fixed per call site and rise through this method and its helpers
        /// (0–9 here, 10–13 and 55–103 in BuildCards, 14–54 in BuildStatusCard, 60–91 in
        /// BuildComponentsCard), so Blazor's diff can match each frame across renders; a new
        /// element needs its own constant number.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The style block shrinks the Radzen axis text for both charts on this page;
            // AddMarkupContent inserts it as raw HTML.
            builder.AddMarkupContent(0, "<style>\r\n    .rz-axis {\r\n        font-size: 12px !important;\r\n    }\r\n</style>\r\n\r\n");
            builder.OpenComponent<MudGrid>(1);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(3);
                grid.AddAttribute(4, "md", 12);
                grid.AddAttribute(5, "xs", 12);
                grid.AddAttribute(6, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudGrid>(7);
                    item.AddAttribute(8, "Spacing", 1);
                    item.AddAttribute(9, "ChildContent", (RenderFragment)BuildCards);
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// On medium and wider screens the four items form two rows of 12 columns (6 + 6, then 8 +
        /// 4); on extra-small screens xs 12 stacks every item at full width.
        /// </summary>
        private void BuildCards(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudItem>(10);
            builder.AddAttribute(11, "md", 6);
            builder.AddAttribute(12, "xs", 12);
            builder.AddAttribute(13, "ChildContent", (RenderFragment)BuildStatusCard);
            builder.CloseComponent();
            builder.AddMarkupContent(55, "\r\n            ");
            builder.OpenComponent<MudItem>(56);
            builder.AddAttribute(57, "md", 6);
            builder.AddAttribute(58, "xs", 12);
            builder.AddAttribute(59, "ChildContent", (RenderFragment)BuildComponentsCard);
            builder.CloseComponent();
            builder.AddMarkupContent(92, "\r\n            ");
            builder.OpenComponent<MudItem>(93);
            builder.AddAttribute(94, "md", 8);
            builder.AddAttribute(95, "xs", 12);
            builder.AddAttribute(96, "ChildContent", (RenderFragment)(item =>
            {
                // CompanyCard is opened with no parameters and gets its data on its own.
                item.OpenComponent<CompanyCard>(97);
                item.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(98, "\r\n            ");
            builder.OpenComponent<MudItem>(99);
            builder.AddAttribute(100, "xs", 12);
            builder.AddAttribute(101, "md", 4);
            builder.AddAttribute(102, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<ApplicantAnnouncements>(103);
                item.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Wraps the bar chart in an outlined paper with a bold subtitle; the chart's content comes
        /// from BuildStatusChart.
        /// </summary>
        private void BuildStatusCard(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudPaper>(14);
            builder.AddAttribute(15, "Outlined", true);
            builder.AddAttribute(16, "Class", "px-7 py-6");
            builder.AddAttribute(17, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenComponent<MudText>(18);
                paper.AddAttribute(19, "Typo", Typo.subtitle2);
                paper.AddAttribute(20, "Class", "poppins-bold");
                paper.AddAttribute(21, "ChildContent", (RenderFragment)(text => text.AddContent(22, "Application Status")));
                paper.CloseComponent();
                paper.AddMarkupContent(23, "\r\n                    ");
                paper.OpenComponent<RadzenChart>(24);
                paper.AddAttribute(25, "ColorScheme", colorScheme);
                paper.AddAttribute(26, "Style", "");
                paper.AddAttribute(27, "ChildContent", (RenderFragment)BuildStatusChart);
                paper.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Draws completion as bars with value labels and the legend hidden, using a percentage
        /// value axis.
        /// </summary>
        private void BuildStatusChart(RenderTreeBuilder builder)
        {
            builder.OpenComponent<RadzenBarSeries<DataItem>>(28);
            builder.AddAttribute(29, "Data", completion);
            // CategoryProperty and ValueProperty name DataItem's properties by string, so renaming
            // those properties breaks the chart without a compile error.
            builder.AddAttribute(30, "CategoryProperty", "Category");
            builder.AddAttribute(31, "Title", "Completed");
            builder.AddAttribute(32, "LineType", LineType.Dashed);
            builder.AddAttribute(33, "ValueProperty", "Value");
            builder.AddAttribute(34, "ChildContent", (RenderFragment)(series =>
            {
                series.OpenComponent<RadzenSeriesDataLabels>(35);
                series.AddAttribute(36, "Visible", false);
                series.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(37, "\r\n                        ");
            builder.OpenComponent<RadzenValueAxis>(38);
            // Min 0 and Max 1 fix the axis to a 0–100% range instead of scaling it to the data,
            // and FormatAsPercent turns each tick into a percentage label.
            builder.AddAttribute(39, "Formatter", new Func<object, string>(FormatAsPercent));
            builder.AddAttribute(40, "Max", 1);
            builder.AddAttribute(41, "Min", 0);
            builder.AddAttribute(42, "ChildContent", (RenderFragment)(axis =>
            {
                axis.OpenComponent<RadzenGridLines>(43);
                axis.AddAttribute(44, "Visible", true);
                axis.CloseComponent();
                axis.AddMarkupContent(45, "\r\n                            ");
                axis.OpenComponent<RadzenAxisTitle>(46);
                axis.AddAttribute(47, "Text", "Registration Completion(%)");
                axis.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(48, "\r\n                        ");
            builder.OpenComponent<RadzenBarOptions>(49);
            // Rounds the bar corners with a radius of 5 and sets each bar's height to 20.
            builder.AddAttribute(50, "Radius", 5d);
            builder.AddAttribute(51, "Height", (double?)20);
            builder.CloseComponent();
            builder.AddMarkupContent(52, "\r\n                        ");
            builder.OpenComponent<RadzenLegend>(53);
            builder.AddAttribute(54, "Visible", false);
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds the second card: a pie chart over Components with visible data labels and the
        /// same colour scheme as the bar chart.
        /// </summary>
        private void BuildComponentsCard(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudPaper>(60);
            builder.AddAttribute(61, "Outlined", true);
            builder.AddAttribute(62, "Class", "px-7 py-6");
            builder.AddAttribute(63, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenComponent<MudText>(64);
                paper.AddAttribute(65, "Typo", Typo.subtitle2);
                paper.AddAttribute(66, "Class", "poppins-bold");
                paper.AddAttribute(67, "ChildContent", (RenderFragment)(text => text.AddContent(68, "Application Components")));
                paper.CloseComponent();
                paper.AddMarkupContent(69, "\r\n                    ");
                paper.OpenComponent<RadzenChart>(70);
                paper.AddAttribute(71, "ColorScheme", colorScheme);
                paper.AddAttribute(72, "ChildContent", (RenderFragment)(chart =>
                {
                    chart.OpenComponent<RadzenPieSeries<DataItem>>(73);
                    chart.AddAttribute(74, "Data", Components);
                    chart.AddAttribute(75, "Title", "Revenue");
                    chart.AddAttribute(76, "CategoryProperty", "Category");
                    chart.AddAttribute(77, "ValueProperty", "Value");
                    chart.AddAttribute(78, "ChildContent", (RenderFragment)(series =>
                    {
                        series.OpenComponent<RadzenSeriesDataLabels>(79);
                        series.AddAttribute(80, "Visible", true);
                        series.CloseComponent();
                    }));
                    chart.CloseComponent();
                    chart.AddMarkupContent(81, "\r\n                        ");
                    chart.OpenComponent<RadzenValueAxis>(82);
                    // Uses the same percentage formatter and the same 0–1 range as the bar chart's
                    // value axis.
                    chart.AddAttribute(83, "Formatter", new Func<object, string>(FormatAsPercent));
                    chart.AddAttribute(84, "Max", 1);
                    chart.AddAttribute(85, "Min", 0);
                    chart.AddAttribute(86, "ChildContent", (RenderFragment)(axis =>
                    {
                        axis.OpenComponent<RadzenGridLines>(87);
                        axis.AddAttribute(88, "Visible", false);
                        axis.CloseComponent();
                        axis.AddMarkupContent(89, "\r\n                            ");
                        axis.OpenComponent<RadzenAxisTitle>(90);
                        axis.AddAttribute(91, "Text", "Application Components");
                        axis.CloseComponent();
                    }));
                    chart.CloseComponent();
                }));
                paper.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }



    /// <summary>
    /// One chart point: Category is the label on the axis or slice and Value is the plotted number;
    /// both charts find these properties by name.
    /// </summary>
    public class DataItem
    {
        public string Category { get; set; }
        public double Value { get; set; }
    }
}
