/*
 * Shows a fixed four-value donut chart with a dropdown below it that moves the chart's legend.
 * Labels and option texts come from localized resource strings. Picking a position sends it to
 * OnSelectedValue, which stores it in LegendPosition. The callback then re-renders the component,
 * and BuildRenderTree passes the new position to the chart.
 */
using Taltelor.FrontendResources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Shared.ChartSamples;

public class LegendPositionDonutChart : ComponentBase
{
    /// <summary>
    /// Sample values matched by index to Labels, so 77 belongs to the coal label.
    /// </summary>
    public double[] Data = new double[] { 25.0, 77, 28, 5 };
    public string[] Labels = new string[] { Resource.Oil, Resource.Coal, Resource.Gas, Resource.Biomass };
    /// <summary>
    /// Starts at Bottom. The select receives no Value attribute, only ValueChanged, so this
    /// property is read by the chart alone.
    /// </summary>
    public Position LegendPosition { get; set; } = Position.Bottom;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddAttribute(1, "Elevation", 25);
        builder.AddAttribute(2, "Class", "pa-4");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudChart>(0);
            paper.AddAttribute(1, "ChartType", ChartType.Donut);
            paper.AddAttribute(2, "LegendPosition", LegendPosition);
            paper.AddAttribute(3, "Width", "300px");
            paper.AddAttribute(4, "Height", "300px");
            paper.AddAttribute(5, "InputData", Data);
            paper.AddAttribute(6, "InputLabels", Labels);
            paper.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudPaper>(4);
        builder.AddAttribute(5, "Class", "pa-2 mt-2 d-flex justify-center");
        // The select lives in its own method, which runs each time the paper's content renders.
        builder.AddAttribute(6, "ChildContent", (RenderFragment)BuildPositionSelect);
        builder.CloseComponent();
    }

    private void BuildPositionSelect(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudSelect<Position>>(0);
        builder.AddAttribute(1, "Label", Resource.Legend_Position);
        builder.AddAttribute(2, "Variant", Variant.Outlined);
        builder.AddAttribute(4, "Dense", true);
        // Creating the callback with this as receiver makes the component re-render after
        // OnSelectedValue, so the chart picks up the new LegendPosition.
        builder.AddAttribute(5, "ValueChanged", EventCallback.Factory.Create<Position>(this, OnSelectedValue));
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(select =>
        {
            // Pairs of an enum value and its display text. Each pair becomes one MudSelectItem,
            // listed in this order, and the loop reuses sequence numbers 0 to 2 for every item.
            var options = new[]
            {
                (Position.Top, Resource.Top),
                (Position.Left, Resource.Left),
                (Position.Right, Resource.Right),
                (Position.Bottom, Resource.Bottom),
                (Position.Start, Resource.Start),
                (Position.End, Resource.End)
            };
            foreach (var (position, text) in options)
            {
                select.OpenComponent<MudSelectItem<Position>>(0);
                select.AddAttribute(1, "Value", position);
                select.AddAttribute(2, "ChildContent", (RenderFragment)(item => item.AddContent(0, text)));
                select.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Copies the chosen value into LegendPosition for the six listed positions. Any other Position
    /// value leaves it unchanged.
    /// </summary>
    private void OnSelectedValue(Position value)
    {
        switch (value)
        {
            case Position.Top:
                LegendPosition = Position.Top;
                break;
            case Position.Left:
                LegendPosition = Position.Left;
                break;
            case Position.Bottom:
                LegendPosition = Position.Bottom;
                break;
            case Position.Right:
                LegendPosition = Position.Right;
                break;
            case Position.End:
                LegendPosition = Position.End;
                break;
            case Position.Start:
                LegendPosition = Position.Start;
                break;
        }
    }
}
