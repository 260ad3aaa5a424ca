/*
 * Renders a dialog form for creating or editing a designation and sends it through the designation
 * client. A nonzero designationId first loads the existing record, and zero leaves an empty DTO
 * for creation. The whole render tree is built by hand in code, and the ServerSideValidator child
 * is captured by component reference so that server error results can be passed to it.
 * SubmitButtonDisabled is shared by the submit handler and the action rendering: it disables the
 * button and shows a progress bar while a request is pending.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Taltelor.Application.Shared.Designation;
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

namespace Taltelor.EnterpriseBlazor.Pages.POC.Designation.Component
{
    [Authorize(Roles = "Admin,Approver")]
    public class CreateDesignation : ComponentBase
    {
        /// <summary>
        /// This instance is the EditForm model; in edit mode it is replaced by the DTO returned
        /// from GetForEdit.
        /// </summary>
        private CreateOrEditDesignationDto CreateOrEditDesignationDto { get; set; } =
            new CreateOrEditDesignationDto();

        /// <summary>
        /// Zero selects create mode and skips the load. The value is also returned in
        /// DialogResult.Ok, so a create returns 0.
        /// </summary>
        [Parameter]
        public int designationId { get; set; }

        /// <summary>
        /// Supplied by the enclosing MudBlazor dialog and used to close it after a successful save.
        /// </summary>
        [CascadingParameter]
        private MudDialogInstance MudDialog { get; set; }

        [Inject]
        private ISnackbar Snackbar { get; set; }

        [Inject]
        private IDesignationClient DesignationClient { get; set; }

        [Inject]
        private IBreadcrumbService BreadcrumbService { get; set; }

        /// <summary>
        /// Assigned by the reference capture in BuildRenderTree, so it holds a value only once that
        /// render has run.
        /// </summary>
        private ServerSideValidator ServerSideValidator { get; set; }
        private EditContextServerSideValidator EditContextServerSideValidator { get; set; }


        /// <summary>
        /// Set to true when a submit starts and reset only on failure, because a successful submit
        /// closes the dialog.
        /// </summary>
        private bool SubmitButtonDisabled { get; set; } = false;

        protected override async Task OnInitializedAsync()
        {
            BreadcrumbService.SetBreadcrumbItems(
                new()
                {
                    new(Resource.Home, "/", false),
                    new("Designations", "/admin/designations", false),
                    new("Detail", "#", true)
                }
            );


            // Zero means a new designation, so nothing is fetched.
            if (this.designationId != 0)
            {
                var respone = await this.DesignationClient.GetForEdit(this.designationId);
                if (respone.Success)
                {
                    // `as` yields null when the response is not the expected SuccessResult type.
                    var result = respone.Response as SuccessResult<CreateOrEditDesignationDto>;
                    this.CreateOrEditDesignationDto = result?.Result;
                }
                else
                {
                    var result = respone.Response as ExceptionResult;
                    this.ServerSideValidator.Validate(result);
                }
            }
        }

        private async Task SubmitForm()
        {
            // Setting the flag before the await lets the re-render that Blazor performs when the
            // handler yields show the button disabled during the request.
            this.SubmitButtonDisabled = true;
            var respone = await DesignationClient.CreateOrEdit(this.CreateOrEditDesignationDto);
            if (respone.Success)
            {
                var result = respone.Response as SuccessResult<string>;
                Snackbar.Add(result.Result, Severity.Success);
                // Closing with Ok lets the caller of the dialog tell a save apart from a cancel.
                this.MudDialog.Close(DialogResult.Ok(this.designationId));
            }
            else
            {
                // The failure payload is forwarded to the validators so that server-side messages
                // appear on the form.
                var result = respone.Response as ExceptionResult;
                this.EditContextServerSideValidator?.Validate(result);
                this.ServerSideValidator.Validate(result);
                this.SubmitButtonDisabled = false;
            }
        }

        /// <summary>
        /// Each RenderTreeBuilder lambda has its own sequence-number space, so numbering restarts
        /// at 0 inside every nested fragment.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ServerSideValidator>(0);
            builder.AddComponentReferenceCapture(1, value => this.ServerSideValidator = (ServerSideValidator)value);
            builder.CloseComponent();

            builder.OpenComponent<EditForm>(2);
            // EditForm builds its EditContext from this model, so a different model reference
            // after loading gives it a new context.
            builder.AddAttribute(3, "Model", this.CreateOrEditDesignationDto);
            // OnValidSubmit runs SubmitForm only after the validators in the form report no
            // errors.
            builder.AddAttribute(4, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, SubmitForm));
            builder.AddAttribute(5, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
            {
                // Checks the data-annotation attributes on the DTO when a field changes and on
                // submit.
                formBuilder.OpenComponent<DataAnnotationsValidator>(0);
                formBuilder.CloseComponent();

                formBuilder.OpenComponent<MudCard>(1);
                formBuilder.AddAttribute(2, "Outlined", false);
                formBuilder.AddAttribute(3, "Elevation", 1);
                formBuilder.AddAttribute(4, "ChildContent", (RenderFragment)(cardBuilder =>
                {
                    cardBuilder.OpenComponent<MudCardContent>(0);
                    cardBuilder.AddAttribute(1, "Class", "px-5");
                    cardBuilder.AddAttribute(2, "ChildContent", (RenderFragment)BuildFields);
                    cardBuilder.CloseComponent();

                    cardBuilder.OpenComponent<MudCardActions>(3);
                    cardBuilder.AddAttribute(4, "Class", "pb-4 px-5");
                    cardBuilder.AddAttribute(5, "ChildContent", (RenderFragment)BuildActions);
                    cardBuilder.CloseComponent();
                }));
                formBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildFields(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(0);
            builder.AddAttribute(1, "Spacing", 1);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                // AddGridItem uses sequence, sequence+1 and sequence+2, so the items start at 0,
                // 10 and 20 to keep their numbers distinct; the item at 10, for example, takes 10,
                // 11 and 12.
                AddGridItem(gridBuilder, 0, itemBuilder => AddTextField(
                    itemBuilder,
                    "Name",
                    () => this.CreateOrEditDesignationDto.Name,
                    this.CreateOrEditDesignationDto.Name,
                    value => this.CreateOrEditDesignationDto.Name = value));
                AddGridItem(gridBuilder, 10, itemBuilder => AddTextField(
                    itemBuilder,
                    "Alias",
                    () => this.CreateOrEditDesignationDto.Alias,
                    this.CreateOrEditDesignationDto.Alias,
                    value => this.CreateOrEditDesignationDto.Alias = value));
                // The trailing 3 sets the Lines parameter so the description renders as a
                // three-line field.
                AddGridItem(gridBuilder, 20, itemBuilder => AddTextField(
                    itemBuilder,
                    "Description",
                    () => this.CreateOrEditDesignationDto.Description,
                    this.CreateOrEditDesignationDto.Description,
                    value => this.CreateOrEditDesignationDto.Description = value,
                    3));
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// The submit button and the progress bar are rendered as two sibling components, with
        /// sequences 0–1 and 2–3.
        /// </summary>
        private void BuildActions(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                AddGridItem(gridBuilder, 0, itemBuilder =>
                {
                    itemBuilder.OpenComponent<MudButton>(0);
                    // A Submit-type button triggers the EditForm submit, and that runs validation
                    // before OnValidSubmit.
                    itemBuilder.AddAttribute(1, "ButtonType", ButtonType.Submit);
                    itemBuilder.AddAttribute(2, "Disabled", this.SubmitButtonDisabled);
                    itemBuilder.AddAttribute(3, "Variant", Variant.Filled);
                    itemBuilder.AddAttribute(4, "Color", Color.Primary);
                    itemBuilder.AddAttribute(5, "Class", "ml-auto");
                    itemBuilder.AddAttribute(6, "FullWidth", true);
                    itemBuilder.AddAttribute(7, "ChildContent", (RenderFragment)(buttonBuilder =>
                    {
                        buttonBuilder.AddContent(0, "Submit");
                    }));
                    itemBuilder.CloseComponent();
                });
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudExpansionPanels>(2);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(panelsBuilder =>
            {
                // The bar appears only while a submit is in progress, because the flag is true
                // only then.
                if (this.SubmitButtonDisabled)
                {
                    panelsBuilder.OpenComponent<MudProgressLinear>(0);
                    panelsBuilder.AddAttribute(1, "Color", Color.Secondary);
                    panelsBuilder.AddAttribute(2, "Indeterminate", true);
                    panelsBuilder.AddAttribute(3, "Class", "my-7");
                    panelsBuilder.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Wraps content in a full-width MudItem (xs=12). The caller must leave three free sequence
        /// numbers starting at `sequence`.
        /// </summary>
        private static void AddGridItem(RenderTreeBuilder builder, int sequence, RenderFragment content)
        {
            builder.OpenComponent<MudItem>(sequence);
            builder.AddAttribute(sequence + 1, "xs", 12);
            builder.AddAttribute(sequence + 2, "ChildContent", content);
            builder.CloseComponent();
        }

        /// <summary>
        /// The expression, the current value and the setter are passed separately. "For" links
        /// validation messages to the DTO property, "Value" supplies what is shown and
        /// "ValueChanged" writes edits back.
        /// </summary>
        private void AddTextField(
            RenderTreeBuilder builder,
            string label,
            Expression<Func<string>> field,
            string value,
            Action<string> setValue,
            int? lines = null)
        {
            builder.OpenComponent<MudTextField<string>>(0);
            builder.AddAttribute(1, "Label", label);
            builder.AddAttribute(2, "Variant", Variant.Outlined);
            builder.AddAttribute(3, "For", field);
            // When lines is null, sequence 4 is simply not emitted; sequence numbers only need to
            // stay constant and increasing in code order.
            if (lines.HasValue)
            {
                builder.AddAttribute(4, "Lines", lines.Value);
            }
            builder.AddAttribute(5, "Value", value);
            // Creating the callback with this as receiver makes this component re-render after
            // setValue updates the DTO.
            builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
            builder.CloseComponent();
        }
    }
}
