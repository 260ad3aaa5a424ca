/*
 * Loads the signed-in user's editable details once, when the component initializes, through the
 * manage client. It then renders an edit form over that object, building the render tree by hand.
 * Each text field writes straight back into UserForEdit through its ValueChanged callback, so one
 * object is both the form model and the source of the update command. Submitting runs client-side
 * FluentValidation first; only a valid form reaches UpdateUserProfile. That method shows the
 * server's success message as a snackbar, or hands the failure to the two server-side validator
 * components. Both validators are reached through component references captured during rendering,
 * so they exist only after a render has included them.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Blazored.FluentValidation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Taltelor.EnterpriseBlazor.Features.Identity.Manage.Commands.UpdateUserProfile;
using Taltelor.EnterpriseBlazor.Features.Identity.Manage.Queries.GetUser;
using Taltelor.EnterpriseBlazor.Helpers;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Shared;
using Taltelor.FrontendResources;
using MudBlazor;
using Taltelor.EnterpriseBlazor.Features.Identity.Manage.Commands.ChangeUserPassword;
using Microsoft.Extensions.Configuration;
using System.Security.Claims;
using Taltelor.EnterpriseBlazor.Providers;

namespace Taltelor.EnterpriseBlazor.Pages.Account.Manage
{
    [Route("/account/manage/index")]
    public class Profile : ComponentBase
    {
        #region Injects
        [Inject] ISnackbar Snackbar { get; set; }
        [Inject] IManageClient ManageClient { get; set; }
        #endregion Injects
        #region Properties
        /// <summary>
        /// Captured in BuildRenderTree outside the form, so it is rendered even when loading fails
        /// and the form never appears.
        /// </summary>
        private ServerSideValidator ServerSideValidator { get; set; }
        /// <summary>
        /// Captured inside the form content, so it is set only after UserForEdit has loaded and the
        /// form has rendered; UpdateUserProfile can only be triggered from that form.
        /// </summary>
        private EditContextServerSideValidator EditContextServerSideValidator { get; set; }
        #endregion Properties
        #region Variables
        /// <summary>
        /// Stays null until GetUser succeeds, and that null keeps the whole form out of the render
        /// tree.
        /// </summary>
        private CurrentUserForEdit UserForEdit { get; set; }
        #endregion Variables
        #region Life Cycle
        protected override async Task OnInitializedAsync()
        {
            HttpResponseWrapper<object> getUserResult = await ManageClient.GetUser();

            if (getUserResult.Success)
            {
                SuccessResult<CurrentUserForEdit> successResult = getUserResult.Response as SuccessResult<CurrentUserForEdit>;

                UserForEdit = successResult.Result;
            }
            else
            {
                ExceptionResult exceptionResult = getUserResult.Response as ExceptionResult;

                // Relies on the reference captured by the render Blazor performs while the awaited
                // call is pending. No form exists at this point, so this page-level validator is
                // the only place the error can appear.
                ServerSideValidator.Validate(exceptionResult);
            }
        }
        #endregion Life Cycle
        #region Methods
        private async Task UpdateUserProfile()
        {
            // Email is not sent; only the four editable fields are copied from the bound model.
            UpdateUserProfileCommand updateCurrentUserProfileCommand = new()
            {
                Name = UserForEdit.Name,
                Surname = UserForEdit.Surname,
                JobTitle = UserForEdit.JobTitle,
                PhoneNumber = UserForEdit.PhoneNumber,
            };

            HttpResponseWrapper<object> updateCurrentUserProfileResponseWrapper = await ManageClient.UpdateUserProfile(updateCurrentUserProfileCommand);

            if (updateCurrentUserProfileResponseWrapper.Success)
            {
                // The success payload is a server-supplied message string, shown to the user
                // unchanged.
                SuccessResult<string> successResult = updateCurrentUserProfileResponseWrapper.Response as SuccessResult<string>;
                Snackbar.Add(successResult.Result, Severity.Success);
            }
            else
            {
                ExceptionResult exceptionResult = updateCurrentUserProfileResponseWrapper.Response as ExceptionResult;

                // The same failure goes to both validators: this one lives inside the form with
                // access to its EditContext, and the other sits outside it.
                EditContextServerSideValidator.Validate(exceptionResult);

                ServerSideValidator.Validate(exceptionResult);
            }
        }
        #endregion Methods
        #region Rendering
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ServerSideValidator>(0);
            // Reference capture runs on render, so this property is assigned once the component
            // has rendered.
            builder.AddComponentReferenceCapture(1, reference => ServerSideValidator = (ServerSideValidator)reference);
            builder.CloseComponent();

            if (UserForEdit != null)
            {
                // EditForm builds an EditContext for Model and cascades it, which is how the
                // validators and ValidationSummary inside it find the form state.
                builder.OpenComponent<EditForm>(2);
                builder.AddAttribute(3, "Model", UserForEdit);
                // OnValidSubmit fires only after every validator reports no errors. Because the
                // callback's receiver is this component, the component re-renders after the save
                // completes.
                builder.AddAttribute(4, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, UpdateUserProfile));
                // The EditContext parameter is ignored; the child components obtain it through the
                // cascade instead.
                builder.AddAttribute(5, "ChildContent", new RenderFragment<EditContext>(context => BuildFormContent));
                builder.CloseComponent();
            }
        }

        private void BuildFormContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<EditContextServerSideValidator>(6);
            builder.AddComponentReferenceCapture(7, reference => EditContextServerSideValidator = (EditContextServerSideValidator)reference);
            builder.CloseComponent();

            // Runs the model's FluentValidation rules against the cascaded EditContext, and its
            // failures stop OnValidSubmit from firing.
            builder.OpenComponent<FluentValidationValidator>(9);
            builder.CloseComponent();

            builder.OpenComponent<MudCard>(11);
            builder.AddAttribute(12, "ChildContent", new RenderFragment(BuildCard));
            builder.CloseComponent();
        }

        private void BuildCard(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudCardHeader>(13);
            builder.AddAttribute(14, "CardHeaderContent", new RenderFragment(BuildCardHeader));
            builder.CloseComponent();

            builder.OpenComponent<MudCardContent>(20);
            builder.AddAttribute(21, "ChildContent", new RenderFragment(BuildCardContent));
            builder.CloseComponent();

            builder.OpenComponent<MudCardActions>(57);
            builder.AddAttribute(58, "Class", "pb-4 pl-4");
            builder.AddAttribute(59, "ChildContent", new RenderFragment(BuildCardActions));
            builder.CloseComponent();

            builder.OpenComponent<MudDivider>(69);
            builder.CloseComponent();

            builder.OpenComponent<MudExpansionPanels>(71);
            builder.AddAttribute(72, "ChildContent", new RenderFragment(BuildValidationPanel));
            builder.CloseComponent();
        }

        private void BuildCardHeader(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(15);
            builder.AddAttribute(16, "Typo", Typo.h6);
            builder.AddAttribute(17, "ChildContent", new RenderFragment(title => title.AddContent(18, FrontendResources.Resource.My_Profile)));
            builder.CloseComponent();
        }

        private void BuildCardContent(RenderTreeBuilder builder)
        {
            // Disabled keeps the e-mail read-only, and with no For expression no field-level
            // validation message is attached to it.
            AddTextField(builder, 22, FrontendResources.Resource.Email, UserForEdit.Email, value => UserForEdit.Email = value, null, true);
            AddTextField(builder, 29, FrontendResources.Resource.Name, UserForEdit.Name, value => UserForEdit.Name = value, () => UserForEdit.Name);
            AddTextField(builder, 36, FrontendResources.Resource.Surname, UserForEdit.Surname, value => UserForEdit.Surname = value, () => UserForEdit.Surname);
            AddTextField(builder, 43, FrontendResources.Resource.Job_Title, UserForEdit.JobTitle, value => UserForEdit.JobTitle = value, () => UserForEdit.JobTitle);
            AddTextField(builder, 50, FrontendResources.Resource.Phone_Number, UserForEdit.PhoneNumber, value => UserForEdit.PhoneNumber = value, () => UserForEdit.PhoneNumber);
        }

        private void AddTextField(RenderTreeBuilder builder, int sequence, string label, string value, Action<string> setValue, Expression<Func<string>> forExpression = null, bool disabled = false)
        {
            // A region restarts sequence numbering, so every field can reuse the inner numbers 0
            // to 6. The outer numbers 22, 29, 36, 43 and 50 step by seven to stay distinct.
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudTextField<string>>(0);
            builder.AddAttribute(1, "Disabled", disabled);
            builder.AddAttribute(2, "Label", label);
            builder.AddAttribute(3, "Variant", Variant.Outlined);
            // For ties the field to a model property so its validation messages show under it.
            // Sequence 4 stays reserved whether or not it is emitted, which keeps diffing stable
            // between renders.
            if (forExpression != null)
            {
                builder.AddAttribute(4, "For", forExpression);
            }
            builder.AddAttribute(5, "Value", value);
            // setValue writes the typed text into UserForEdit. The resulting re-render passes the
            // updated text back in as Value, so the field and the model stay in step.
            builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private void BuildCardActions(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudButton>(60);
            // A submit-type button makes the enclosing EditForm validate and then call
            // UpdateUserProfile if the form is valid.
            builder.AddAttribute(61, "ButtonType", ButtonType.Submit);
            builder.AddAttribute(62, "Variant", Variant.Filled);
            builder.AddAttribute(63, "Color", Color.Primary);
            builder.AddAttribute(64, "Class", "ml-auto");
            builder.AddAttribute(65, "FullWidth", true);
            builder.AddAttribute(66, "ChildContent", new RenderFragment(caption => caption.AddContent(67, FrontendResources.Resource.Save)));
            builder.CloseComponent();
        }

        private void BuildValidationPanel(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudExpansionPanel>(73);
            builder.AddAttribute(74, "Text", FrontendResources.Resource.Validation_Summary);
            // Expanded, disabled and iconless together keep the panel permanently open, so the
            // user cannot collapse the summary.
            builder.AddAttribute(75, "Expanded", true);
            builder.AddAttribute(76, "Disabled", true);
            builder.AddAttribute(77, "HideIcon", true);
            builder.AddAttribute(78, "ChildContent", new RenderFragment(panel =>
            {
                panel.OpenComponent<MudText>(79);
                panel.AddAttribute(80, "Color", Color.Error);
                panel.AddAttribute(81, "ChildContent", new RenderFragment(summary =>
                {
                    // Lists every message currently held by the cascaded EditContext of the form,
                    // coloured red by the surrounding MudText.
                    summary.OpenComponent<ValidationSummary>(82);
                    summary.CloseComponent();
                }));
                panel.CloseComponent();
            }));
            builder.CloseComponent();
        }
        #endregion Rendering
    }
}
