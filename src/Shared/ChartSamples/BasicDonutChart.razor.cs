/*
 * Renders a card with a header and a donut chart of six application status counts taken from the
 * Insights parameter, or an icon with "No Data" text when all six counts are zero. OnParametersSet
 * copies the counts into Data in the same order as Labels and sets the header text to the first
 * status. Clicking a chart segment replaces that text with the chosen label and its count.
 * BuildRenderTree emits a style block and then a paper whose content BuildPaperContent builds from
 * the current Data, Labels and balance on each render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Shared.ChartSamples;

public class BasicDonutChart : ComponentBase
{
    /// <summary>
    /// Emitted as raw markup before the paper on every render. It removes the top margin and
    /// vertical padding of the chart legend, and because the selectors are not scoped it reaches
    /// every MudChart on the page.
    /// </summary>
    private const string LegendStyle =
        "<style>\r\n" +
        "    .mud-chart.mud-chart-legend-bottom .mud-chart-legend {\r\n" +
        "        margin-top: 0px !important;\r\n" +
        "    }\r\n" +
        "    .mud-chart .mud-chart-legend {\r\n" +
        "        padding: 0px 0 !important;\r\n" +
        "    }\r\n" +
        "</style>\r\n\r\n";

    /// <summary>
    /// Inline icon for the empty state, drawn at the full width and 80% of the height of its
    /// container.
    /// </summary>
    private const string NoDataIcon =
        "<svg class=\"svg-icon\" style=\"width: 100%; height: 80%;vertical-align: middle;fill: currentColor;overflow: hidden;\" viewBox=\"0 0 1024 1024\" version=\"1.1\" xmlns=\"http://www.w3.org/2000/svg\">" +
        "<path d=\"M996.449524 415.890286v4.144762c0 16.62781-12.434286 29.062095-29.037714 29.062095H846.994286c-16.603429 0-33.206857-12.434286-41.520762-29.062095v-4.144762c-29.062095-95.47581-107.934476-170.179048-203.410286-199.265524h-4.144762c-16.603429-4.144762-29.062095-20.72381-29.062095-41.496381V46.445714c4.144762-16.62781 16.603429-24.917333 33.206857-20.772571 199.265524 37.376 357.010286 195.120762 394.361905 390.217143z m-24.892953 157.744762c-20.74819 249.07581-228.327619 444.196571-481.54819 444.196571C220.184381 1021.976381 0.170667 806.107429 0.170667 536.283429c0-253.220571 199.241143-460.8 448.316952-481.52381 20.772571 0 37.376 12.434286 41.520762 33.182476v107.934476c0 20.74819-16.603429 37.351619-37.351619 41.520762-149.455238 16.579048-265.679238 145.310476-265.679238 303.055238 0 170.179048 132.827429 303.030857 303.030857 303.030858 157.744762 0 282.282667-116.248381 298.910476-265.679239v-8.313904c0-16.603429 16.579048-29.062095 33.182476-29.062096h112.079238c20.772571-4.144762 37.376 12.458667 37.376 33.206858z\" fill=\"#D8D8D8\"></path>" +
        "</svg>";

    /// <summary>
    /// Number of values RandomizeData generates. AddDataSize and RemoveDataSize keep it between 0
    /// and 20 inclusive, and it starts at 6 to match Labels.
    /// </summary>
    private int _dataSize = 6;
    private int Index = -1;
    private readonly Random _random = new();

    /// <summary>
    /// Bold header text, formatted as count then label (for example "3 Awaiting"). It stays empty
    /// until OnParametersSet runs.
    /// </summary>
    private string balance = string.Empty;

    /// <summary>
    /// Chart values matched by index to Labels, so Data[i] is the count for Labels[i].
    /// OnParametersSet refills this same array, while RandomizeData swaps in a new one of length
    /// _dataSize.
    /// </summary>
    public double[] Data = new double[6];
    public string[] Labels = new[] { "Awaiting", "Pending", "In Progress", "Approved", "Rejected", "Certified" };

    [Parameter] public Application.Shared.Dashboard.AdminDashboardDto Insights { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, LegendStyle);
        builder.OpenComponent<MudPaper>(1);
        builder.AddAttribute(2, "Elevation", 1);
        builder.AddAttribute(3, "Class", "pa-3");
        // Passing the method group as the RenderFragment means the paper's content is rebuilt from
        // the current fields each time the paper renders.
        builder.AddAttribute(4, "ChildContent", (RenderFragment)BuildPaperContent);
        builder.CloseComponent();
    }

    private void BuildPaperContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudItem>(0);
        builder.AddAttribute(1, "xs", 12);
        builder.AddAttribute(2, "Class", "d-flex justify-space-between");
        // Header row with the fixed "Applications" title on the left and the bold balance on the
        // right, pushed apart by justify-space-between.
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(header =>
        {
            header.OpenComponent<MudText>(0);
            header.AddAttribute(1, "Typo", Typo.body1);
            header.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Applications")));
            header.CloseComponent();

            header.OpenComponent<MudText>(3);
            header.AddAttribute(4, "Typo", Typo.body1);
            header.AddAttribute(5, "ChildContent", (RenderFragment)(text =>
            {
                text.OpenElement(0, "strong");
                text.AddContent(1, balance);
                text.CloseElement();
            }));
            header.CloseComponent();
        }));
        builder.CloseComponent();

        // Chooses between the chart and the empty state, so when every count is zero the icon is
        // shown instead of an empty donut.
        if (HasData())
        {
            builder.OpenComponent<MudChart>(4);
            builder.AddAttribute(5, "ChartType", ChartType.Donut);
            builder.AddAttribute(6, "Class", "");
            builder.AddAttribute(7, "Width", "230px");
            builder.AddAttribute(8, "Height", "260px");
            // Creating the callback with this as receiver makes the component re-render after
            // onAreaSelected runs, so the new balance text appears.
            builder.AddAttribute(9, "SelectedIndexChanged", EventCallback.Factory.Create<int>(this, onAreaSelected));
            // Data and Labels go in as the same array instances, so their order and lengths must
            // match for the legend to name the right segments.
            builder.AddAttribute(10, "InputData", Data);
            builder.AddAttribute(11, "InputLabels", Labels);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<MudPaper>(11);
            builder.AddAttribute(12, "Elevation", 0);
            builder.AddAttribute(13, "Height", "235px");
            builder.AddAttribute(14, "Class", "d-flex flex-column justify-center align-content-center text-center");
            builder.AddAttribute(15, "ChildContent", (RenderFragment)(empty =>
            {
                empty.AddMarkupContent(0, NoDataIcon);
                empty.OpenComponent<MudText>(1);
                empty.AddAttribute(2, "Typo", Typo.body1);
                empty.AddAttribute(3, "Class", "py-3");
                empty.AddAttribute(4, "ChildContent", (RenderFragment)(text => text.AddContent(0, "No Data")));
                empty.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// True when at least one of the six counts is nonzero. It dereferences Insights, so the
    /// parameter must be set before the first render.
    /// </summary>
    private bool HasData() =>
        Insights.AwaitingCompanies != 0 ||
        Insights.RejectedCompanies != 0 ||
        Insights.CertifiedCompanies != 0 ||
        Insights.InProgressCompanies != 0 ||
        Insights.PendingCompanies != 0 ||
        Insights.ApprovedCompanies != 0;

    /// <summary>
    /// Runs before each render that follows new parameters from the parent. Each count goes into
    /// its fixed slot in the order Awaiting, Pending, In Progress, Approved, Rejected, Certified,
    /// so chart index i lines up with Labels[i].
    /// </summary>
    protected override void OnParametersSet()
    {
        Data[0] = Insights.AwaitingCompanies;
        Data[1] = Insights.PendingCompanies;
        Data[2] = Insights.InProgressCompanies;
        Data[3] = Insights.ApprovedCompanies;
        Data[4] = Insights.RejectedCompanies;
        Data[5] = Insights.CertifiedCompanies;

        // Argument 1 is placed first, so 4 awaiting companies gives "4 Awaiting". The "0" format
        // prints a whole number. This also resets any segment text chosen earlier.
        balance = string.Format("{1} {0}", Labels[0], Data[0].ToString("0"));

        base.OnParametersSet();
    }

    /// <summary>
    /// Reads both arrays at the clicked index, so the index must lie within them. It rebuilds
    /// balance in the same shape as OnParametersSet: index 3 with 7 approved gives "7 Approved".
    /// </summary>
    private Task onAreaSelected(int index)
    {
        var label = Labels[index];
        var value = Data[index];

        balance = string.Format("{1} {0}", label, value.ToString("0"));


        return Task.CompletedTask;
    }



    /// <summary>
    /// Builds a new array of _dataSize values, each in the range 0 to under 100, rather than
    /// filling the existing one, so the length follows _dataSize. StateHasChanged queues a render
    /// so the chart receives the new array.
    /// </summary>
    void RandomizeData()
    {
        var data = new double[_dataSize];
        for (int i = 0; i < data.Length; i++)
            data[i] = _random.NextDouble() * 100;
        Data = data;
        StateHasChanged();
    }

    /// <summary>
    /// Adds one value and regenerates all of them. At 20 it does nothing.
    /// </summary>
    void AddDataSize()
    {
        if (_dataSize < 20)
        {
            _dataSize++;
            RandomizeData();
        }
    }

    /// <summary>
    /// Removes one value and regenerates the rest. At 0 it does nothing, and going from 1 to 0
    /// produces an empty array.
    /// </summary>
    void RemoveDataSize()
    {
        if (_dataSize > 0)
        {
            _dataSize--;
            RandomizeData();
        }
    }
}
