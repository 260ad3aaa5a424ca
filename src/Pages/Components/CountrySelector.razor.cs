/*
 * Renders a MudBlazor autocomplete for picking a country from a list that the injected client
 * fetches once, when the component initializes. Typed text is matched against country names by
 * prefix. Each suggestion shows its flag image beside the name. A pick is stored in the local
 * selected field and sent through UpdateValue. Clearing empties selected and fires ResetCountry
 * instead, whether it comes from the clear button or from the autocomplete reporting a null value.
 * SelectedCountry only sets the shown value, and only once loading succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Taltelor.Application.Shared.Countries;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Pages.Components
{
    public class CountrySelector : ComponentBase
    {
        [Parameter]
        public string SelectorLabel { get; set; }
        [Parameter]
        public string PlaceHolder { get; set; }
        [Parameter]
        public Expression<Func<CountryDto>> ValidationFor { get; set; }
        [Parameter]
        public EventCallback<CountryDto> UpdateValue { get; set; }
        [Parameter]
        public EventCallback ResetCountry { get; set; }
        [Parameter]
        public CountryDto SelectedCountry { get; set; }
        [Inject]
        private ICommonClient commonClient { get; set; }
        [Parameter]
        public string ErrorText { get; set; } = $"This field can't be empty";
        /// <summary>
        /// Filled only when the country request succeeds; it stays null if the request fails or has
        /// not finished, so CountrySearch must cope with null.
        /// </summary>
        private List<CountryDto> countries;
        /// <summary>
        /// The value actually bound to the autocomplete; changes the parent makes to
        /// SelectedCountry after initialization do not reach it.
        /// </summary>
        public CountryDto selected { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Builder sequence numbers are fixed per source position so Blazor can diff renders;
            // keep them constant and unique when editing.
            builder.OpenComponent<MudAutocomplete<CountryDto>>(0);
            builder.AddAttribute(1, "Label", SelectorLabel);
            builder.AddAttribute(2, "Placeholder", PlaceHolder);
            // A null value from the autocomplete is routed by Changed to ClearLocation, so the
            // parent sees ResetCountry rather than UpdateValue with null.
            builder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<CountryDto>(this, Changed));
            builder.AddAttribute(4, "SearchFunc", new Func<string, CancellationToken, Task<IEnumerable<CountryDto>>>((v, _) => CountrySearch(v)));
            builder.AddAttribute(5, "ToStringFunc", new Func<CountryDto, string>(country => country?.Name ?? ""));
            builder.AddAttribute(6, "Value", selected);
            builder.AddAttribute(7, "Variant", Variant.Outlined);
            builder.AddAttribute(8, "ResetValueOnEmptyText", true);
            builder.AddAttribute(9, "Clearable", true);
            builder.AddAttribute(10, "OnClearButtonClick", EventCallback.Factory.Create<MouseEventArgs>(this, ClearLocation));
            builder.AddAttribute(11, "ErrorText", ErrorText);
            // Passing null leaves the suggestion list uncapped, so an empty query can show every
            // loaded country.
            builder.AddAttribute(12, "MaxItems", (int?)null);
            builder.AddAttribute(13, "For", ValidationFor);
            builder.AddAttribute(14, "ItemTemplate", (RenderFragment<CountryDto>)(country => itemBuilder =>
            {
                itemBuilder.OpenComponent<MudText>(15);
                itemBuilder.AddAttribute(16, "Typo", Typo.body1);
                itemBuilder.AddAttribute(17, "ChildContent", (RenderFragment)(textBuilder =>
                {
                    textBuilder.OpenElement(18, "img");
                    textBuilder.AddAttribute(19, "src", country.CountryFlag);
                    textBuilder.AddAttribute(20, "alt", "country flag");
                    textBuilder.AddAttribute(21, "style", "max-width:32px");
                    textBuilder.CloseElement();
                    textBuilder.AddContent(22, " ");
                    textBuilder.OpenElement(23, "span");
                    textBuilder.AddAttribute(24, "class", "ml-2");
                    textBuilder.AddContent(25, country.Name);
                    textBuilder.CloseElement();
                }));
                itemBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            var result = await commonClient.GetCountriesSelectList();
            if (result.Success)
            {
                var countryList = (result.Response as SuccessResult<List<CountryDto>>);
                countries = countryList.Result;
                // The initial selection is applied only here, after countries load, so it is not
                // shown when the request fails.
                selected = SelectedCountry;
            }

        }
        private async Task<IEnumerable<CountryDto>> CountrySearch(string value)
        {
            await Task.Delay(5);
            Console.WriteLine("\n\n\n\n\n");
            // Empty text returns the whole loaded list without filtering.
            if (string.IsNullOrEmpty(value))
                return countries;
            // Prefix match ignoring case: typing "ge" keeps names starting with "Ge" and drops
            // names that only contain it later; a null list is treated as empty here.
            var filteredPlaces = (countries ?? new List<CountryDto>()).Where(x => x.Name.StartsWith(value, StringComparison.InvariantCultureIgnoreCase));
            return filteredPlaces;
        }
        public async Task Changed(CountryDto value)
        {
            if (value != null)
            {
                selected = value;
                await UpdateValue.InvokeAsync(value);
            }
            else
                await ClearLocation();
        }
        /// <summary>
        /// Shared by the clear button and by Changed on null, so both paths reset the selection the
        /// same way.
        /// </summary>
        public async Task ClearLocation()
        {
            selected = null;
            await ResetCountry.InvokeAsync();
        }
    }
}
