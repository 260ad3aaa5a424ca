/*
 * Renders a MudBlazor dialog in which the user types a six-character code sent to a mobile number.
 * On initialization it asks AccountsClient to send a code and keeps the returned secret in OTPKey
 * and the send time in TimeCheck. Submit passes that key and the typed value to CommonClient and
 * closes the dialog with Ok(true) when the server confirms the code. A resend is allowed only
 * after 60 seconds have passed since the last successful send. The shared loadingCountdown flag
 * starts true, so an indeterminate progress bar shows until the first send finishes, and server
 * errors go to ServerSideValidator.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Taltelor.EnterpriseBlazor.Features.Identity.Account.Commands.ResendMobileConfirmation;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Pages.Components
{
    public class OtpDialogModal : ComponentBase
    {
        /// <summary>
        /// The render tree is built by hand, so each sequence number must stay fixed for its
        /// position for the renderer's diff to match frames between renders. The dialog content
        /// holds the form and a sibling ServerSideValidator.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudDialog>(0);
            builder.AddAttribute(1, "Class", "rounded-0");
            builder.AddAttribute(2, "DialogContent", (RenderFragment)(dialogBuilder =>
            {
                dialogBuilder.OpenComponent<MudForm>(3);
                // Two-way binding pushes the form's validity into success, and Submit calls the
                // server only while success is true.
                dialogBuilder.AddAttribute(4, "IsValid", success);
                dialogBuilder.AddAttribute(5, "IsValidChanged", EventCallback.Factory.Create<bool>(this, s => success = s));
                dialogBuilder.AddAttribute(6, "ChildContent", (RenderFragment)(formBuilder =>
                {
                    formBuilder.OpenElement(7, "div");
                    formBuilder.AddAttribute(8, "class", "d-flex flex-column justify-center  align-center py-6 px-12 text-center");
                    formBuilder.AddMarkupContent(9, "<img src=\"/images/authentication.png\" alt=\"Auth Icon\" class=\"mt-3\">");

                    formBuilder.OpenComponent<MudText>(10);
                    formBuilder.AddAttribute(11, "Typo", Typo.subtitle2);
                    formBuilder.AddAttribute(12, "Class", "mt-3");
                    formBuilder.AddAttribute(13, "ChildContent", (RenderFragment)(textBuilder =>
                    {
                        // Casting ContentText to MarkupString renders it as raw HTML rather than
                        // as encoded text.
                        textBuilder.AddContent(14, (MarkupString)ContentText);
                    }));
                    formBuilder.CloseComponent();

                    formBuilder.OpenComponent<MudTextField<string>>(15);
                    // MaxLength 6 here, together with the minimum of 6 in OtpLength, means only
                    // exactly six characters pass validation.
                    formBuilder.AddAttribute(16, "MaxLength", 6);
                    formBuilder.AddAttribute(17, "HelperText", "");
                    formBuilder.AddAttribute(18, "Class", "mt-3");
                    // Immediate updates the value on each keystroke, so validation and OTPValue
                    // follow the typing rather than waiting for blur.
                    formBuilder.AddAttribute(19, "Immediate", true);
                    formBuilder.AddAttribute(20, "Label", "Code");
                    formBuilder.AddAttribute(21, "Variant", Variant.Text);
                    formBuilder.AddAttribute(22, "Required", true);
                    formBuilder.AddAttribute(23, "RequiredError", "Code is Required");
                    formBuilder.AddAttribute(24, "Validation", (object)new Func<string, IEnumerable<string>>(OtpLength));
                    formBuilder.AddAttribute(25, "Value", OTPValue);
                    formBuilder.AddAttribute(26, "ValueChanged", EventCallback.Factory.Create<string>(this, value => OTPValue = value));
                    formBuilder.CloseComponent();
                    formBuilder.CloseElement();

                    // Sequence numbers 27 to 32 belong only to this conditional block, so the
                    // numbers after it stay stable whether or not the bar is shown.
                    if (loadingCountdown)
                    {
                        formBuilder.OpenElement(27, "div");
                        formBuilder.AddAttribute(28, "class", "px-12");
                        formBuilder.OpenComponent<MudProgressLinear>(29);
                        formBuilder.AddAttribute(30, "Color", Color.Primary);
                        formBuilder.AddAttribute(31, "Indeterminate", true);
                        formBuilder.AddAttribute(32, "Class", "my-2");
                        formBuilder.CloseComponent();
                        formBuilder.CloseElement();
                    }

                    formBuilder.OpenElement(33, "div");
                    formBuilder.AddAttribute(34, "class", "d-flex flex-column  justify-center  align-center my-8 text-center");

                    formBuilder.OpenComponent<MudButton>(35);
                    formBuilder.AddAttribute(36, "Color", Color.Primary);
                    formBuilder.AddAttribute(37, "Variant", Variant.Filled);
                    formBuilder.AddAttribute(38, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Submit));
                    formBuilder.AddAttribute(39, "Class", "px-3");
                    formBuilder.AddAttribute(40, "ChildContent", (RenderFragment)(buttonBuilder =>
                    {
                        buttonBuilder.AddContent(41, ButtonText);
                    }));
                    formBuilder.CloseComponent();

                    formBuilder.OpenComponent<MudText>(42);
                    formBuilder.AddAttribute(43, "Typo", Typo.body1);
                    formBuilder.AddAttribute(44, "Class", "my-4");
                    formBuilder.AddAttribute(45, "ChildContent", (RenderFragment)(textBuilder =>
                    {
                        textBuilder.AddContent(46, "Didn't get the Code? ");
                        textBuilder.OpenComponent<MudLink>(47);
                        textBuilder.AddAttribute(48, "Href", "javascript:void(0)");
                        // The javascript:void(0) href keeps the link from navigating, so a click
                        // only runs ResendOtp.
                        textBuilder.AddAttribute(49, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ResendOtp));
                        textBuilder.AddAttribute(50, "Color", Color.Info);
                        textBuilder.AddAttribute(51, "ChildContent", (RenderFragment)(linkBuilder =>
                        {
                            linkBuilder.AddContent(52, "Resend");
                        }));
                        textBuilder.CloseComponent();
                    }));
                    formBuilder.CloseComponent();
                    formBuilder.CloseElement();
                }));
                // The captured reference fills the form field after render.
                dialogBuilder.AddComponentReferenceCapture(53, value => form = (MudForm)value);
                dialogBuilder.CloseComponent();
                dialogBuilder.OpenComponent<ServerSideValidator>(54);
                // The captured validator is what Submit and SendOtp hand ExceptionResult values
                // to.
                dialogBuilder.AddComponentReferenceCapture(55, value => ServerSideValidator = (ServerSideValidator)value);
                dialogBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        MudForm form;
        /// <summary>
        /// Value and BufferValue are changed only by SimulateProgress.
        /// </summary>
        public int Value { get; set; }
        public int BufferValue { get; set; }
        [CascadingParameter] MudDialogInstance MudDialog { get; set; }
        [Parameter] public string ContentText { get; set; }
        [Parameter] public string ButtonText { get; set; }
        [Parameter] public Color Color { get; set; }
        [Inject] ISnackbar Snackbar { get; set; }
        [Parameter] public string MobileNumber { get; set; }
        [Inject] ICommonClient CommonClient { get; set; }
        [Inject] private IAccountsClient AccountsClient { get; set; }
        ServerSideValidator ServerSideValidator { get; set; }
        bool success;
        void Cancel() => MudDialog.Cancel();

        /// <summary>
        /// Opening the dialog sends a code at once, before the user can click anything.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await SendOtp();
        }

        private Timer _timer;
        private DateTime TimeCheck;

        /// <summary>
        /// Whitespace or null yields the required message and stops. Otherwise a length under 6
        /// adds a message, so "12345" gives one error and "123456" gives none.
        /// </summary>
        private IEnumerable<string> OtpLength(string otp)
        {
            if (string.IsNullOrWhiteSpace(otp))
            {
                yield return "Code is required!";
                yield break;
            }
            if (otp.Length < 6)
                yield return "Code must be at least of length 6";
        }
        /// <summary>
        /// Each successful send replaces OTPKey, so Submit always verifies against the newest
        /// secret.
        /// </summary>
        private string? OTPKey;
        private string? OTPValue;

        /// <summary>
        /// Nothing happens unless the form reports valid. A true result closes the dialog, a false
        /// result shows "Invalid Code", and a failed call is routed to the validator; the last two
        /// both hide the bar.
        /// </summary>
        private async Task Submit()
        {
            if (success)
            {
                loadingCountdown = true;
                HttpResponseWrapper<object> response = await CommonClient.VerifyOtp(OTPKey, OTPValue);
                // Waits one more second after the response before acting, so the bar stays visible
                // at least that long.
                await Task.Delay(1000);
                if (response.Success)
                {
                    // A successful response is read as SuccessResult<bool>, whose Result says
                    // whether the code matched.
                    var successResult = (response.Response as SuccessResult<bool>);
                    var res = successResult.Result;
                    if (res)
                    {
                        // Ok(true) is the result seen by whoever awaits this dialog.
                        MudDialog.Close(DialogResult.Ok(true));
                    }
                    else
                    {
                        loadingCountdown = false;
                        Snackbar.Add("Invalid Code", Severity.Error);
                    }
                }
                else
                {
                    loadingCountdown = false;
                    ServerSideValidator.Validate(response.Response as ExceptionResult);
                }
            }
        }
        /// <summary>
        /// Returns true on success so ResendOtp knows whether to announce a new code.
        /// </summary>
        private async Task<bool> SendOtp()
        {
            var response = await AccountsClient.ResendMobileConfirmation(new ResendMobileConfirmationCommand
                {
                    MobileNumber = MobileNumber,

                });
            if (response.Success)
            {
                var successResult = (response.Response as SuccessResult<ResendMobileConfirmationResponse>);
                var res = successResult.Result;
                OTPKey = res.Secret;
                loadingCountdown = false;
                // TimeCheck moves only on success, so a failed send does not restart the 60-second
                // wait.
                TimeCheck = DateTime.UtcNow;
                // A re-render is requested so the cleared loadingCountdown hides the bar.
                StateHasChanged();
                return true;
            }
            else
            {
                var exceptionResult = (response.Response as ExceptionResult);
                loadingCountdown = false;
                ServerSideValidator.Validate(exceptionResult);
                return false;
            }
        }
        private async Task ResendOtp()
        {
            // If the last send was 45 seconds ago, TotalSeconds is 45 and the warning shows; at 61
            // a new code is sent. At exactly 60 the check still fails because it is strict.
            TimeSpan timeInSeconds = DateTime.UtcNow - TimeCheck;
            if (timeInSeconds.TotalSeconds > 60)
            {
                loadingCountdown = true;
                // Renders the bar before awaiting the send, so it is visible during the request.
                StateHasChanged();
                if (await SendOtp())
                    Snackbar.Add("Code has been sent", Severity.Success);
            }
            else
            {
                Snackbar.Add("You can Resend after 60 seconds", Severity.Warning, config =>
                {
                    config.SnackbarVariant = Variant.Text;
                    // The warning snackbar stays visible for 1000 ms.
                    config.VisibleStateDuration = 1000;
                });
            }
        }
        /// <summary>
        /// Starting from 1 and 2, each second adds 1 to Value and 2 to BufferValue until Value
        /// reaches 100, which takes 99 steps, and then the method starts over. It stops once
        /// _disposed is true. InvokeAsync is used because the code after the await may not run on
        /// the renderer's dispatcher.
        /// </summary>
        public async void SimulateProgress()
        {
            Value = 1;
            BufferValue = 2;
            do
            {
                if (_disposed) return;
                Value += 1;
                BufferValue += 2;
                InvokeAsync(() => StateHasChanged());

                await Task.Delay(1000);
            }
            while (Value < 100);

            SimulateProgress();
        }
        bool _disposed = false;
        int timeToRefresh = 60;
        int timeToIncrease = 0;
        bool loadingCountdown = true;
        /// <summary>
        /// Shaped as a TimerCallback for _timer. Each tick moves timeToRefresh down from 60 and
        /// timeToIncrease up; after 59 ticks timeToRefresh is 1, and the next tick sets
        /// loadingCountdown and disposes the timer so no more ticks arrive.
        /// </summary>
        private void DoWork(object state)
        {
            Task.Delay(1000);
            try
            {
                if (timeToRefresh > 1)
                {

                    timeToRefresh--;
                    timeToIncrease++;
                }
                else
                {
                    loadingCountdown = true;
                    if (_timer != null) { _timer.Dispose(); _timer = null; }
                }
                // Timer callbacks run on a thread-pool thread, so the render request goes through
                // InvokeAsync.
                InvokeAsync(() => StateHasChanged());
            }
            catch (Exception e)
            {
                Console.WriteLine($"Error in sending Code: {e.Message}, {e.StackTrace}\n\n\n\n\n");
            }
        }
        /// <summary>
        /// Releases the timer if one exists; the null check covers the case where none was created.
        /// </summary>
        public void Dispose()
        {
            _timer?.Dispose();
        }
    }
}
