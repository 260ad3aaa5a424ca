/*
 * Shows a strip of partner logo cards, with skeleton placeholders until the first load finishes.
 * After the first render, OnAfterRenderAsync awaits GetHomeInsight, which stores the home insight
 * result and up to 15 companies. It then clears _loading and re-renders, so the logo slides
 * replace the skeletons. After every render the component calls the JavaScript function
 * InitSwipper, so that script runs again over the markup each render produces. The logos come from
 * a fixed list, not from the loaded data.
 */
using Taltelor.Application.Shared.Home;

using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using Taltelor.EnterpriseBlazor.Models;
using Microsoft.JSInterop;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Shared.ChartSamples;

public class EvaluatedCompanies : ComponentBase
{
    /// <summary>
    /// Image paths for the slides, rendered in this order with one slide per entry.
    /// </summary>
    private static readonly string[] PartnerLogos =
    {
        "/images/partners/partner-one-logo.png",
        "/images/partners/partner-two-logo.png",
        "/images/partners/partner-three-logo.png",
        "/images/partners/partner-four-logo.png"
    };

    public HomeInsightDto? HomeInsightDto { get; set; }
    public List<ApplicationDto>? CompaniesList { get; set; }
    [Inject] private IHomeClient? HomeClient { get; set; }
    [Inject]
    private IJSRuntime? JS { get; set; }
    /// <summary>
    /// Starts true so the first render shows skeletons. It is set false only after the first load
    /// completes.
    /// </summary>
    public bool _loading
    {
        get;
        set;
    } = true;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (_loading)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "swiper");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "row");
            // Four placeholder cards, each holding two 70px skeleton bars. The first card's bars
            // are 80% wide and the others are full width.
            for (var card = 0; card < 4; card++)
            {
                var width = card == 0 ? "80%" : "100%";
                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "class", "col-md-3");
                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "class", "card h-100 border-0 bg-white rounded-4");
                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "card-body");
                builder.OpenElement(10, "div");
                builder.AddAttribute(11, "class", "d-flex flex-column align-items-center logo-box logo-box");
                for (var line = 0; line < 2; line++)
                {
                    builder.OpenComponent<MudSkeleton>(12);
                    builder.AddAttribute(13, "Width", width);
                    builder.AddAttribute(14, "Height", "70px");
                    builder.CloseComponent();
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "swiper pb-4");
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "swiper-wrapper");
            builder.AddAttribute(19, "style", "transition-timing-function: linear !important;");
            foreach (var logo in PartnerLogos)
            {
                // Each slide is emitted as one markup string, with the logo path placed directly
                // in the img src attribute.
                builder.AddMarkupContent(20,
                    "<div class=\"swiper-slide\"><div class=\"card h-100 border-0 bg-white rounded-4\"><div class=\"card-body\">" +
                    "<div class=\"d-flex align-items-center logo-box logo-box\">" +
                    "<img src=\"" + logo + "\" class=\"d-block d-dark-mode-none mx-auto\" alt=\"Logo\">" +
                    "</div></div></div></div>");
            }
            builder.CloseElement();
            builder.CloseElement();
        }
    }

    /// <summary>
    /// The load runs only on the first render, because that render happens before any data exists.
    /// The explicit StateHasChanged is needed because field changes made here do not trigger a
    /// render by themselves. The JS call sits outside the check so it also runs after that second
    /// render, once the slide markup exists.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            _loading = true;
            await GetHomeInsight();
            _loading = false;
            StateHasChanged();
        }
        await JS.InvokeVoidAsync("InitSwipper");
    }


    /// <summary>
    /// When Success is set, the response is cast to SuccessResult&lt;HomeInsightDto&gt;. Take(15)
    /// keeps the first 15 companies, or fewer if the list is shorter. On failure both properties
    /// keep their previous values.
    /// </summary>
    public async Task GetHomeInsight()
    {
        var result = await HomeClient.GetHomeInsight();
        if (result.Success)
        {
            var success = result.Response as SuccessResult<HomeInsightDto>;
            HomeInsightDto = success!.Result;
            CompaniesList = success.Result.CompaniesList.Take(15).ToList();
        }
    }

}
