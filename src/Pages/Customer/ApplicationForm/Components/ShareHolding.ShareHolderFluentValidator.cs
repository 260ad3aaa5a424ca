/*
 * Validates one shareholder entry with FluentValidation. The constructor declares the rules, and
 * ValidateValue runs them for a single named property and returns only that property's error
 * messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using FluentValidation;
using FluentValidation.Results;
using Taltelor.Application.Shared.ShareHolder;
using Taltelor.Application.Shared.Countries;

namespace Taltelor.EnterpriseBlazor.Pages.Customer.ApplicationForm.Components
{
    public partial class ShareHolding
    {
        public class ShareHolderFluentValidator : AbstractValidator<CreateOrEditShareHolderDto>
        {
            public ShareHolderFluentValidator()
            {
                // SharePercentage is summed and compared with 100 elsewhere, so it is numeric, and
                // NotEmpty treats its default of zero as empty; a 0% holder therefore fails this
                // rule.
                RuleFor(x => x.SharePercentage).NotNull().NotEmpty().WithMessage("Share percentage must not be empty");
                RuleFor(x => x.FullName).NotNull().NotEmpty().WithMessage("Full name must not be empty");
                // Residence permit and passport numbers are required only while IsNigeria is
                // false, which ShareHolding sets whenever the chosen country's three-letter code
                // is not "NGA".
                When(x => x.IsNigeria == false, () => {
                    RuleFor(x => x.ResidenceNumber).NotNull().NotEmpty().WithMessage("Residence permit number must not be empty");
                });
                When(x => x.IsNigeria == false, () => {
                    RuleFor(x => x.PassportNumber).NotNull().NotEmpty().WithMessage("Passport number must not be empty");
                });
                RuleFor(x => x.StreetAddress).NotNull().NotEmpty().WithMessage("Street address must not be empty");
                RuleFor(x => x.CountryDto).NotEmpty().WithMessage("Country must not be empty");
            }
            public Func<object, string, Task<IEnumerable<string>>> ValidateValue => async (model, propertyName) =>
            {
                // IncludeProperties limits the run to the one field being checked. The cast means
                // the model passed in must be a CreateOrEditShareHolderDto, and an empty array
                // tells the caller the field is valid.
                var result = await ValidateAsync(ValidationContext<CreateOrEditShareHolderDto>.CreateWithOptions((CreateOrEditShareHolderDto)model, x => x.IncludeProperties(propertyName)));
                if (result.IsValid)
                    return Array.Empty<string>();
                return result.Errors.Select(e => e.ErrorMessage);
            };
        }
    }
}
