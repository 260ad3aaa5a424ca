/*
 * Loads the signed-in user's profile and shows it in two expansion panels, one for profile details
 * and one for the address. Each panel switches between a read-only grid and an edit form, and the
 * whole tree is built by hand with RenderTreeBuilder. OnInitializedAsync fills UserForEdit, and
 * until it does, BuildRenderTree emits only the page-level validator. Edit and EditAddress clear a
 * panel's flag so its form appears. The form's valid submit calls UpdateUserProfile or
 * UpdateUserAddress, which send that panel's fields, set the flag back and show the returned
 * message, or pass the error result to both validators. Field edits write straight into
 * UserForEdit, so the grids, the form model and the update commands all share that one object.
 */
using System.Linq.Expressions;
using Blazored.FluentValidation;
using Taltelor.EnterpriseBlazor.Features.Identity.Manage.Commands.UpdateUserProfile;
using Taltelor.EnterpriseBlazor.Features.Identity.Manage.Queries.GetUserProfile;
using Taltelor.EnterpriseBlazor.Helpers;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using Taltelor.FrontendResources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Pages.Customer.Settings
{
    [Authorize]
    [Layout(typeof(CustomerLayout))]
    [Route("/cs/settings/profileinfo")]
    public class ProfileSetting : ComponentBase
    {
        [Inject]
        private ISnackbar Snackbar { get; set; }
        [Inject]
        private IManageClient ManageClient { get; set; }

        [Inject]

        private IBreadcrumbService BreadcrumbService { get; set; }
        /// <summary>
        /// Page-level validator. BuildRenderTree sets it through a component reference capture, so
        /// it is only assigned once the component has rendered.
        /// </summary>
        private ServerSideValidator ServerSideValidator { get; set; }
        /// <summary>
        /// Form-level validator, captured from inside EditCard. Each rendered EditForm overwrites
        /// this property, so while both panels are in edit mode it holds whichever capture ran
        /// last.
        /// </summary>
        private EditContextServerSideValidator EditContextServerSideValidator { get; set; }

        /// <summary>
        /// Null until GetUserProfile succeeds; BuildRenderTree shows no panels while it is null.
        /// Once loaded, it is both the EditForm model and the data behind the detail grids.
        /// </summary>
        private CurrentUserProfileForEdit UserForEdit { get; set; }
        /// <summary>
        /// True shows the profile grid with an Edit button; false shows the profile edit form
        /// instead.
        /// </summary>
        public bool IsFilled { get; set; } = true;
        /// <summary>
        /// Same switch as IsFilled, but for the Address panel.
        /// </summary>
        public bool IsAddressFilled { get; set; } = true;
        public bool SubmittedBusinessDetail { get; set; } = false;
        /// <summary>
        /// The breadcrumb trail is set before the fetch, so it appears whatever the fetch result.
        /// The third BreadcrumbItem argument disables the last item, which marks the current page.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>() {
                new BreadcrumbItem(Resource.Home, "/", false, null),
                new BreadcrumbItem("Settings", "/cs/settings", false, null),
                new BreadcrumbItem("Profile Info", "#", true, null),
            });
            var response = await ManageClient.GetUserProfile();

            if (response.Success)
            {
                // A successful response is expected to carry a SuccessResult holding the editable
                // profile. Assigning it makes the next render build the panels.
                var successResult = response.Response as SuccessResult<CurrentUserProfileForEdit>;
                UserForEdit = successResult.Result;
            }
            else
            {
                // On failure UserForEdit stays null, so the page-level validator is the only thing
                // left to show the errors.
                var errors = response.Response as ExceptionResult;
                ServerSideValidator.Validate(errors);
            }
        }

        /// <summary>
        /// Sends only Name, Surname, JobTitle and PhoneNumber; the address properties of the
        /// command are left unset. Email is not sent, since its field is read-only. On success the
        /// grid shows the locally edited values in UserForEdit; nothing is re-fetched.
        /// </summary>
        private async Task UpdateUserProfile()
        {
            var updateCurrentUserProfileCommand = new UpdateUserProfileCommand
            {
                Name = UserForEdit.Name,
                Surname = UserForEdit.Surname,
                JobTitle = UserForEdit.JobTitle,
                PhoneNumber = UserForEdit.PhoneNumber,
            };

            var response = await ManageClient.UpdateUserProfile(updateCurrentUserProfileCommand);

            if (response.Success)
            {
                // Returning to the grid removes the EditForm from the tree.
                IsFilled = true;
                SubmittedBusinessDetail = true;

                var successResult = response.Response as SuccessResult<string>;

                Snackbar.Add(successResult.Result, Severity.Success);
            }
            else
            {
                // Errors go to the form-level validator so they can appear against this form's
                // fields, and to the page-level one as well.
                var errors = response.Response as ExceptionResult;
                EditContextServerSideValidator.Validate(errors);
                ServerSideValidator.Validate(errors);
            }
        }

        /// <summary>
        /// Uses the same command type as UpdateUserProfile but fills only address-related
        /// properties and calls a different client method. MobileNumber, MobileCountryCode and
        /// SupplierId come from the loaded profile unchanged, because no field here edits them.
        /// CountryName is shown but not sent.
        /// </summary>
        private async Task UpdateUserAddress()
        {
            var updateCurrentUserProfileCommand = new UpdateUserProfileCommand
            {
                MobileNumber = UserForEdit.MobileNumber,
                MobileCountryCode = UserForEdit.MobileCountryCode,
                City = UserForEdit.City,
                ZipCode = UserForEdit.ZipCode,
                SupplierId = UserForEdit.SupplierId,
                StreetAddress = UserForEdit.StreetAddress,
                OptionalAddress = UserForEdit.OptionalAddress,
            };

            var response = await ManageClient.UpdateUserAddress(updateCurrentUserProfileCommand);

            if (response.Success)
            {
                // Only the Address panel returns to its grid; the profile panel keeps whatever
                // mode it was in.
                IsAddressFilled = true;
                SubmittedBusinessDetail = true;

                var successResult = response.Response as SuccessResult<string>;

                Snackbar.Add(successResult.Result, Severity.Success);
            }
            else
            {
                var errors = response.Response as ExceptionResult;
                EditContextServerSideValidator.Validate(errors);
                ServerSideValidator.Validate(errors);
            }
        }
        /// <summary>
        /// Contains no await, but returning Task lets it fit the Func&lt;Task&gt; that PanelTitle
        /// wraps in an EventCallback bound to this component. That callback re-renders the page
        /// after it runs, which swaps the grid for the form.
        /// </summary>
        public async Task Edit()
        {
            IsFilled = false;
            SubmittedBusinessDetail = false;
        }
        public async Task EditAddress()
        {
            IsAddressFilled = false;
            SubmittedBusinessDetail = false;
        }

        /// <summary>
        /// The validator is emitted before the null check so it exists, and its reference is
        /// captured, even when loading fails.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ServerSideValidator>(10);
            builder.AddComponentReferenceCapture(11, value => ServerSideValidator = (ServerSideValidator)value);
            builder.CloseComponent();
            if (UserForEdit == null)
            {
                return;
            }

            // MultiExpansion lets both panels stay open at the same time, so both can be edited
            // side by side.
            builder.OpenComponent<MudExpansionPanels>(0);
            builder.AddAttribute(1, "MultiExpansion", true);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(panels =>
            {
                panels.OpenComponent<MudExpansionPanel>(0);
                panels.AddAttribute(1, "Expanded", true);
                // The Edit button only appears while the panel shows its grid. Once in edit mode,
                // the only way back is a successful Update.
                panels.AddAttribute(2, "TitleContent", PanelTitle("My Profile", () => IsFilled, Edit));
                panels.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
                {
                    if (IsFilled)
                    {
                        content.AddContent(0, DetailGrid(
                            (Resource.Email, UserForEdit.Email),
                            (Resource.Name, UserForEdit.Name),
                            (Resource.Surname, UserForEdit.Surname),
                            (Resource.Job_Title, UserForEdit.JobTitle),
                            (Resource.Phone_Number, UserForEdit.PhoneNumber)));
                    }
                    else
                    {
                        // The grid and form branches use different sequence numbers, so switching
                        // modes replaces one subtree with the other rather than diffing them
                        // against each other.
                        content.AddContent(1, EditCard(UpdateUserProfile, ProfileFields()));
                    }
                }));
                panels.CloseComponent();

                panels.OpenComponent<MudExpansionPanel>(4);
                panels.AddAttribute(5, "Expanded", true);
                panels.AddAttribute(6, "TitleContent", PanelTitle("Address", () => IsAddressFilled, EditAddress));
                panels.AddAttribute(7, "ChildContent", (RenderFragment)(content =>
                {
                    if (IsAddressFilled)
                    {
                        content.AddContent(0, DetailGrid(
                            ("Street Address", UserForEdit.StreetAddress),
                            ("More Address", UserForEdit.OptionalAddress),
                            ("City", UserForEdit.City),
                            ("Postal Code", UserForEdit.ZipCode),
                            ("Country Name", UserForEdit.CountryName)));
                    }
                    else
                    {
                        content.AddContent(1, EditCard(UpdateUserAddress, AddressFields()));
                    }
                }));
                panels.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds a row with the bold title on the left, a spacer, and a text-style Edit button on
        /// the right. showEdit is evaluated when the fragment renders, so the button follows the
        /// current flag. onEdit is wrapped in an EventCallback targeting this component, so the
        /// page re-renders after the click.
        /// </summary>
        private RenderFragment PanelTitle(string title, Func<bool> showEdit, Func<Task> onEdit) => builder =>
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex");
            builder.OpenComponent<MudText>(2);
            builder.AddAttribute(3, "Typo", Typo.h6);
            builder.AddAttribute(4, "Class", "poppins-bolder");
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(text => text.AddContent(0, title)));
            builder.CloseComponent();
            builder.OpenComponent<MudSpacer>(6);
            builder.CloseComponent();
            if (showEdit())
            {
                builder.OpenComponent<MudButton>(7);
                builder.AddAttribute(8, "Variant", Variant.Text);
                builder.AddAttribute(9, "Color", Color.Primary);
                builder.AddAttribute(10, "ButtonType", ButtonType.Button);
                builder.AddAttribute(11, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, onEdit));
                builder.AddAttribute(12, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Edit")));
                builder.CloseComponent();
            }
            builder.CloseElement();
        };

        /// <summary>
        /// Lays out label/value pairs in a MudGrid with spacing 2. Each item is half-width (xs=6),
        /// so the five pairs each panel passes fill three rows, the last holding one item. Reusing
        /// sequence 0 inside the loop is the usual pattern for repeated content.
        /// </summary>
        private static RenderFragment DetailGrid(params (string Label, string Value)[] items) => builder =>
        {
            builder.OpenComponent<MudGrid>(0);
            builder.AddAttribute(1, "Spacing", 2);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(grid =>
            {
                foreach (var (label, value) in items)
                {
                    grid.AddContent(0, DetailItem(label, value));
                }
            }));
            builder.CloseComponent();
        };

        /// <summary>
        /// Each cell stacks the label in small secondary text above the value in body text. A null
        /// value renders as empty text.
        /// </summary>
        private static RenderFragment DetailItem(string label, string value) => builder =>
        {
            builder.OpenComponent<MudItem>(0);
            builder.AddAttribute(1, "xs", 6);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudText>(0);
                item.AddAttribute(1, "Typo", Typo.body2);
                item.AddAttribute(2, "Class", "text-secondary");
                item.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, label)));
                item.CloseComponent();
                item.OpenComponent<MudText>(4);
                item.AddAttribute(5, "Typo", Typo.body1);
                item.AddAttribute(6, "ChildContent", (RenderFragment)(text => text.AddContent(0, value)));
                item.CloseComponent();
            }));
            builder.CloseComponent();
        };

        /// <summary>
        /// Every field except Email gets a For expression, which ties its validation messages to
        /// that property. Email is read-only, so it can be seen but not changed.
        /// </summary>
        private RenderFragment ProfileFields() => builder =>
        {
            builder.AddContent(0, TextField(Resource.Email, UserForEdit.Email, value => UserForEdit.Email = value, readOnly: true));
            builder.AddContent(1, TextField(Resource.Name, UserForEdit.Name, value => UserForEdit.Name = value, () => UserForEdit.Name));
            builder.AddContent(2, TextField(Resource.Surname, UserForEdit.Surname, value => UserForEdit.Surname = value, () => UserForEdit.Surname));
            builder.AddContent(3, TextField(Resource.Job_Title, UserForEdit.JobTitle, value => UserForEdit.JobTitle = value, () => UserForEdit.JobTitle));
            builder.AddContent(4, TextField(Resource.Phone_Number, UserForEdit.PhoneNumber, value => UserForEdit.PhoneNumber = value, () => UserForEdit.PhoneNumber));
        };

        /// <summary>
        /// Country Name is read-only but still passes a For expression. Street Address is the only
        /// field here without one.
        /// </summary>
        private RenderFragment AddressFields() => builder =>
        {
            builder.AddContent(0, TextField("Street Address", UserForEdit.StreetAddress, value => UserForEdit.StreetAddress = value));
            builder.AddContent(1, TextField("More Address", UserForEdit.OptionalAddress, value => UserForEdit.OptionalAddress = value, () => UserForEdit.OptionalAddress));
            builder.AddContent(2, TextField("City", UserForEdit.City, value => UserForEdit.City = value, () => UserForEdit.City));
            builder.AddContent(3, TextField("Postal Code", UserForEdit.ZipCode, value => UserForEdit.ZipCode = value, () => UserForEdit.ZipCode));
            builder.AddContent(4, TextField("Country Name", UserForEdit.CountryName, value => UserForEdit.CountryName = value, () => UserForEdit.CountryName, readOnly: true));
        };

        /// <summary>
        /// Value is set once per render, and ValueChanged writes each change back through setValue.
        /// That callback targets this component, so the page re-renders with the new model value.
        /// ReadOnly and For are added only when supplied; skipping their sequence numbers is
        /// allowed because the numbers stay fixed per code location.
        /// </summary>
        private RenderFragment TextField(string label, string value, Action<string> setValue, Expression<Func<string>> validationFor = null, bool readOnly = false) => builder =>
        {
            builder.OpenComponent<MudTextField<string>>(0);
            if (readOnly)
            {
                builder.AddAttribute(1, "ReadOnly", true);
            }
            builder.AddAttribute(2, "Label", label);
            builder.AddAttribute(3, "Variant", Variant.Outlined);
            if (validationFor != null)
            {
                builder.AddAttribute(4, "For", validationFor);
            }
            builder.AddAttribute(5, "Value", value);
            builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
            builder.CloseComponent();
        };

        /// <summary>
        /// Wraps the given fields in an EditForm whose model is UserForEdit. OnValidSubmit calls
        /// onValidSubmit only after the form's validators pass. Below the Update button, a
        /// validation summary sits in a panel that is disabled, expanded and has no icon, so it
        /// cannot be collapsed.
        /// </summary>
        private RenderFragment EditCard(Func<Task> onValidSubmit, RenderFragment fields) => builder =>
        {
            builder.OpenComponent<EditForm>(0);
            builder.AddAttribute(1, "Model", UserForEdit);
            builder.AddAttribute(2, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, onValidSubmit));
            builder.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)(context => form =>
            {
                form.OpenComponent<EditContextServerSideValidator>(0);
                // Re-captured on every render of this form, replacing any reference taken from the
                // other panel's form.
                form.AddComponentReferenceCapture(1, reference => EditContextServerSideValidator = (EditContextServerSideValidator)reference);
                form.CloseComponent();
                // Runs FluentValidation rules for the form model, so OnValidSubmit fires only when
                // they pass.
                form.OpenComponent<FluentValidationValidator>(2);
                form.CloseComponent();
                form.OpenComponent<MudCard>(3);
                form.AddAttribute(4, "ChildContent", (RenderFragment)(card =>
                {
                    card.OpenComponent<MudCardContent>(0);
                    // The fields fragment comes from ProfileFields or AddressFields; both edit the
                    // same UserForEdit that the form validates.
                    card.AddAttribute(1, "ChildContent", fields);
                    card.CloseComponent();
                    card.OpenComponent<MudCardActions>(2);
                    card.AddAttribute(3, "Class", "pb-4 pl-4");
                    card.AddAttribute(4, "ChildContent", (RenderFragment)(actions =>
                    {
                        actions.OpenComponent<MudButton>(0);
                        // A Submit-type button makes the EditForm validate and then, if valid,
                        // invoke OnValidSubmit.
                        actions.AddAttribute(1, "ButtonType", ButtonType.Submit);
                        actions.AddAttribute(2, "Variant", Variant.Filled);
                        actions.AddAttribute(3, "Color", Color.Primary);
                        actions.AddAttribute(4, "Class", "ml-auto");
                        actions.AddAttribute(5, "FullWidth", true);
                        actions.AddAttribute(6, "ChildContent", (RenderFragment)(text => text.AddContent(0, Resource.Update)));
                        actions.CloseComponent();
                    }));
                    card.CloseComponent();
                    card.OpenComponent<MudDivider>(5);
                    card.CloseComponent();
                    card.OpenComponent<MudExpansionPanels>(6);
                    card.AddAttribute(7, "ChildContent", (RenderFragment)(panels =>
                    {
                        panels.OpenComponent<MudExpansionPanel>(0);
                        panels.AddAttribute(1, "Text", Resource.Validation_Summary);
                        panels.AddAttribute(2, "Expanded", true);
                        panels.AddAttribute(3, "Disabled", true);
                        panels.AddAttribute(4, "HideIcon", true);
                        panels.AddAttribute(5, "ChildContent", (RenderFragment)(summary =>
                        {
                            summary.OpenComponent<MudText>(0);
                            summary.AddAttribute(1, "Color", Color.Error);
                            summary.AddAttribute(2, "ChildContent", (RenderFragment)(text =>
                            {
                                // Lists all validation messages currently held by this form's
                                // EditContext, shown in the error colour.
                                text.OpenComponent<ValidationSummary>(0);
                                text.CloseComponent();
                            }));
                            summary.CloseComponent();
                        }));
                        panels.CloseComponent();
                    }));
                    card.CloseComponent();
                }));
                form.CloseComponent();
            }));
            builder.CloseComponent();
        };
    }
}
