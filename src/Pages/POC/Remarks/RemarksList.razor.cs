/*
 * Shows a company's remarks, lists them newest data as returned by the server, and lets the user
 * add a new one. On init it sets the breadcrumbs and loads the remarks through GetAll, which sets
 * _loading while the fetch runs. While _loading is set, BuildRenderTree draws only skeleton
 * placeholders; otherwise it draws the entry form and, when any remarks exist, the history.
 * SubmitForm validates the MudForm through RemarksFluentValidator, sends the DTO, shows the
 * returned text in a snackbar, clears the message and calls GetAll again. Every failed client call
 * hands its ExceptionResult to the ServerSideValidator component captured during rendering.
 */
using Taltelor.Application.Shared.Common;
using Taltelor.Application.Shared.Remark;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.FrontendResources;
using FluentValidation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Pages.POC.Remarks
{
    [Authorize]

    public class RemarksList : ComponentBase
    {
        /// <summary>
        /// Identifies the company both for loading the history and for saving. SubmitForm sends
        /// nothing while it is 0.
        /// </summary>
        [Parameter] public int CompanyId { get; set; }
        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private IDialogService DialogService { get; set; }
        [Inject] private IBreadcrumbService BreadcrumbService { get; set; }
        [Inject] private IRemarksClient RemarksClient { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }

        [Inject] private IJSRuntime Js { get; set; }
        private string SearchString { get; set; }
        private MudTable<RemarkDto> Table { get; set; }
        /// <summary>
        /// Assigned by the reference capture in BuildRenderTree on each render. It receives the
        /// ExceptionResult from every failed client call.
        /// </summary>
        private Shared.ServerSideValidator ServerSideValidator { get; set; }
        /// <summary>
        /// True for the whole of a GetAll call. While it is set, BuildRenderTree returns after the
        /// skeleton, so the form and the history are absent from the tree.
        /// </summary>
        private bool _loading = false;
        /// <summary>
        /// Null until the first successful fetch. The history card is rendered only when the list
        /// is non-null and holds at least one item.
        /// </summary>
        private List<RemarkDto> GetAllResponse { get; set; }
        /// <summary>
        /// One query object is reused across calls, and GetAll overwrites its CompanyId each time.
        /// </summary>
        private GetAllRecordInput Query { get; set; } = new();
        /// <summary>
        /// Bound as the form model, and the text field writes Message into it. Edit replaces the
        /// whole instance, while SubmitForm only clears Message.
        /// </summary>
        private CreateorEditRemarkDto CreateorEditRemarkDto { get; set; } = new();
        /// <summary>
        /// A single validator instance whose ValidateValue delegate is passed to the MudForm as its
        /// Validation function.
        /// </summary>
        RemarksFluentValidator remarkValidator = new RemarksFluentValidator();





        protected override async Task OnInitializedAsync()
        {
            // Sets two breadcrumb items, Home and the current page. The third argument, true,
            // marks the current item as disabled so it is not a link.
            BreadcrumbService.SetBreadcrumbItems(new List<MudBlazor.BreadcrumbItem>()
              {
                new BreadcrumbItem(Resource.Home, href: "/" ),
                new BreadcrumbItem("Remarks", href: "#", true),
              }

                );
            // Awaited here so the remarks load during initialization. Because GetAll sets _loading
            // first, any render that happens while the request is pending shows the skeleton.
            await GetAll();
        }
        public async Task GetAll()
        {
            _loading = true;
            // Copies the current parameter into the query on every call, so a reload always
            // targets the company the page is showing.
            Query.CompanyId = CompanyId;
            var httpResponse = await RemarksClient.GetAll(Query);
            if (httpResponse.Success)
            {

                var successResult = httpResponse.Response as SuccessResult<List<RemarkDto>>;
                GetAllResponse = successResult.Result;
                // _loading is cleared in both branches, so the page leaves the placeholder state
                // whether the fetch succeeds or fails.
                _loading = false;

            }
            else
            {
                var errorResult = httpResponse.Response as ExceptionResult;
                ServerSideValidator.Validate(errorResult);
                _loading = false;
            }
        }







        /// <summary>
        /// Loads the editable remark data for CompanyId and replaces the form model with it. On
        /// failure the model is left as it was and the error goes to ServerSideValidator.
        /// </summary>
        public async Task Edit()
        {
            var httpResponse = await RemarksClient.GetForEdit(CompanyId);
            if (httpResponse.Success)
            {
                var successResult = httpResponse.Response as SuccessResult<CreateorEditRemarkDto>;
                CreateorEditRemarkDto = successResult.Result;
                // Forces a re-render so the text field shows the loaded Message, since the field's
                // Value is read from the model only during rendering.
                StateHasChanged();
            }
            else
            {
                var errorResult = httpResponse.Response as ExceptionResult;


                ServerSideValidator.Validate(errorResult);
            }
        }


        /// <summary>
        /// Feeds the Save button's Disabled attribute. It is true only while CreateOrEdit is
        /// pending, which blocks a second click from sending a duplicate remark.
        /// </summary>
        public bool SubmitButtonDisabled { get; set; }


        private async Task SubmitForm()
        {
            // Runs the form's Validation delegate for each field that has a For expression. An
            // empty or whitespace-only message leaves IsValid false, and nothing is sent.
            await form.Validate();
            if (form.IsValid)
            {
                // A CompanyId of 0 means no company is selected, so the save is skipped without
                // any message.
                if (CompanyId != 0)
                {
                    // Stamps the page's company onto the DTO before sending, so the request always
                    // targets the company being shown.
                    CreateorEditRemarkDto.CompanyId = CompanyId;
                    SubmitButtonDisabled = true;
                    var httpResponse = await RemarksClient.CreateOrEdit(CreateorEditRemarkDto);
                    if (httpResponse.Success)
                    {
                        var successResult = httpResponse.Response as SuccessResult<string>;
                        // The server's success result is a string, which is shown directly as the
                        // confirmation text.
                        Snackbar.Add(successResult.Result, Severity.Success);
                        SubmitButtonDisabled = false;
                        // Clears only Message and keeps the same DTO instance. Other fields and
                        // the form's Model reference stay intact, and the next render empties the
                        // text box.
                        CreateorEditRemarkDto.Message = null;
                        // Reloads the history so the new remark appears. This also passes through
                        // the loading state again.
                        await GetAll();

                    }
                    else
                    {
                        var errorResult = httpResponse.Response as ExceptionResult;
                        ServerSideValidator.Validate(errorResult);
                        SubmitButtonDisabled = false;
                    }
                }
            }
        }
        /// <summary>
        /// Set by the reference capture at sequence 60. SubmitForm uses it to validate the form.
        /// </summary>
        MudForm form;

        /// <summary>
        /// The render tree is built by hand. Sequence numbers are fixed per source position and
        /// must stay unique and unchanged, because Blazor's diffing matches elements by them.
        /// Reusing or renumbering them can cause elements to be matched wrongly between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Rendered before the loading check so the validator exists in both states, and its
            // captured reference stays available to every client call.
            builder.OpenComponent<Shared.ServerSideValidator>(0);
            builder.AddComponentReferenceCapture(1, value => ServerSideValidator = (Shared.ServerSideValidator)value);
            builder.CloseComponent();
            if (_loading)
            {
                builder.OpenComponent<MudPaper>(2);
                builder.AddAttribute(3, "Class", "pa-5");
                builder.AddAttribute(4, "ChildContent", (RenderFragment)(paper =>
                {
                    paper.OpenComponent<MudSkeleton>(5);
                    paper.CloseComponent();
                    paper.OpenComponent<MudSkeleton>(6);
                    paper.AddAttribute(7, "Animation", Animation.False);
                    paper.CloseComponent();
                    paper.OpenComponent<MudSkeleton>(8);
                    paper.AddAttribute(9, "Animation", Animation.Wave);
                    paper.CloseComponent();
                    paper.OpenComponent<MudSkeleton>(10);
                    paper.AddAttribute(11, "Animation", Animation.Wave);
                    paper.CloseComponent();
                }));
                builder.CloseComponent();
                // Returning here means the form is not rendered while loading, so the form field
                // still holds the instance captured on the previous render.
                return;
            }

            builder.OpenComponent<MudCard>(12);
            builder.AddAttribute(13, "Outlined", true);
            builder.AddAttribute(14, "Class", "mb-2");
            builder.AddAttribute(15, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudCardHeader>(16);
                card.AddAttribute(17, "Class", "");
                card.AddAttribute(18, "CardHeaderContent", (RenderFragment)(header =>
                {
                    header.OpenComponent<MudGrid>(19);
                    header.AddAttribute(20, "ChildContent", (RenderFragment)(grid =>
                    {
                        grid.OpenComponent<MudItem>(21);
                        grid.AddAttribute(22, "md", 12);
                        grid.AddAttribute(23, "ChildContent", (RenderFragment)(gridItem =>
                        {
                            gridItem.OpenComponent<MudText>(24);
                            gridItem.AddAttribute(25, "Typo", Typo.h6);
                            gridItem.AddAttribute(26, "ChildContent", (RenderFragment)(text => text.AddContent(27, "Add Remark")));
                            gridItem.CloseComponent();
                        }));
                        grid.CloseComponent();
                    }));
                    header.CloseComponent();
                }));
                card.CloseComponent();

                card.OpenComponent<MudCardContent>(28);
                card.AddAttribute(29, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<MudForm>(30);
                    content.AddAttribute(31, "Model", CreateorEditRemarkDto);
                    // MudForm calls this delegate per field with the model and the field's
                    // property name, and shows the strings it returns as errors.
                    content.AddAttribute(32, "Validation", remarkValidator.ValidateValue);
                    content.AddAttribute(33, "ChildContent", (RenderFragment)(formContent =>
                    {
                        formContent.OpenComponent<MudTextField<string>>(34);
                        formContent.AddAttribute(35, "Variant", Variant.Outlined);
                        formContent.AddAttribute(36, "Label", "Message");
                        formContent.AddAttribute(37, "Placeholder", "send message");
                        // Supplies the property name ("Message") that the validator receives, and
                        // ties validation errors to this field.
                        formContent.AddAttribute(38, "For", (Expression<Func<string>>)(() => CreateorEditRemarkDto.Message));
                        formContent.AddAttribute(39, "Lines", 3);
                        formContent.AddAttribute(40, "Value", CreateorEditRemarkDto.Message);
                        // Manual two-way binding. Passing this as the receiver makes each edit
                        // re-render this component, so Value stays in sync with the model.
                        formContent.AddAttribute(41, "ValueChanged", EventCallback.Factory.Create<string>(this, value => CreateorEditRemarkDto.Message = value));
                        formContent.CloseComponent();

                        formContent.OpenComponent<MudItem>(42);
                        formContent.AddAttribute(43, "md", 12);
                        formContent.AddAttribute(44, "Class", "pa-2");
                        formContent.AddAttribute(45, "Style", "text-align:end");
                        formContent.AddAttribute(46, "ChildContent", (RenderFragment)(buttonItem =>
                        {
                            buttonItem.OpenComponent<MudTooltip>(47);
                            buttonItem.AddAttribute(48, "Text", "Add Remark");
                            buttonItem.AddAttribute(49, "ChildContent", (RenderFragment)(tooltip =>
                            {
                                tooltip.OpenComponent<MudButton>(50);
                                // A plain button rather than a submit button, so only the OnClick
                                // handler runs SubmitForm and its validation.
                                tooltip.AddAttribute(51, "ButtonType", ButtonType.Button);
                                tooltip.AddAttribute(52, "Disabled", SubmitButtonDisabled);
                                tooltip.AddAttribute(53, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SubmitForm));
                                tooltip.AddAttribute(54, "Variant", Variant.Filled);
                                tooltip.AddAttribute(55, "Color", Color.Success);
                                tooltip.AddAttribute(56, "Class", "ml-auto");
                                tooltip.AddAttribute(57, "FullWidth", false);
                                tooltip.AddAttribute(58, "ChildContent", (RenderFragment)(button => button.AddContent(59, "Save")));
                                tooltip.CloseComponent();
                            }));
                            buttonItem.CloseComponent();
                        }));
                        formContent.CloseComponent();
                    }));
                    content.AddComponentReferenceCapture(60, value => form = (MudForm)value);
                    content.CloseComponent();
                }));
                card.CloseComponent();
            }));
            builder.CloseComponent();

            // The history card is skipped entirely when there are no remarks, so no empty header
            // is shown.
            if (GetAllResponse != null && GetAllResponse.Count != 0)
            {
                builder.OpenComponent<MudCard>(61);
                builder.AddAttribute(62, "Elevation", 0);
                builder.AddAttribute(63, "Class", "mb-2 py-0");
                builder.AddAttribute(64, "Style", "background-color:transparent");
                builder.AddAttribute(65, "ChildContent", (RenderFragment)(card =>
                {
                    card.OpenComponent<MudCardHeader>(66);
                    card.AddAttribute(67, "Class", "");
                    card.AddAttribute(68, "CardHeaderContent", (RenderFragment)(header =>
                    {
                        header.OpenComponent<MudText>(69);
                        header.AddAttribute(70, "Typo", Typo.h6);
                        header.AddAttribute(71, "ChildContent", (RenderFragment)(text => text.AddContent(72, "Remarks History")));
                        header.CloseComponent();
                    }));
                    card.CloseComponent();

                    card.OpenComponent<MudCardContent>(73);
                    card.AddAttribute(74, "Class", "py-0");
                    card.AddAttribute(75, "ChildContent", (RenderFragment)(content =>
                    {
                        content.OpenComponent<MudGrid>(76);
                        content.AddAttribute(77, "ChildContent", (RenderFragment)(grid =>
                        {
                            // Items are rendered in the order the server returned them. The same
                            // sequence numbers repeat on each pass through the loop, which is the
                            // expected pattern for loops.
                            foreach (var item in GetAllResponse)
                            {
                                grid.OpenComponent<MudItem>(78);
                                grid.AddAttribute(79, "md", 12);
                                grid.AddAttribute(80, "ChildContent", (RenderFragment)(gridItem =>
                                {
                                    gridItem.OpenComponent<MudPaper>(81);
                                    gridItem.AddAttribute(82, "Class", "pa-4 border-left");
                                    gridItem.AddAttribute(83, "ChildContent", (RenderFragment)(paper =>
                                    {
                                        paper.OpenElement(84, "div");
                                        paper.AddAttribute(85, "class", "d-flex justify-space-between ");
                                        paper.OpenComponent<MudText>(86);
                                        paper.AddAttribute(87, "Class", "mr-1");
                                        paper.AddAttribute(88, "Typo", Typo.body1);
                                        paper.AddAttribute(89, "ChildContent", (RenderFragment)(text => text.AddContent(90, item.Message)));
                                        paper.CloseComponent();
                                        paper.OpenComponent<MudText>(91);
                                        paper.AddAttribute(92, "Typo", Typo.body2);
                                        paper.AddAttribute(93, "Class", "text-secondary");
                                        paper.AddAttribute(94, "Style", "min-width:150px");
                                        paper.AddAttribute(95, "Align", Align.Right);
                                        paper.AddAttribute(96, "ChildContent", (RenderFragment)(date =>
                                        {
                                            date.OpenElement(97, "b");
                                            date.OpenComponent<Shared.DateTimePreview>(98);
                                            // Passes each remark's LastUpdated value for display
                                            // beside its message.
                                            date.AddAttribute(99, "Date", item.LastUpdated);
                                            date.CloseComponent();
                                            date.CloseElement();
                                        }));
                                        paper.CloseComponent();
                                        paper.CloseElement();
                                    }));
                                    gridItem.CloseComponent();
                                }));
                                grid.CloseComponent();
                            }
                        }));
                        content.CloseComponent();
                    }));
                    card.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Defines the rules for a remark and adapts them to MudForm's per-field validation
        /// signature.
        /// </summary>
        public class RemarksFluentValidator : AbstractValidator<CreateorEditRemarkDto>
        {
            public RemarksFluentValidator()
            {
                // NotNull rejects null. NotEmpty rejects "" and, for strings, whitespace-only text
                // such as "   ". Either failure blocks the save.
                RuleFor(x => x.Message).NotNull().NotEmpty();

            }

            /// <summary>
            /// Wraps ValidateAsync in the (model, propertyName) shape that MudForm's Validation
            /// parameter accepts.
            /// </summary>
            public Func<object, string, Task<IEnumerable<string>>> ValidateValue
            {
                get
                {
                    return async (model, propertyName) =>
                    {
                        // The cast assumes the form's Model is a CreateorEditRemarkDto.
                        // IncludeProperties limits the run to the named property, so for "Message"
                        // only the Message rule is evaluated.
                        var result = await ValidateAsync(ValidationContext<CreateorEditRemarkDto>.CreateWithOptions((CreateorEditRemarkDto)model, x => x.IncludeProperties(propertyName)));
                        if (result.IsValid)
                            return Array.Empty<string>();
                        // An empty sequence signals that the field is valid. Otherwise each
                        // failure's message is returned for the form to display under the field.
                        return result.Errors.Select(e => e.ErrorMessage);
                    };
                }
            }
        }
    }

}
