/*
 * Renders a MudBlazor dialog form that creates a remark or, when remarksId is nonzero, loads an
 * existing one for editing, then sends it through the remarks client. OnInitializedAsync fills the
 * model, and BuildRenderTree binds an EditForm to it with a data-annotations validator and two
 * server-side validators. Those validators are captured into properties during rendering. A valid
 * submit runs SubmitForm, which disables the button while the request runs. On success it shows a
 * snackbar and closes the dialog; on failure it passes the server errors to both validators and
 * re-enables the button.
 */
using Taltelor.Application.Shared.Remark;
using Taltelor.EnterpriseBlazor.Helpers;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Pages.POC.Remarks.Component
{
    /// <summary>
    /// Only users in one of these three roles are authorized for this component.
    /// </summary>
    [Authorize(Roles = "Admin,Approver,Validator")]
    public class CreateRemarkDialog : ComponentBase
    {
        /// <summary>
        /// Company to stamp on the remark; 0 means none was given, and SubmitForm then keeps the
        /// DTO's own CompanyId.
        /// </summary>
        [Parameter]
        public int companyId { get; set; } = 0;
        /// <summary>
        /// Id of the remark to edit; 0 means create mode, so nothing is loaded and the blank DTO is
        /// used.
        /// </summary>
        [Parameter]
        public int remarksId { get; set; } = 0;

        /// <summary>
        /// Supplied by the enclosing MudBlazor dialog; SubmitForm closes the dialog through it.
        /// </summary>
        [CascadingParameter]
        private MudDialogInstance MudDialog { get; set; }
        [Inject]
        private ISnackbar Snackbar { get; set; }
        [Inject]
        private IRemarksClient RemarksClient { get; set; }
        [Inject]
        private IBreadcrumbService BreadcrumbService { get; set; }

        /// <summary>
        /// Assigned by component reference capture in BuildRenderTree, so it holds no instance
        /// until the first render has run.
        /// </summary>
        private ServerSideValidator ServerSideValidator { get; set; }
        /// <summary>
        /// Captured inside the EditForm's child content, so this validator sits within the form's
        /// EditContext.
        /// </summary>
        private EditContextServerSideValidator EditContextServerSideValidator { get; set; }
        /// <summary>
        /// Model bound to the EditForm; the edit load replaces this object entirely.
        /// </summary>
        private CreateorEditRemarkDto CreateorEditRemarkDto { get; set; } = new CreateorEditRemarkDto();
        /// <summary>
        /// True while a submit request is in flight; it disables the button and shows the progress
        /// bar.
        /// </summary>
        private bool SubmitButtonDisabled { get; set; }

        protected override async Task OnInitializedAsync()
        {
            if (remarksId !=0)
            {
                var result = await RemarksClient.GetForEdit(remarksId);
                if (result.Success)
                {
                    // The success payload is a SuccessResult whose Result becomes the form model.
                    var response = result.Response as SuccessResult<CreateorEditRemarkDto>;
                    CreateorEditRemarkDto = response?.Result;
                }
                else
                {
                    var errorResult = result.Response as ExceptionResult;
                    // Load errors are reported only through the validator placed outside the form.
                    ServerSideValidator.Validate(errorResult);
                }
            }
        }

        /// <summary>
        /// Wired to OnValidSubmit, so it runs only after the data-annotation checks on the DTO have
        /// passed.
        /// </summary>
        async Task SubmitForm()
        {
            // Set before the await so the re-render during the request shows a disabled button and
            // progress bar, which blocks a second submit.
            SubmitButtonDisabled= true;
            // A nonzero companyId overrides the DTO's value; for example, companyId 5 with a
            // loaded remark for company 3 sends company 5.
            if (companyId != 0)
            {
                CreateorEditRemarkDto.CompanyId = companyId;
            }
            var result = await RemarksClient.CreateOrEdit(CreateorEditRemarkDto);
            if (result.Success)
            {
                // The server's success message string is shown as a success snackbar.
                var response = result.Response as SuccessResult<string>;
                Snackbar.Add(response.Result, Severity.Success);
                // The dialog result carries remarksId, which is 0 when a new remark was created.
                MudDialog.Close(DialogResult.Ok(remarksId));
            }
            else
            {
                var errorResult = result.Response as ExceptionResult;
                // Errors go to both validators, the one bound to the form's EditContext and the
                // one outside it, before the button is enabled again for a retry.
                EditContextServerSideValidator.Validate(errorResult);
                ServerSideValidator.Validate(errorResult);
                SubmitButtonDisabled = false;
            }
        }

        /// <summary>
        /// Builds the dialog's markup by hand; each sequence number is a fixed constant for its
        /// call site so Blazor's diffing can match frames between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ServerSideValidator>(0);
            // Stores the rendered ServerSideValidator instance so the code-behind can call
            // Validate on it.
            builder.AddComponentReferenceCapture(1, value => ServerSideValidator = (ServerSideValidator)value);
            builder.CloseComponent();

            builder.OpenComponent<EditForm>(2);
            builder.AddAttribute(3, "Model", CreateorEditRemarkDto);
            builder.AddAttribute(4, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, SubmitForm));
            // The EditContext argument is not used; the fragment only lays out the validators and
            // the card.
            builder.AddAttribute(5, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
            {
                // Enforces data-annotation attributes on the DTO, which gates OnValidSubmit.
                formBuilder.OpenComponent<DataAnnotationsValidator>(6);
                formBuilder.CloseComponent();
                formBuilder.OpenComponent<EditContextServerSideValidator>(49);
                formBuilder.AddComponentReferenceCapture(50, value => EditContextServerSideValidator = (EditContextServerSideValidator)value);
                formBuilder.CloseComponent();

                formBuilder.OpenComponent<MudCard>(7);
                formBuilder.AddAttribute(8, "Outlined", false);
                formBuilder.AddAttribute(9, "Elevation", 1);
                formBuilder.AddAttribute(10, "ChildContent", (RenderFragment)(cardBuilder =>
                {
                    cardBuilder.OpenComponent<MudCardContent>(11);
                    cardBuilder.AddAttribute(12, "Class", "px-5");
                    cardBuilder.AddAttribute(13, "ChildContent", (RenderFragment)(contentBuilder =>
                    {
                        contentBuilder.OpenComponent<MudGrid>(14);
                        contentBuilder.AddAttribute(15, "Spacing", 1);
                        contentBuilder.AddAttribute(16, "ChildContent", (RenderFragment)(gridBuilder =>
                        {
                            gridBuilder.OpenComponent<MudItem>(17);
                            gridBuilder.AddAttribute(18, "xs", 12);
                            gridBuilder.AddAttribute(19, "ChildContent", (RenderFragment)(itemBuilder =>
                            {
                                itemBuilder.OpenComponent<MudTextField<string>>(20);
                                itemBuilder.AddAttribute(21, "Label", "Name");
                                itemBuilder.AddAttribute(22, "Variant", Variant.Outlined);
                                // The For expression ties the field to Message so validation
                                // messages for that property appear under it.
                                itemBuilder.AddAttribute(23, "For", (Expression<Func<string>>)(() => CreateorEditRemarkDto.Message));
                                itemBuilder.AddAttribute(24, "Value", CreateorEditRemarkDto.Message);
                                // Together with Value this gives two-way binding: each edit writes
                                // straight into the DTO.
                                itemBuilder.AddAttribute(25, "ValueChanged", EventCallback.Factory.Create<string>(this, value => CreateorEditRemarkDto.Message = value));
                                itemBuilder.CloseComponent();
                            }));
                            gridBuilder.CloseComponent();
                        }));
                        contentBuilder.CloseComponent();
                    }));
                    cardBuilder.CloseComponent();

                    cardBuilder.OpenComponent<MudCardActions>(26);
                    cardBuilder.AddAttribute(27, "Class", "pb-4 px-5");
                    cardBuilder.AddAttribute(28, "ChildContent", (RenderFragment)(actionsBuilder =>
                    {
                        actionsBuilder.OpenComponent<MudGrid>(29);
                        actionsBuilder.AddAttribute(30, "ChildContent", (RenderFragment)(gridBuilder =>
                        {
                            gridBuilder.OpenComponent<MudItem>(31);
                            gridBuilder.AddAttribute(32, "xs", 12);
                            gridBuilder.AddAttribute(33, "ChildContent", (RenderFragment)(itemBuilder =>
                            {
                                itemBuilder.OpenComponent<MudButton>(34);
                                // A submit-type button makes the EditForm validate and then call
                                // SubmitForm.
                                itemBuilder.AddAttribute(35, "ButtonType", ButtonType.Submit);
                                itemBuilder.AddAttribute(36, "Disabled", SubmitButtonDisabled);
                                itemBuilder.AddAttribute(37, "Variant", Variant.Filled);
                                itemBuilder.AddAttribute(38, "Color", Color.Primary);
                                itemBuilder.AddAttribute(39, "Class", "ml-auto");
                                itemBuilder.AddAttribute(40, "FullWidth", true);
                                itemBuilder.AddAttribute(41, "ChildContent", (RenderFragment)(buttonBuilder =>
                                {
                                    buttonBuilder.AddContent(42, "Submit");
                                }));
                                itemBuilder.CloseComponent();
                            }));
                            gridBuilder.CloseComponent();
                        }));
                        actionsBuilder.CloseComponent();

                        actionsBuilder.OpenComponent<MudExpansionPanels>(43);
                        actionsBuilder.AddAttribute(44, "ChildContent", (RenderFragment)(panelsBuilder =>
                        {
                            // Evaluated on every render, so the bar appears only while
                            // SubmitButtonDisabled is true.
                            if (SubmitButtonDisabled)
                            {
                                panelsBuilder.OpenComponent<MudProgressLinear>(45);
                                panelsBuilder.AddAttribute(46, "Color", Color.Secondary);
                                panelsBuilder.AddAttribute(47, "Indeterminate", true);
                                panelsBuilder.AddAttribute(48, "Class", "my-7");
                                panelsBuilder.CloseComponent();
                            }
                        }));
                        actionsBuilder.CloseComponent();
                    }));
                    cardBuilder.CloseComponent();
                }));
                formBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
