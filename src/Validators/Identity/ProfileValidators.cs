/*
 * The rules of the profile forms, which FluentValidationValidator finds by their model's type: a
 * user's name and surname are required (a company's profile, which registration leaves without a
 * surname, only its name), and the texts keep to the lengths the API stores.
 */
using FluentValidation;
using Taltelor.EnterpriseBlazor.Features.Identity.Manage.Queries.GetUser;
using Taltelor.EnterpriseBlazor.Features.Identity.Manage.Queries.GetUserProfile;

namespace Taltelor.EnterpriseBlazor.Validators.Identity
{
    public class CurrentUserForEditValidator : AbstractValidator<CurrentUserForEdit>
    {
        public CurrentUserForEditValidator()
        {
            RuleFor(x => x.Name).NotEmpty().MaximumLength(64);
            RuleFor(x => x.Surname).NotEmpty().MaximumLength(64);
            RuleFor(x => x.JobTitle).MaximumLength(64);
            RuleFor(x => x.PhoneNumber).MaximumLength(20);
        }
    }

    public class CurrentUserProfileForEditValidator : AbstractValidator<CurrentUserProfileForEdit>
    {
        public CurrentUserProfileForEditValidator()
        {
            RuleFor(x => x.Name).NotEmpty().MaximumLength(64);
            RuleFor(x => x.Surname).MaximumLength(64);
            RuleFor(x => x.PhoneNumber).MaximumLength(20);
            RuleFor(x => x.StreetAddress).MaximumLength(256);
        }
    }
}
