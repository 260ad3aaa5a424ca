/*
 * Renders a settings page where a customer views, replaces or clears a business logo and saves it
 * as multipart form data. On initialization it fills UserAvatarForEditVm from
 * ManageClient.GetUserAvatar. The upload component then reports a picked file through
 * AvatarSelected, its preview string through GetBase64StringImageUrl and a cleared pick through
 * AvatarUnSelected, and each of these updates IsAvatarAdded and the fields the markup reads.
 * Submitting the EditForm runs UpdateUserAvatar, which builds a command from the view model, posts
 * it with any picked file and, on success, notifies the parent through ReturnCurrentOpen. Server
 * errors go to the two validator components whose references BuildRenderTree captures.
 */
using Blazored.FluentValidation;
using Taltelor.EnterpriseBlazor.Features.Identity.Manage.Commands.UpdateUserAvatar;
using Taltelor.EnterpriseBlazor.Features.Identity.Manage.Queries.GetUserAvatar;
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
using Microsoft.JSInterop;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Pages.Customer.Settings
{
    [Authorize]
    [Layout(typeof(Shared.CustomerLayout))]
    [Route("/cs/settings/upload-logo")]
    public class CustomerLogo : ComponentBase
    {
        /// <summary>
        /// Parent-supplied callback. This page passes 3 after a successful save and 1 when Back is
        /// pressed, and the parent decides what each value means.
        /// </summary>
        [Parameter] public EventCallback<int> ReturnCurrentOpen { get; set; }

        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private IDialogService DialogService { get; set; }

        [Inject] private IManageClient ManageClient { get; set; }
        [Inject] private IBreadcrumbService BreadcrumbService { get; set; }

        /// <summary>
        /// Preview source supplied by the upload component. While it is non-null it takes
        /// precedence over the stored AvatarUri in the avatar image, and AvatarUnSelected resets it
        /// to null so the stored URI shows again.
        /// </summary>
        private string AvatarImageSrc { get; set; }

        /// <summary>
        /// Both validator references are assigned by AddComponentReferenceCapture during rendering,
        /// so they hold a value only after the matching components have rendered.
        /// </summary>
        private ServerSideValidator ServerSideValidator { get; set; }
        private Helpers.EditContextServerSideValidator EditContextServerSideValidator { get; set; }

        /// <summary>
        /// The picked file as HTTP content, attached to the upload only when it is non-null. It is
        /// cleared after a successful save and when the pick is removed.
        /// </summary>
        private StreamContent AvatarContent { get; set; }

        public bool SubmitButtonDisabled { get; set; } = false;

        /// <summary>
        /// Bound as the EditForm model. UpdateUserAvatar replaces it with a fresh command built
        /// from the view model on each submit.
        /// </summary>
        private UpdateUserAvatarCommand UpdateUserAvatarCommand { get; set; } = new UpdateUserAvatarCommand();
        /// <summary>
        /// Holds the stored avatar URI and the IsAvatarAdded flag, which both the Save button's
        /// disabled state and the upload payload depend on.
        /// </summary>
        private UserAvatarForEdit UserAvatarForEditVm { get; set; } = new UserAvatarForEdit();

        /// <summary>
        /// Sets the breadcrumb trail, then loads the stored avatar. On failure the error result is
        /// handed to the page-level validator.
        /// </summary>
        protected async override Task OnInitializedAsync()
        {
            // The last crumb is the current page, so it is disabled and points at "#".
            BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>{
                       new BreadcrumbItem(Resource.Home, href: $"/", disabled: false),
                         new BreadcrumbItem("Settings", href: $"/cs/settings", disabled: false),
                       new BreadcrumbItem("Business Logo", href: "#", disabled: true),


                     });
            HttpResponseWrapper<object> response = await ManageClient.GetUserAvatar();

            if (response.Success)
            {
                // The wrapper carries an untyped response, so it is cast to the expected success
                // shape before its result is read.
                var successResult = response.Response as SuccessResult<UserAvatarForEdit>;
                UserAvatarForEditVm = successResult.Result;

                // A stored logo counts as already added, which keeps Save enabled when no new file
                // is picked. For example, a non-blank AvatarUri with no selection gives
                // IsAvatarAdded true and an enabled button.
                if (!string.IsNullOrWhiteSpace(UserAvatarForEditVm.AvatarUri))
                    UserAvatarForEditVm.IsAvatarAdded = true;
            }
            else
            {
                // On failure the response is read as an ExceptionResult and passed to the
                // page-level validator.
                var errors = response.Response as ExceptionResult;
                ServerSideValidator.Validate(errors);
            }
        }

        /// <summary>
        /// Receives the preview string from the upload component. A null or blank value marks no
        /// avatar as added and any other value marks one as added; StateHasChanged then re-renders
        /// so the image and the Save button pick up the change.
        /// </summary>
        private void GetBase64StringImageUrl(string avatarImageSrc)
        {
            AvatarImageSrc = avatarImageSrc;
            UserAvatarForEditVm.IsAvatarAdded = !string.IsNullOrWhiteSpace(AvatarImageSrc) ? true : false;
            StateHasChanged();
        }
        /// <summary>
        /// Keeps the picked file for the next save and marks an avatar as added.
        /// </summary>
        private void AvatarSelected(StreamContent content)
        {
            AvatarContent = content;
            UserAvatarForEditVm.IsAvatarAdded = true;
            StateHasChanged();
        }

        /// <summary>
        /// Clears the file, the added flag and the preview together. With AvatarImageSrc null the
        /// image falls back to the stored AvatarUri, while IsAvatarAdded false keeps Save disabled.
        /// </summary>
        private void AvatarUnSelected(StreamContent content)
        {
            AvatarContent = null;
            UserAvatarForEditVm.IsAvatarAdded = false;
            AvatarImageSrc = null;
            StateHasChanged();
        }

        /// <summary>
        /// Runs on the EditForm's valid submit. It snapshots the view model into a command, packs
        /// it with any picked file into multipart form data and sends it; on success it forgets the
        /// picked file and notifies the parent.
        /// </summary>
        private async Task UpdateUserAvatar()
        {
            SubmitButtonDisabled = true;
            // The command is rebuilt from the current view model. This way an AvatarUri cleared by
            // the remove button, and the current IsAvatarAdded flag, are what get sent.
            UpdateUserAvatarCommand = new UpdateUserAvatarCommand
            {
                AvatarUri = UserAvatarForEditVm.AvatarUri,
                IsAvatarAdded = UserAvatarForEditVm.IsAvatarAdded
            };

          
            // A null AvatarUri is sent as an empty string. The flag is sent as bool.ToString(),
            // that is "True" or "False".
            MultipartFormDataContent userFormData = new MultipartFormDataContent
                {
                    { new StringContent(UpdateUserAvatarCommand.AvatarUri ?? ""), "AvatarUri" },
                    { new StringContent(UpdateUserAvatarCommand.IsAvatarAdded.ToString()), "IsAvatarAdded" }
                };
            // The file part is named by Resource.Avatar and takes the last FileName header value
            // as its file name, or "" when that yields null. HttpHeaders.GetValues throws if the
            // header is absent, so the content passed in by the upload component needs that
            // header.
            if (AvatarContent != null )
                userFormData.Add(AvatarContent, Resource.Avatar, AvatarContent.Headers.GetValues("FileName").LastOrDefault() ?? "");


            HttpResponseWrapper<object> response = await ManageClient.UpdateUserAvatarFormData(userFormData);

            // On success the form content is disposed and the picked file is dropped, so a later
            // save does not resend it. The parent then receives 3.
            if (response.Success)
            {
                var successResult = response.Response as SuccessResult<string>;
                SubmitButtonDisabled = false;
                userFormData.Dispose();
                AvatarContent = null;
                await ReturnCurrentOpen.InvokeAsync(3);
            }
            else
            {
                // The same error result is passed both to the validator inside the EditForm and to
                // the page-level one outside it.
                var errors = response.Response as ExceptionResult;
                EditContextServerSideValidator.Validate(errors);
                ServerSideValidator.Validate(errors);
            }
        }
        /// <summary>
        /// Back handler: passes 1 to the parent without saving anything.
        /// </summary>
        private async Task goToPreviousStep()
        {
            await ReturnCurrentOpen.InvokeAsync(1);
        }

        /// <summary>
        /// Builds the markup by hand. It places a validator outside the form, then an EditForm over
        /// UpdateUserAvatarCommand holding the server and FluentValidation validators, the avatar
        /// preview, the upload control and the Back and Save buttons.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                gridBuilder.OpenComponent<MudItem>(2);
                gridBuilder.AddAttribute(3, "md", 12);
                gridBuilder.AddAttribute(4, "ChildContent", (RenderFragment)(itemBuilder =>
                {
                    itemBuilder.OpenComponent<ServerSideValidator>(5);
                    // Captures the rendered validator so OnInitializedAsync and UpdateUserAvatar
                    // can pass errors to it.
                    itemBuilder.AddComponentReferenceCapture(6, value => ServerSideValidator = (ServerSideValidator)value);
                    itemBuilder.CloseComponent();

                    itemBuilder.OpenComponent<EditForm>(8);
                    itemBuilder.AddAttribute(9, "Model", UpdateUserAvatarCommand);
                    // A submit that passes the form's validation runs UpdateUserAvatar.
                    itemBuilder.AddAttribute(10, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, UpdateUserAvatar));
                    itemBuilder.AddAttribute(11, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
                    {
                        formBuilder.OpenComponent<Helpers.EditContextServerSideValidator>(12);
                        // Captures the validator that lives inside the EditForm's context, used by
                        // the failure path of UpdateUserAvatar.
                        formBuilder.AddComponentReferenceCapture(13, value => EditContextServerSideValidator = (Helpers.EditContextServerSideValidator)value);
                        formBuilder.CloseComponent();

                        formBuilder.OpenComponent<FluentValidationValidator>(15);
                        formBuilder.CloseComponent();

                        formBuilder.OpenComponent<MudCard>(17);
                        formBuilder.AddAttribute(18, "ChildContent", (RenderFragment)(cardBuilder =>
                        {
                            cardBuilder.OpenComponent<MudCardContent>(19);
                            cardBuilder.AddAttribute(20, "ChildContent", (RenderFragment)(contentBuilder =>
                            {
                                contentBuilder.OpenComponent<MudItem>(21);
                                contentBuilder.AddAttribute(22, "md", 12);
                                contentBuilder.AddAttribute(23, "Style", "text-align : center");
                                contentBuilder.AddAttribute(24, "ChildContent", (RenderFragment)(headerBuilder =>
                                {
                                    headerBuilder.OpenComponent<MudIcon>(25);
                                    headerBuilder.AddAttribute(26, "Icon", Icons.Material.Filled.ImageSearch);
                                    headerBuilder.AddAttribute(27, "Size", Size.Large);
                                    headerBuilder.AddAttribute(28, "Style", "font-size:80px;");
                                    headerBuilder.AddAttribute(29, "Title", "Business Logo");
                                    headerBuilder.AddAttribute(30, "Class", "form-icon");
                                    headerBuilder.CloseComponent();

                                    headerBuilder.OpenComponent<MudText>(32);
                                    headerBuilder.AddAttribute(33, "Typo", Typo.subtitle1);
                                    headerBuilder.AddAttribute(34, "Class", "my-1");
                                    headerBuilder.AddAttribute(35, "ChildContent", (RenderFragment)(textBuilder =>
                                    {
                                        textBuilder.AddContent(36, "Business Logo");
                                    }));
                                    headerBuilder.CloseComponent();
                                }));
                                contentBuilder.CloseComponent();

                                contentBuilder.OpenComponent<MudPaper>(38);
                                contentBuilder.AddAttribute(39, "Class", "pa-2");
                                contentBuilder.AddAttribute(40, "Elevation", 0);
                                contentBuilder.AddAttribute(41, "ChildContent", (RenderFragment)(paperBuilder =>
                                {
                                    paperBuilder.OpenElement(42, "div");
                                    paperBuilder.AddAttribute(43, "class", "d-flex justify-center mb-4");
                                    paperBuilder.OpenComponent<MudAvatar>(44);
                                    paperBuilder.AddAttribute(46, "Style", "height: 150px; width: 150px;");
                                    paperBuilder.AddAttribute(47, "ChildContent", (RenderFragment)(avatarBuilder =>
                                    {
                                        // Shows the local preview when set, otherwise the stored
                                        // URI. The ?? fallback applies only on null, which is why
                                        // AvatarUnSelected sets the preview to null rather than to
                                        // an empty string.
                                        avatarBuilder.OpenComponent<MudImage>(0); avatarBuilder.AddAttribute(1, "Src", AvatarImageSrc ?? UserAvatarForEditVm.AvatarUri); avatarBuilder.CloseComponent();
                                        avatarBuilder.OpenComponent<MudIcon>(48);
                                        avatarBuilder.AddAttribute(49, "Size", Size.Large);
                                        avatarBuilder.CloseComponent();
                                    }));
                                    paperBuilder.CloseComponent();
                                    paperBuilder.CloseElement();

                                    // The remove button appears only while a stored URI exists.
                                    // Clicking it sets AvatarUri to null, and the EventCallback
                                    // re-renders this component: the button hides, and Save
                                    // becomes disabled unless a preview from a new pick exists.
                                    if (!string.IsNullOrWhiteSpace(UserAvatarForEditVm.AvatarUri))
                                    {
                                        paperBuilder.OpenComponent<MudText>(50);
                                        paperBuilder.AddAttribute(51, "Align", Align.Center);
                                        paperBuilder.AddAttribute(52, "ChildContent", (RenderFragment)(removeBuilder =>
                                        {
                                            removeBuilder.OpenComponent<MudFab>(53);
                                            removeBuilder.AddAttribute(54, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { UserAvatarForEditVm.AvatarUri = null; }));
                                            removeBuilder.AddAttribute(55, "Style", "width : 35px; height : 35px");
                                            removeBuilder.AddAttribute(56, "Color", Color.Warning);
                                            removeBuilder.AddAttribute(57, "StartIcon", Icons.Material.Filled.Remove);
                                            removeBuilder.AddAttribute(58, "aria-label", "edit");
                                            removeBuilder.CloseComponent();
                                        }));
                                        paperBuilder.CloseComponent();
                                    }
                                }));
                                contentBuilder.CloseComponent();
                            }));
                            cardBuilder.CloseComponent();

                            cardBuilder.OpenComponent<MudCardActions>(60);
                            cardBuilder.AddAttribute(61, "Class", "d-flex justify-center");
                            cardBuilder.AddAttribute(62, "ChildContent", (RenderFragment)(uploadBuilder =>
                            {
                                uploadBuilder.OpenElement(63, "div");
                                uploadBuilder.AddAttribute(64, "class", "form-group");
                                uploadBuilder.OpenComponent<BpUploadFile>(65);
                                uploadBuilder.AddAttribute(66, "ButtonId", "avatarInput");
                                uploadBuilder.AddAttribute(67, "ButtonIcon", Icons.Material.Filled.PhotoCamera);
                                uploadBuilder.AddAttribute(68, "ButtonName", "Uplaod Logo");
                                uploadBuilder.AddAttribute(69, "AllowRename", true);
                                uploadBuilder.AddAttribute(70, "AllowedExtensions", ".jpg,.png,.jpeg,.bmp");
                                // 512000 is 500 × 1024, matching the 500kb notice rendered below.
                                // Only .jpg, .png, .jpeg and .bmp are listed as allowed
                                // extensions.
                                uploadBuilder.AddAttribute(71, "MaxFileSize", 512000L);
                                // These three callbacks feed AvatarSelected, AvatarUnSelected and
                                // GetBase64StringImageUrl, which is how a pick reaches this page's
                                // state.
                                uploadBuilder.AddAttribute(72, "OnFileSelected", EventCallback.Factory.Create<StreamContent>(this, AvatarSelected));
                                uploadBuilder.AddAttribute(73, "OnFileUnSelected", EventCallback.Factory.Create<StreamContent>(this, AvatarUnSelected));
                                uploadBuilder.AddAttribute(74, "OnImageUpload", EventCallback.Factory.Create<string>(this, GetBase64StringImageUrl));
                                uploadBuilder.CloseComponent();

                                uploadBuilder.OpenComponent<ValidationMessage<string>>(76);
                                // Shows validation messages for the command's AvatarUri field.
                                uploadBuilder.AddAttribute(77, "For", (Expression<Func<string>>)(() => UpdateUserAvatarCommand.AvatarUri));
                                uploadBuilder.CloseComponent();
                                uploadBuilder.CloseElement();
                            }));
                            cardBuilder.CloseComponent();

                            cardBuilder.OpenComponent<MudText>(79);
                            cardBuilder.AddAttribute(80, "Align", Align.Center);
                            cardBuilder.AddAttribute(81, "Class", "text-danger");
                            cardBuilder.AddAttribute(82, "ChildContent", (RenderFragment)(textBuilder =>
                            {
                                textBuilder.AddContent(83, "Max file size of 500kb is allowed");
                            }));
                            cardBuilder.CloseComponent();

                            cardBuilder.OpenComponent<MudDivider>(85);
                            cardBuilder.CloseComponent();

                            cardBuilder.OpenComponent<MudCardActions>(87);
                            cardBuilder.AddAttribute(88, "Class", "pb-4 pl-4");
                            cardBuilder.AddAttribute(89, "ChildContent", (RenderFragment)(actionsBuilder =>
                            {
                                actionsBuilder.OpenComponent<MudItem>(90);
                                actionsBuilder.AddAttribute(91, "md", 12);
                                actionsBuilder.AddAttribute(92, "Class", "text-align-end");
                                actionsBuilder.AddAttribute(93, "ChildContent", (RenderFragment)(buttonsBuilder =>
                                {
                                    buttonsBuilder.OpenComponent<MudButton>(94);
                                    // ButtonType.Button keeps Back from submitting the form.
                                    buttonsBuilder.AddAttribute(95, "ButtonType", ButtonType.Button);
                                    buttonsBuilder.AddAttribute(96, "Variant", Variant.Filled);
                                    buttonsBuilder.AddAttribute(97, "Color", Color.Dark);
                                    buttonsBuilder.AddAttribute(98, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, goToPreviousStep));
                                    buttonsBuilder.AddAttribute(99, "Class", "ml-auto mr-2 px-3 w-100px border-2");
                                    buttonsBuilder.AddAttribute(100, "Size", Size.Large);
                                    buttonsBuilder.AddAttribute(101, "ChildContent", (RenderFragment)(textBuilder =>
                                    {
                                        textBuilder.AddContent(102, "Back");
                                    }));
                                    buttonsBuilder.CloseComponent();

                                    buttonsBuilder.OpenComponent<MudButton>(104);
                                    // As a submit button it triggers the EditForm, which runs
                                    // UpdateUserAvatar once validation passes.
                                    buttonsBuilder.AddAttribute(105, "ButtonType", ButtonType.Submit);
                                    buttonsBuilder.AddAttribute(106, "Variant", Variant.Filled);
                                    buttonsBuilder.AddAttribute(107, "Color", Color.Primary);
                                    // Disabled when there is neither a preview nor a stored URI,
                                    // or when no avatar is marked added. For example, after
                                    // AvatarUnSelected the flag is false, so Save stays disabled
                                    // even while the stored URI is still shown.
                                    buttonsBuilder.AddAttribute(108, "Disabled", (string.IsNullOrWhiteSpace(AvatarImageSrc) && string.IsNullOrWhiteSpace(UserAvatarForEditVm.AvatarUri)) || !UserAvatarForEditVm.IsAvatarAdded);
                                    buttonsBuilder.AddAttribute(109, "Class", "ml-auto");
                                    buttonsBuilder.AddAttribute(110, "Size", Size.Large);
                                    buttonsBuilder.AddAttribute(111, "ChildContent", (RenderFragment)(textBuilder =>
                                    {
                                        textBuilder.AddMarkupContent(112, "Save & Continue");
                                    }));
                                    buttonsBuilder.CloseComponent();
                                }));
                                actionsBuilder.CloseComponent();
                            }));
                            cardBuilder.CloseComponent();
                        }));
                        formBuilder.CloseComponent();
                    }));
                    itemBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
