/*
 * Builds a date from three MudBlazor autocompletes for day, month and year, each filled from a
 * list of combobox items supplied by the parent. Every pick goes through FormateDate, which stores
 * the chosen item for display and parses its Value into one of the integer fields. A DateTime is
 * built and sent through ValueChanged only when all three parse to nonzero values that form a real
 * calendar day. Clearing any one part sends default(DateTime) instead. The pickers take their
 * values from the Day, Month and Year properties, not from the Date parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Taltelor.Application.Shared.Common;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Pages.Components
{
    public class DOB : ComponentBase
    {
        [Parameter]
        public string Label { get; set; }
        [Parameter]
        public DateTime Date { get; set; }
        [Parameter]
        public List<ComboboxItemDto> Days { get; set; }
        [Parameter]
        public List<ComboboxItemDto> Months { get; set; }
        [Parameter]
        public List<ComboboxItemDto> Years { get; set; }
        [Parameter]
        public EventCallback<DateTime> ValueChanged { get; set; }
        /// <summary>
        /// Currently chosen items, bound back as each autocomplete's Value so the display follows
        /// the last pick.
        /// </summary>
        public ComboboxItemDto Day { get; set; }
        public ComboboxItemDto Month { get; set; }
        public ComboboxItemDto Year { get; set; }
        /// <summary>
        /// Parsed numeric parts; zero means unset or unparsable, and any zero blocks building a
        /// date.
        /// </summary>
        int _day = 0, _month = 0, _year = 0;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudItem>(0);
            // An xs of 4 gives each picker one third of a 12-column MudGrid row.
            builder.AddAttribute(1, "xs", 4);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(itemBuilder =>
            {
                itemBuilder.OpenComponent<MudAutocomplete<ComboboxItemDto>>(3);
                itemBuilder.AddAttribute(4, "Value", Day);
                itemBuilder.AddAttribute(5, "Label", Label);
                itemBuilder.AddAttribute(6, "Placeholder", "Day");
                itemBuilder.AddAttribute(7, "SearchFunc", new Func<string, CancellationToken, Task<IEnumerable<ComboboxItemDto>>>((v, _) => SearchDays(v)));
                itemBuilder.AddAttribute(8, "ToStringFunc", new Func<ComboboxItemDto, string>(item => item?.DisplayText ?? ""));
                itemBuilder.AddAttribute(9, "Variant", Variant.Text);
                itemBuilder.AddAttribute(10, "Margin", Margin.Dense);
                itemBuilder.AddAttribute(11, "ResetValueOnEmptyText", true);
                itemBuilder.AddAttribute(12, "MaxItems", (int?)null);
                itemBuilder.AddAttribute(13, "Immediate", true);
                // Each picker passes its own case letter, so the single handler knows which part
                // changed.
                itemBuilder.AddAttribute(14, "ValueChanged", EventCallback.Factory.Create<ComboboxItemDto>(this, val => FormateDate("d", val)));
                itemBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(15, "\r\n\r\n\r\n");
            builder.OpenComponent<MudItem>(16);
            builder.AddAttribute(17, "xs", 4);
            builder.AddAttribute(18, "ChildContent", (RenderFragment)(itemBuilder =>
            {
                itemBuilder.OpenComponent<MudAutocomplete<ComboboxItemDto>>(19);
                itemBuilder.AddAttribute(20, "Value", Month);
                itemBuilder.AddAttribute(21, "Placeholder", "Month");
                itemBuilder.AddAttribute(22, "SearchFunc", new Func<string, CancellationToken, Task<IEnumerable<ComboboxItemDto>>>((v, _) => SearchMonths(v)));
                itemBuilder.AddAttribute(23, "ToStringFunc", new Func<ComboboxItemDto, string>(item => item?.DisplayText ?? ""));
                itemBuilder.AddAttribute(24, "Variant", Variant.Text);
                itemBuilder.AddAttribute(25, "Margin", Margin.Dense);
                itemBuilder.AddAttribute(26, "ResetValueOnEmptyText", true);
                itemBuilder.AddAttribute(27, "MaxItems", (int?)null);
                itemBuilder.AddAttribute(28, "Immediate", true);
                itemBuilder.AddAttribute(29, "ValueChanged", EventCallback.Factory.Create<ComboboxItemDto>(this, val => FormateDate("m", val)));
                itemBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(30, "\r\n\r\n");
            builder.OpenComponent<MudItem>(31);
            builder.AddAttribute(32, "xs", 4);
            builder.AddAttribute(33, "ChildContent", (RenderFragment)(itemBuilder =>
            {
                itemBuilder.OpenComponent<MudAutocomplete<ComboboxItemDto>>(34);
                itemBuilder.AddAttribute(35, "Value", Year);
                itemBuilder.AddAttribute(36, "Placeholder", "Year");
                itemBuilder.AddAttribute(37, "SearchFunc", new Func<string, CancellationToken, Task<IEnumerable<ComboboxItemDto>>>((v, _) => SearchYears(v)));
                itemBuilder.AddAttribute(38, "ToStringFunc", new Func<ComboboxItemDto, string>(item => item?.DisplayText ?? ""));
                itemBuilder.AddAttribute(39, "Variant", Variant.Text);
                itemBuilder.AddAttribute(40, "Margin", Margin.Dense);
                itemBuilder.AddAttribute(41, "ResetValueOnEmptyText", true);
                itemBuilder.AddAttribute(42, "MaxItems", (int?)null);
                itemBuilder.AddAttribute(43, "Immediate", true);
                itemBuilder.AddAttribute(44, "ValueChanged", EventCallback.Factory.Create<ComboboxItemDto>(this, val => FormateDate("y", val)));
                itemBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        async Task FormateDate(string inputCase, ComboboxItemDto value)
        {
            switch (inputCase)
            {
                case "d":
                    { Day = value; int.TryParse(value?.Value, out _day); break; }
                case "m":
                    { Month = value; int.TryParse(value?.Value, out _month); break; }
                case "y":
                    { Year = value; int.TryParse(value?.Value, out _year); break; }
                default:
                    break;
            }
            // The nonzero checks short-circuit before DaysInMonth is called. DaysInMonth rejects
            // impossible days: day 31 with month 4 gives 31 > 30, so nothing is sent until the day
            // or month changes. DaysInMonth throws for a month outside 1–12 or a year outside
            // 1–9999, so the Months and Years lists must hold values in those ranges.
            if (_day != 0 && _month != 0 && _year != 0 && _day <= DateTime.DaysInMonth(_year, _month))
            {
                Date = new DateTime(_year, _month, _day);
                await ValueChanged.InvokeAsync(Date);
            }
            // Only the part just cleared can be null; it parsed to 0 above, so the valid-date
            // branch cannot also have fired, and default(DateTime) tells the parent the date is
            // incomplete.
            if (value is null)
            {
                Date = new();
                await ValueChanged.InvokeAsync(Date);
            }
            await Task.CompletedTask;
        }
        #region SearchTemplate
        private async Task<IEnumerable<ComboboxItemDto>> SearchDays(string value)
        {
            // Empty text shows the whole list; otherwise this keeps items whose DisplayText
            // contains the text anywhere, ignoring case, so typing "1" matches 1 and also 10
            // through 19.
            if (string.IsNullOrEmpty(value))
                return Days;
            var filteredValues = Days.Where(x => x.DisplayText.Contains(value, StringComparison.InvariantCultureIgnoreCase));
            return filteredValues;
        }
        /// <summary>
        /// Same matching as SearchDays, applied to the Months list.
        /// </summary>
        private async Task<IEnumerable<ComboboxItemDto>> SearchMonths(string value)
        {
            if (string.IsNullOrEmpty(value))
                return Months;
            var filteredValues = Months.Where(x => x.DisplayText.Contains(value, StringComparison.InvariantCultureIgnoreCase));
            return filteredValues;
        }
        /// <summary>
        /// Same matching as SearchDays, applied to the Years list; typing "19" matches any year
        /// whose text contains it.
        /// </summary>
        private async Task<IEnumerable<ComboboxItemDto>> SearchYears(string value)
        {
            if (string.IsNullOrEmpty(value))
                return Years;
            var filteredValues = Years.Where(x => x.DisplayText.Contains(value, StringComparison.InvariantCultureIgnoreCase));
            return filteredValues;
        }
        #endregion
    }
}
