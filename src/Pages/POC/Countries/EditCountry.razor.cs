/*
 * Blazor page that loads one country by its route id, shows it in an edit form built by hand in
 * BuildRenderTree, and sends the changes back after the user confirms. OnInitializedAsync sets the
 * breadcrumb trail and fills CountryForEditVm through CountryClient. Each input binds straight to
 * that view model through a value and ValueChanged pair. On a valid submit, SubmitForm asks for
 * confirmation, copies the view model into an UpdateCountryCommand and sends it. Success shows a
 * snackbar and returns to the list; failure goes to the validator components whose references are
 * captured while rendering.
 */
using System.Linq.Expressions;
using Taltelor.EnterpriseBlazor.Features.POC.Countries.Commands.UpdateCountry;
using Taltelor.EnterpriseBlazor.Features.POC.Countries.Queries.GetCountryForEdit;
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
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Pages.POC.Countries
{
    /// <summary>
    /// Only users in the Super-Admin or Admin role reach this page, and the :int constraint means a
    /// non-numeric id does not match this route.
    /// </summary>
    [Authorize(Roles = "Super-Admin,Admin")]
    [Route("/poc/countries/editcountry/{countryId:int}")]
    public class EditCountry: ComponentBase
    {
        #region Properties

        /// <summary>
        /// Bound from the {countryId:int} route segment and read only once, as the query Id during
        /// initialization.
        /// </summary>
        [Parameter]
        public int CountryId { get; set; }
        [Inject]
        NavigationManager NavigationManager { get; set; } = default!;
        [Inject]
        IDialogService DialogService { get; set; } = default!;
        [Inject]
        ISnackbar Snackbar { get; set; } = default!;
        [Inject]
        IBreadcrumbService BreadcrumbService { get; set; } = default!;
        [Inject]
        ICountryClient CountryClient { get; set; } = default!;
        /// <summary>
        /// Not injected: it is assigned by the component reference capture in BuildRenderTree. Both
        /// the load and the update error paths pass errors to it.
        /// </summary>
        ServerSideValidator ServerSideValidator { get; set; } = default!;
        /// <summary>
        /// Captured from inside the EditForm's child content, so it sits within that form's
        /// EditContext; only the update path uses it.
        /// </summary>
        private EditContextServerSideValidator EditContextServerSideValidator { get; set; } = default!;
        /// <summary>
        /// Starts as an empty instance so the form has a model to bind on the first render. It is
        /// replaced by whatever the load returns.
        /// </summary>
        private CountryForEdit CountryForEditVm { get; set; } = new CountryForEdit();
        /// <summary>
        /// Rebuilt from the view model on every confirmed submit.
        /// </summary>
        private UpdateCountryCommand UpdateCountryCommand { get; set; } = default!;

        #endregion

        #region Methods

        protected override async Task OnInitializedAsync()
        {
            // Set before the fetch so the trail is already shown while the country is still
            // loading.
            BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>
            {
                new BreadcrumbItem(Resource.Home, href: "/"),
                new BreadcrumbItem("Countries", href: "/admin/countries"),
                new BreadcrumbItem("Edit Country", href: "#", disabled: true)
            });
            var httpResponse = await CountryClient.GetCountry(new GetCountryForEditQuery 
            { 
                Id = CountryId
            });
            if (httpResponse.Success)
            {
                // The response is checked with a type test; a response of any other type makes
                // result null, and the ?. then yields null.
                var result = httpResponse.Response as SuccessResult<CountryForEdit>;
                CountryForEditVm = result?.Result;
            }
            else 
            { 
                // A failed load is shown only by the page-level validator, because nothing in the
                // form has been edited yet.
                var error = httpResponse.Response as ExceptionResult;
                ServerSideValidator.Validate(error);
            }
        }
        /// <summary>
        /// Runs through the EditForm's OnValidSubmit callback, so it starts only when the form's
        /// EditContext reports no validation messages.
        /// </summary>
        private async Task SubmitForm()
        {
            // The keys are matched by name to DialogModal's parameters.
            var parameters = new DialogParameters
            {
                { "ContentText", "Are you sure you want to update Country" },
                { "ButtonText", Resource.Yes },
                { "Color", Color.Error }
            };
            var options = new DialogOptions { CloseButton = true, MaxWidth = MaxWidth.ExtraSmall };
            var dialog = DialogService.Show<DialogModal>("Confirm", parameters, options);
            // Waits for the user's choice; closing the dialog with its close button counts as
            // canceled, and nothing is sent.
            var result = await dialog.Result;
            if (!result.Canceled)
            {
                // Copies each field one by one, so the command carries a snapshot of the form at
                // the moment of confirmation.
                UpdateCountryCommand = new UpdateCountryCommand
                {
                    Id = CountryForEditVm.Id,
                    Name = CountryForEditVm.Name,
                    TwoLetterIsoCode = CountryForEditVm.TwoLetterIsoCode,
                    ThreeLetterIsoCode = CountryForEditVm.ThreeLetterIsoCode,
                    DisplayOrder = CountryForEditVm.DisplayOrder,
                    NumaricIsoCode = CountryForEditVm.NumaricIsoCode,
                    Active = CountryForEditVm.Active
                };
                var httpResponse = await CountryClient.UpdateCountry(UpdateCountryCommand);
                if (httpResponse.Success)
                {
                    var successResult = httpResponse.Response as SuccessResult<string>;
                    // Shows the message string that the server returned for the update.
                    Snackbar.Add(successResult.Result, Severity.Success);
                    // Goes to the same list route as the Countries breadcrumb.
                    NavigationManager.NavigateTo("/admin/countries");
                }
                else
                {
                    var error = httpResponse.Response as ExceptionResult;
                    // The same error goes to both validators: first the one bound to the form's
                    // EditContext, then the page-level one.
                    EditContextServerSideValidator.Validate(error);
                    ServerSideValidator.Validate(error);
                }
            }
        }

        /// <summary>
        /// Builds by hand the tree that Razor markup would produce. Sequence numbers only need to
        /// be unique within one builder call, so each nested RenderFragment starts again at 0.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddAttribute(1, "Typo", Typo.h5);
            builder.AddAttribute(2, "Color", Color.Primary);
            builder.AddAttribute(3, "Class", "mb-4");
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(5, "Edit Country")));
            builder.CloseComponent();

            // The capture callback assigns the field once the component instance exists, and the
            // error handlers read it through that field.
            builder.OpenComponent<ServerSideValidator>(6);
            builder.AddComponentReferenceCapture(7, value => ServerSideValidator = (ServerSideValidator)value);
            builder.CloseComponent();

            builder.OpenComponent<EditForm>(8);
            // When the load replaces CountryForEditVm, the next render passes the new model, and
            // EditForm creates a fresh EditContext for it.
            builder.AddAttribute(9, "Model", CountryForEditVm);
            // Uses SubmitForm as a parameterless handler, so the EditContext argument is ignored.
            // Passing this as receiver makes the page re-render after the handler finishes.
            builder.AddAttribute(10, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, SubmitForm));
            builder.AddAttribute(11, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
            {
                formBuilder.OpenComponent<EditContextServerSideValidator>(20);
                formBuilder.AddComponentReferenceCapture(21, value => EditContextServerSideValidator = (EditContextServerSideValidator)value);
                formBuilder.CloseComponent();
                formBuilder.OpenComponent<MudCard>(0);
                formBuilder.AddAttribute(1, "ChildContent", (RenderFragment)(cardBuilder =>
                {
                    cardBuilder.OpenComponent<MudCardContent>(0);
                    cardBuilder.AddAttribute(1, "ChildContent", (RenderFragment)(contentBuilder =>
                    {
                        contentBuilder.OpenComponent<MudGrid>(0);
                        contentBuilder.AddAttribute(1, "ChildContent", (RenderFragment)(gridBuilder =>
                        {
                            // Each field receives a getter expression for its For binding, the
                            // current value, and a setter that writes the edited value back into
                            // the view model.
                            AddGridItem(gridBuilder, 0, 6, itemBuilder => AddTextField(itemBuilder, "Name",
                                () => CountryForEditVm.Name, CountryForEditVm.Name, value => CountryForEditVm.Name = value));
                        }));
                        contentBuilder.CloseComponent();

                        contentBuilder.OpenComponent<MudGrid>(2);
                        contentBuilder.AddAttribute(3, "ChildContent", (RenderFragment)(gridBuilder =>
                        {
                            // The items use sequences 0, 10, 20, 30 and 40 because AddGridItem
                            // takes sequence, +1 and +2, which keeps each item's range clear of
                            // the next one.
                            AddGridItem(gridBuilder, 0, 6, itemBuilder => AddTextField(itemBuilder, "Two Letters Code",
                                () => CountryForEditVm.TwoLetterIsoCode, CountryForEditVm.TwoLetterIsoCode, value => CountryForEditVm.TwoLetterIsoCode = value));
                            AddGridItem(gridBuilder, 10, 6, itemBuilder => AddTextField(itemBuilder, "Three Letter Code",
                                () => CountryForEditVm.ThreeLetterIsoCode, CountryForEditVm.ThreeLetterIsoCode, value => CountryForEditVm.ThreeLetterIsoCode = value));
                            AddGridItem(gridBuilder, 20, 6, itemBuilder => AddTextField(itemBuilder, "Numeric Code",
                                () => CountryForEditVm.NumaricIsoCode, CountryForEditVm.NumaricIsoCode, value => CountryForEditVm.NumaricIsoCode = value));
                            // T is inferred from the property's type, so a non-string property
                            // gets a MudTextField of that type rather than a string field.
                            AddGridItem(gridBuilder, 30, 6, itemBuilder => AddTextField(itemBuilder, "Display Order",
                                () => CountryForEditVm.DisplayOrder, CountryForEditVm.DisplayOrder, value => CountryForEditVm.DisplayOrder = value));
                            // xs 12 spans the full row, while the 6 used above takes half of the
                            // 12-column grid.
                            AddGridItem(gridBuilder, 40, 12, itemBuilder =>
                            {
                                itemBuilder.OpenComponent<MudSwitch<bool>>(0);
                                itemBuilder.AddAttribute(1, "Label", "Active");
                                itemBuilder.AddAttribute(2, "Color", Color.Primary);
                                itemBuilder.AddAttribute(3, "For", (Expression<Func<bool>>)(() => CountryForEditVm.Active));
                                itemBuilder.AddAttribute(4, "Value", CountryForEditVm.Active);
                                // Writes the toggled value back to the view model; passing this as
                                // receiver re-renders the page so the switch shows the new value.
                                itemBuilder.AddAttribute(5, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => CountryForEditVm.Active = value));
                                itemBuilder.CloseComponent();
                            });
                        }));
                        contentBuilder.CloseComponent();
                    }));
                    cardBuilder.CloseComponent();

                    cardBuilder.OpenComponent<MudCardActions>(2);
                    cardBuilder.AddAttribute(3, "Class", "pb-4 pl-4");
                    cardBuilder.AddAttribute(4, "ChildContent", (RenderFragment)(actionsBuilder =>
                    {
                        actionsBuilder.OpenComponent<MudButton>(0);
                        // The submit type makes the click submit the surrounding EditForm, and a
                        // valid submit reaches SubmitForm.
                        actionsBuilder.AddAttribute(1, "ButtonType", ButtonType.Submit);
                        actionsBuilder.AddAttribute(2, "Variant", Variant.Filled);
                        actionsBuilder.AddAttribute(3, "Color", Color.Primary);
                        actionsBuilder.AddAttribute(4, "Class", "ml-auto");
                        actionsBuilder.AddAttribute(5, "FullWidth", true);
                        actionsBuilder.AddAttribute(6, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(7, Resource.Save)));
                        actionsBuilder.CloseComponent();
                    }));
                    cardBuilder.CloseComponent();

                    // Sequence 5 follows the actions component's range of 2 to 4 within the card's
                    // fragment.
                    cardBuilder.OpenComponent<MudDivider>(5);
                    cardBuilder.CloseComponent();
                }));
                formBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Uses three consecutive sequence numbers starting at sequence. For example, sequence 20
        /// gives MudItem 20, xs 21 and ChildContent 22.
        /// </summary>
        private static void AddGridItem(RenderTreeBuilder builder, int sequence, int xs, RenderFragment content)
        {
            builder.OpenComponent<MudItem>(sequence);
            builder.AddAttribute(sequence + 1, "xs", xs);
            builder.AddAttribute(sequence + 2, "ChildContent", content);
            builder.CloseComponent();
        }

        /// <summary>
        /// An instance method because EventCallback.Factory needs this as the receiver. Fixed
        /// sequences 0 to 6 are enough because each call renders inside its own grid-item fragment.
        /// </summary>
        private void AddTextField<T>(RenderTreeBuilder builder, string label, Expression<Func<T>> field, T value, Action<T> setValue)
        {
            builder.OpenComponent<MudTextField<T>>(0);
            builder.AddAttribute(1, "Label", label);
            builder.AddAttribute(2, "Variant", Variant.Text);
            builder.AddAttribute(3, "Margin", Margin.Dense);
            builder.AddAttribute(4, "For", field);
            builder.AddAttribute(5, "Value", value);
            builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<T>(this, setValue));
            builder.CloseComponent();
        }
        #endregion

    }
}
