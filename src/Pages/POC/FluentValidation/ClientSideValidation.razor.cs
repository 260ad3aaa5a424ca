/*
 * Renders a page for creating an applicant, where the form is checked in the browser by a
 * FluentValidation validator and, after a rejected submit, shows the errors the server sent back.
 * The render tree is built by hand. BuildRenderTree emits a title with a tips popover, a
 * page-level ServerSideValidator and an EditForm bound to CreateApplicantCommand, and nested
 * builder methods fill the form with fields, a BMI card, a save button and a validation summary. A
 * valid submit sends the command through ApplicantsClient. On success a snackbar shows the message
 * and the model is reset; on failure the error result goes to both validator references captured
 * during rendering.
 */
using Blazored.FluentValidation;
using Taltelor.EnterpriseBlazor.Features.POC.Applicants.Commands.CreateApplicant;
using Taltelor.EnterpriseBlazor.Helpers;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using Taltelor.FrontendResources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Pages.POC.FluentValidation
{
    /// <summary>
    /// Sequence numbers restart at 0 inside every builder method, because each RenderFragment gets
    /// its own frame list. The helpers open a region so callers pass one number per widget.
    /// </summary>
    public class ClientSideValidation : ComponentBase
    {
        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private IApplicantsClient ApplicantsClient { get; set; }
        [Inject] private IBreadcrumbService BreadcrumbService { get; set; }
        /// <summary>
        /// Set by the reference capture in BuildRenderTree, so it is null until the first render
        /// completes.
        /// </summary>
        private ServerSideValidator? ServerSideValidator { get; set; }
        /// <summary>
        /// Captured from inside the EditForm's child content in BuildForm, so it exists only once
        /// the form body has rendered.
        /// </summary>
        private EditContextServerSideValidator? EditContextServerSideValidator { get; set; }
        /// <summary>
        /// Instance passed as the EditForm Model. SubmitForm replaces it after a success, and
        /// EditForm builds a new EditContext when its Model changes, which drops the previous field
        /// state and messages.
        /// </summary>
        private CreateApplicantCommand CreateApplicantCommand { get; set; } = new();
        private bool IsTipsOpen { get; set; }

        protected override void OnInitialized()
        {
            BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>
            {
                new(Resource.Home, href: "/", disabled: false),
                new(Resource.Fluent_Validation, href: "#", disabled: true),
                new(Resource.Client_Side_Validation, href: "#", disabled: true),
                new(Resource.Add_Applicant, href: "#", disabled: true)
            });
            // Starts the date of birth exactly 18 years back, the same value the date picker uses
            // as MaxDate, so the default is the latest date the picker allows.
            CreateApplicantCommand.DateOfBirth = DateTime.Now.AddYears(-18);
        }

        private void TipsToggle()
        {
            // Shared by the title's floating button and the popover's Close button. Callbacks
            // created with this component as receiver re-render it, so the popover reads the new
            // flag.
            IsTipsOpen = !IsTipsOpen;
        }

        private async Task SubmitForm()
        {
            // Runs only from OnValidSubmit, so the request is sent only after client-side
            // validation has passed. The wrapper's Success flag picks the branch below.
            HttpResponseWrapper<object> responseWrapper = await ApplicantsClient.FluentValidation(CreateApplicantCommand);
            if (responseWrapper.Success)
            {
                // On success the response is read as a SuccessResult carrying a
                // CreateApplicantResponse, and its SuccessMessage is shown.
                SuccessResult<CreateApplicantResponse> result = responseWrapper.Response as SuccessResult<CreateApplicantResponse>;
                Snackbar.Add(result.Result.SuccessMessage, Severity.Success);
                // A fresh command clears the form for the next applicant.
                CreateApplicantCommand = new CreateApplicantCommand();
            }
            else
            {
                // On failure the response is read as an ExceptionResult and given to both
                // validators: the one inside the EditForm and the one rendered above it.
                ExceptionResult validation = responseWrapper.Response as ExceptionResult;
                EditContextServerSideValidator.Validate(validation);
                ServerSideValidator.Validate(validation);
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The sequence numbers here are fixed literals per call site, which lets Blazor's diff
            // match frames between renders.
            builder.OpenComponent<MudText>(0);
            builder.AddAttribute(1, "Typo", Typo.h5);
            builder.AddAttribute(2, "Color", Color.Primary);
            builder.AddAttribute(3, "Class", "mb-4");
            builder.AddAttribute(4, "ChildContent", (RenderFragment)BuildTitle);
            builder.CloseComponent();

            builder.OpenComponent<ServerSideValidator>(5);
            // Stores the rendered component instance so SubmitForm can push server errors to it.
            builder.AddComponentReferenceCapture(6, component => ServerSideValidator = (ServerSideValidator)component);
            builder.CloseComponent();

            builder.OpenComponent<EditForm>(7);
            builder.AddAttribute(8, "Model", CreateApplicantCommand);
            // OnValidSubmit fires only when the EditContext validates without errors, which here
            // includes the FluentValidationValidator added in BuildForm.
            builder.AddAttribute(9, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, SubmitForm));
            // The EditContext argument is ignored; BuildForm reads the component's own state
            // instead.
            builder.AddAttribute(10, "ChildContent", (RenderFragment<EditContext>)(context => BuildForm));
            builder.CloseComponent();
        }

        private void BuildTitle(RenderTreeBuilder builder)
        {
            // Title text first, then the tips button and the popover it controls.
            builder.AddContent(0, Resource.Client_Side_Validation);

            builder.OpenComponent<MudFab>(1);
            builder.AddAttribute(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, TipsToggle));
            builder.AddAttribute(3, "Label", Resource.Tips);
            builder.AddAttribute(4, "Color", Color.Secondary);
            builder.AddAttribute(5, "StartIcon", Icons.Material.Filled.TipsAndUpdates);
            builder.AddAttribute(6, "Size", Size.Small);
            builder.AddAttribute(7, "IconSize", Size.Small);
            builder.AddAttribute(8, "Class", "ma-2");
            builder.CloseComponent();

            // The popover sits inside a div given the relative class. Its Open value is read from
            // IsTipsOpen on every render.
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "Class", "relative");
            builder.OpenComponent<MudPopover>(11);
            builder.AddAttribute(12, "Open", IsTipsOpen);
            builder.AddAttribute(13, "Class", "px-4 pt-4");
            builder.AddAttribute(14, "ChildContent", (RenderFragment)BuildTips);
            builder.CloseComponent();
            builder.CloseElement();
        }

        private void BuildTips(RenderTreeBuilder builder)
        {
            // Headings and dividers alternate with increasing sequence numbers. AddHeading wraps
            // its content in a region, while AddDivider uses the given number directly.
            AddHeading(builder, 0, null, TextFragment("This form supports both client-side and server-side validation."));
            AddHeading(builder, 1, null, TextFragment("This form contains conditional validation rules."));
            AddDivider(builder, 2);
            AddHeading(builder, 3, "mt-4", TextFragment("In the Client Side Validation you can provide a better user experience by responding quickly at the browser level. When you perform a Client Side Validation, all the user inputs validated in the user's browser itself."));
            AddDivider(builder, 4);
            AddHeading(builder, 5, "mt-4", TextFragment("Client Side validation does not require a round trip to the server, so the network traffic which will help your server perform better."));
            AddDivider(builder, 6);
            AddHeading(builder, 7, "mt-4", TextFragment("This type of validation is done on the browser side using the same Command Validator which is used in server-side validation."));
            AddDivider(builder, 8);
            // Passes the method group as a RenderFragment so the heading can mix text with a link.
            AddHeading(builder, 9, "mt-4", BuildFluentValidationLink);
            AddDivider(builder, 10);

            builder.OpenComponent<MudButton>(11);
            builder.AddAttribute(12, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, TipsToggle));
            builder.AddAttribute(13, "Variant", Variant.Filled);
            builder.AddAttribute(14, "Color", Color.Error);
            builder.AddAttribute(15, "Class", "ml-auto mr-n3 mb-1 mt-4");
            builder.AddAttribute(16, "ChildContent", TextFragment(Resource.Close));
            builder.CloseComponent();
        }

        private void BuildFluentValidationLink(RenderTreeBuilder builder)
        {
            builder.AddContent(0, "The Command Validator contains a set of validation rules implemented using ");
            builder.OpenComponent<MudLink>(1);
            builder.AddAttribute(2, "Typo", Typo.body2);
            builder.AddAttribute(3, "Target", "blank");
            builder.AddAttribute(4, "Href", "https://fluentvalidation.net/");
            builder.AddAttribute(5, "ChildContent", TextFragment(" Fluent Validation library"));
            builder.CloseComponent();
            builder.AddContent(6, ".");
        }

        private void BuildForm(RenderTreeBuilder builder)
        {
            // Rendered inside the form's child content, unlike the ServerSideValidator in
            // BuildRenderTree; its reference is captured for SubmitForm.
            builder.OpenComponent<EditContextServerSideValidator>(0);
            builder.AddComponentReferenceCapture(1, component => EditContextServerSideValidator = (EditContextServerSideValidator)component);
            builder.CloseComponent();

            // Blazored's validator hooks into the form's cascaded EditContext and runs the model's
            // FluentValidation rules on field changes and on submit.
            builder.OpenComponent<FluentValidationValidator>(2);
            builder.CloseComponent();

            builder.OpenComponent<MudCard>(3);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)BuildFormCard);
            builder.CloseComponent();
        }

        private void BuildFormCard(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudCardContent>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)BuildApplicantFields);
            builder.CloseComponent();

            builder.OpenComponent<MudCardActions>(2);
            builder.AddAttribute(3, "Class", "pb-4 pl-4");
            builder.AddAttribute(4, "ChildContent", (RenderFragment)BuildSaveButton);
            builder.CloseComponent();

            AddDivider(builder, 5);

            builder.OpenComponent<MudExpansionPanels>(6);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)BuildValidationSummaryPanel);
            builder.CloseComponent();
        }

        private void BuildApplicantFields(RenderTreeBuilder builder)
        {
            // Each field passes a For expression so its validation messages match that property.
            // The value and setter pair read from and write to the command directly.
            AddNumericField(builder, 0, Resource.SSN, () => CreateApplicantCommand.Ssn, CreateApplicantCommand.Ssn, value => CreateApplicantCommand.Ssn = value);
            AddTextField(builder, 1, Resource.First_Name, () => CreateApplicantCommand.FirstName, CreateApplicantCommand.FirstName, value => CreateApplicantCommand.FirstName = value);
            AddTextField(builder, 2, Resource.Last_Name, () => CreateApplicantCommand.LastName, CreateApplicantCommand.LastName, value => CreateApplicantCommand.LastName = value);

            builder.OpenComponent<MudDatePicker>(3);
            builder.AddAttribute(4, "Label", Resource.Date_of_Birth);
            builder.AddAttribute(5, "Variant", Variant.Outlined);
            // The cast is needed because AddAttribute takes an object, and a bare lambda cannot
            // convert to object. The expression type must match the picker's For parameter, which
            // uses DateTime?.
            builder.AddAttribute(6, "For", (Expression<Func<DateTime?>>)(() => CreateApplicantCommand.DateOfBirth));
            builder.AddAttribute(7, "Rounded", true);
            builder.AddAttribute(8, "Elevation", 12);
            builder.AddAttribute(9, "ShowWeekNumbers", true);
            builder.AddAttribute(11, "OpenTo", OpenTo.Month);
            // Recomputed on every render from the current time.
            builder.AddAttribute(12, "MaxDate", DateTime.Now.AddYears(-18));
            builder.AddAttribute(13, "Date", CreateApplicantCommand.DateOfBirth);
            // Writes the picked date back to the command; a null value clears it.
            builder.AddAttribute(14, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, value => CreateApplicantCommand.DateOfBirth = value));
            builder.CloseComponent();

            builder.OpenComponent<MudCard>(15);
            builder.AddAttribute(16, "ChildContent", (RenderFragment)BuildBmiCard);
            builder.CloseComponent();
        }

        private void BuildBmiCard(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudCardHeader>(0);
            builder.AddAttribute(1, "CardHeaderContent", (RenderFragment)(header =>
            {
                header.OpenComponent<MudText>(0);
                header.AddAttribute(1, "Typo", Typo.h6);
                header.AddAttribute(2, "ChildContent", TextFragment(Resource.Body_Mass_Index));
                header.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudCardContent>(2);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)BuildBmiGrid);
            builder.CloseComponent();
        }

        private void BuildBmiGrid(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(grid =>
            {
                // Two grid items, each half a row wide per AddGridItem, place the BMI inputs
                // beside the image.
                AddGridItem(grid, 0, BuildBmiFields);
                AddGridItem(grid, 1, BuildBmiImage);
            }));
            builder.CloseComponent();
        }

        private void BuildBmiFields(RenderTreeBuilder builder)
        {
            AddNumericField(builder, 0, Resource.Height, () => CreateApplicantCommand.Height, CreateApplicantCommand.Height, value => CreateApplicantCommand.Height = value);
            AddNumericField(builder, 1, Resource.Weight, () => CreateApplicantCommand.Weight, CreateApplicantCommand.Weight, value => CreateApplicantCommand.Weight = value);
            // Shown read-only, so the user cannot type into the BMI field.
            AddNumericField(builder, 2, Resource.BMI, () => CreateApplicantCommand.Bmi, CreateApplicantCommand.Bmi, value => CreateApplicantCommand.Bmi = value, readOnly: true);
            builder.AddMarkupContent(3, "<br>");
            AddAlert(builder, 4, Resource.BMI_Info);
            builder.AddMarkupContent(5, "<br>");
            AddAlert(builder, 6, Resource.BMI_Details);
        }

        private void BuildBmiImage(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudPaper>(0);
            builder.AddAttribute(1, "Class", "d-flex align-center justify-center mud-width-full py-8");
            // The markup string is inserted as raw HTML rather than as encoded text.
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(paper => paper.AddMarkupContent(0, "<img width=\"95%\" src=\"/images/bmi.jpg\">")));
            builder.CloseComponent();
        }

        private void BuildSaveButton(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudButton>(0);
            // A submit-type button submits the enclosing EditForm, which runs validation and then
            // OnValidSubmit.
            builder.AddAttribute(1, "ButtonType", ButtonType.Submit);
            builder.AddAttribute(2, "Variant", Variant.Filled);
            builder.AddAttribute(3, "Color", Color.Primary);
            builder.AddAttribute(4, "Class", "ml-auto");
            builder.AddAttribute(5, "FullWidth", true);
            builder.AddAttribute(6, "ChildContent", TextFragment(Resource.Save));
            builder.CloseComponent();
        }

        private void BuildValidationSummaryPanel(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudExpansionPanel>(0);
            builder.AddAttribute(1, "Text", Resource.Validation_Summary);
            // Expanded together with Disabled and HideIcon keeps the panel permanently open, with
            // no way to collapse it.
            builder.AddAttribute(2, "Expanded", true);
            builder.AddAttribute(3, "Disabled", true);
            builder.AddAttribute(4, "HideIcon", true);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(panel =>
            {
                panel.OpenComponent<MudText>(0);
                panel.AddAttribute(1, "Color", Color.Error);
                panel.AddAttribute(2, "ChildContent", (RenderFragment)(summary =>
                {
                    // ValidationSummary lists every message currently held by the cascaded
                    // EditContext.
                    summary.OpenComponent<ValidationSummary>(0);
                    summary.CloseComponent();
                }));
                panel.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Used with T inferred from the property expression, as for Ssn, Height, Weight and Bmi.
        /// The region isolates the inner sequence numbers 0–6, so several calls can share one
        /// parent builder with distinct sequence values.
        /// </summary>
        private void AddNumericField<T>(RenderTreeBuilder builder, int sequence, string label, Expression<Func<T>> field, T value, Action<T> setValue, bool readOnly = false)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudNumericField<T>>(0);
            builder.AddAttribute(1, "Label", label);
            builder.AddAttribute(2, "Variant", Variant.Outlined);
            builder.AddAttribute(3, "For", field);
            // The ReadOnly attribute is emitted only when requested. Skipping sequence 4 otherwise
            // is allowed, since sequence numbers only need to increase.
            if (readOnly)
            {
                builder.AddAttribute(4, "ReadOnly", true);
            }
            builder.AddAttribute(5, "Value", value);
            // The setter is wrapped as an EventCallback so each edit re-renders this component
            // with the new value.
            builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<T>(this, setValue));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Same pattern as AddNumericField, fixed to string values for MudTextField.
        /// </summary>
        private void AddTextField(RenderTreeBuilder builder, int sequence, string label, Expression<Func<string>> field, string value, Action<string> setValue)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudTextField<string>>(0);
            builder.AddAttribute(1, "Label", label);
            builder.AddAttribute(2, "Variant", Variant.Outlined);
            builder.AddAttribute(3, "For", field);
            builder.AddAttribute(4, "Value", value);
            builder.AddAttribute(5, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private static void AddGridItem(RenderTreeBuilder builder, int sequence, RenderFragment content)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudItem>(0);
            // MudGrid splits a row into 12 columns, so xs 6 gives each item half the row at every
            // screen size.
            builder.AddAttribute(1, "xs", 6);
            builder.AddAttribute(2, "ChildContent", content);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Info-severity alert with plain text content, wrapped in a region like the other helpers.
        /// </summary>
        private static void AddAlert(RenderTreeBuilder builder, int sequence, string text)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudAlert>(0);
            builder.AddAttribute(1, "Elevation", 2);
            builder.AddAttribute(2, "Severity", Severity.Info);
            builder.AddAttribute(3, "ChildContent", TextFragment(text));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private static void AddHeading(RenderTreeBuilder builder, int sequence, string cssClass, RenderFragment content)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudElement>(0);
            builder.AddAttribute(1, "HtmlTag", "h4");
            // A null class leaves the attribute out entirely, so headings without extra spacing
            // get no Class attribute.
            if (cssClass != null)
            {
                builder.AddAttribute(2, "Class", cssClass);
            }
            builder.AddAttribute(3, "ChildContent", content);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// No region here, because the component has no inner attributes needing their own sequence
        /// space.
        /// </summary>
        private static void AddDivider(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenComponent<MudDivider>(sequence);
            builder.CloseComponent();
        }

        /// <summary>
        /// Wraps a string as a RenderFragment that writes it as text at sequence 0. It is used
        /// wherever a component's ChildContent is plain text.
        /// </summary>
        private static RenderFragment TextFragment(string text) => builder => builder.AddContent(0, text);
    }
}
