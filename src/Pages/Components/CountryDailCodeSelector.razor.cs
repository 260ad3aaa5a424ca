/*
 * Wraps a MudBlazor autocomplete so the user picks a country by its dial code, with a flag image
 * beside each suggestion. Countries are fetched through the injected client during initialization,
 * sorted and cached in a private list that the search function filters. Picking an item stores it
 * and raises UpdateValue, while the clear button empties the value and raises ResetCountry, so the
 * parent learns of both outcomes through separate callbacks.
 */
using Taltelor.Application.Shared.Countries;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Linq.Expressions;
using System.Text.Json;

namespace Taltelor.EnterpriseBlazor.Pages.Components;
public class CountryDailCodeSelector : ComponentBase
{
    [Inject] private ICommonClient commonClient { get; set; }
    #region Components
    [Parameter]
    public string SelectorLabel { get; set; } = "Country Code";
    [Parameter]
    public string PlaceHolder { get; set; }
    [Parameter]
    public string? ErrorText { get; set; } = "This field can't be empty";
    [Parameter]
    public Expression<Func<CountryDto>> ValidationFor { get; set; }
    [Parameter]
    public EventCallback<CountryDto> UpdateValue { get; set; }
    [Parameter]
    public EventCallback ResetCountry { get; set; }
    [Parameter]
    public CountryDto SelectedCountry { get; set; }
    #endregion
    /// <summary>
    /// SelectedCountry is only the parent's initial choice. selected is the value bound to the
    /// autocomplete: it is copied from SelectedCountry in GetCountries and afterwards changed only by
    /// Changed and ClearLocation.
    /// </summary>
    public CountryDto selected { get; set; }
    private List<CountryDto> countries { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudAutocomplete<CountryDto>>(0);
        builder.AddAttribute(1, "Label", SelectorLabel);
        builder.AddAttribute(2, "Placeholder", PlaceHolder);
        builder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<CountryDto>(this, Changed));
        builder.AddAttribute(4, "SearchFunc", new Func<string, CancellationToken, Task<IEnumerable<CountryDto>>>((v, _) => CountrySearch(v)));
        // This decides the text shown in the input once an item is picked. A null value shows
        // empty text, for example after clearing.
        builder.AddAttribute(5, "ToStringFunc", new Func<CountryDto, string>(e => e != null ? $"{e.NumaricIsoCode}" : ""));
        builder.AddAttribute(6, "Value", selected);
        builder.AddAttribute(7, "Variant", Variant.Text);
        builder.AddAttribute(8, "ResetValueOnEmptyText", true);
        builder.AddAttribute(9, "Clearable", true);
        builder.AddAttribute(10, "OnClearButtonClick", EventCallback.Factory.Create<MouseEventArgs>(this, ClearLocation));
        builder.AddAttribute(11, "ErrorText", ErrorText);
        builder.AddAttribute(12, "MaxItems", (int?)null);
        builder.AddAttribute(13, "For", ValidationFor);
        builder.AddAttribute(14, "ItemTemplate", (RenderFragment<CountryDto>)(e => item =>
        {
            item.OpenComponent<MudText>(15);
            item.AddAttribute(16, "Typo", Typo.body1);
            item.AddAttribute(17, "ChildContent", (RenderFragment)(text =>
            {
                text.OpenElement(18, "img");
                text.AddAttribute(19, "src", e.CountryFlag);
                text.AddAttribute(20, "alt", "country flag");
                text.AddAttribute(21, "style", "max-width:32px");
                text.CloseElement();
                text.AddContent(22, " ");
                text.OpenElement(23, "span");
                text.AddAttribute(24, "class", "ml-2");
                text.AddContent(25, e.NumaricIsoCode);
                text.CloseElement();
            }));
            item.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        await GetCountries();
    }

    private async Task GetCountries()
    {
        HttpResponseWrapper<object> response = await commonClient.GetCountriesSelectList();
        if (response.Success)
        {
            var res = response.Response as Models.SuccessResult<List<CountryDto>>;
            // Sorting here fixes the order of the suggestions, because CountrySearch returns items
            // in list order.
            countries = res.Result.OrderBy(x => x.NumaricIsoCode).ToList();
            // The seed value is copied only after a successful fetch, so a failed load leaves the
            // input empty even if the parent passed a country.
            selected = SelectedCountry;
        }
    }
    private async Task<IEnumerable<CountryDto>?> CountrySearch(string value)
    {
        await Task.Delay(5);
        // An empty query shows every cached country without filtering.
        if (string.IsNullOrEmpty(value)) return countries;

        // A non-empty query retries the fetch when the list is missing or empty, so a failed load
        // at startup can recover on a later keystroke.
        if (countries == null || countries.Count == 0)
        {
            await GetCountries();
        }

        // Matching is a case-insensitive substring test on the code's text: typing 4 matches both
        // 44 and 49. The empty fallback list yields no suggestions if the retry also failed.
        var filteredPlaces = (countries ?? new List<CountryDto>()).Where(x => x.NumaricIsoCode.ToString().Contains(value, StringComparison.InvariantCultureIgnoreCase));

        return filteredPlaces;
    }

    public async Task Changed(CountryDto value)
    {
        // A null value (the text deleted) clears like the clear button, so clearing reaches the
        // parent only through ClearLocation and ResetCountry, never as UpdateValue with null.
        if (value != null)
        {
            selected = value;
            await UpdateValue.InvokeAsync(value);
        }
        else
            await ClearLocation();

    }
    private async Task ClearLocation()
    {
        selected = null;
        await ResetCountry.InvokeAsync();
    }
}
