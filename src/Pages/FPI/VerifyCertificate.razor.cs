/*
 * Lets a partner user type a certificate number, checks it through the FPI client and shows the
 * result through ResponseMessage. Typing updates CertificateNo through the field's ValueChanged
 * callback. The Verify button runs VerifyCustomerCertificate, which first validates the MudForm
 * captured during rendering, then disables the button and sends the request. From the returned
 * certificate it fills the single shared responseHelper in one of three ways: exists, expired or
 * not found. It then sets isShow so the result row renders. Failures are routed to the server-side
 * validators, and the button is re-enabled on both paths.
 */
using Blazored.FluentValidation;
using Taltelor.Application.Shared.Certificate;
using Taltelor.Application.Shared.Response;
using Taltelor.Application.Shared.ShareHolder;
using Taltelor.EnterpriseBlazor.Helpers;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Pages.Components;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using FluentValidation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Pages.FPI
{
    /// <summary>
    /// Only users in the FPIs role can open this page; it renders inside FpiLayout at
    /// /search-certificate.
    /// </summary>
    [Authorize(Roles = "FPIs")]
    [Layout(typeof(FpiLayout))]
    [Route("/search-certificate")]
    public class VerifyCertificate : ComponentBase
    {
        [Inject]
        NavigationManager NavigationManager { get; set; }
        [Inject]
        ISnackbar Snackbar { get; set; }
        [Inject]
        IFpiClient FpiClient { get; set; }
        [Inject]
        IBreadcrumbService BreadcrumbService { get; set; }
        [Inject]
        IDialogService DialogService { get; set; }

        #region Properties
        ServerSideValidator ServerSideValidator;

        EditContextServerSideValidator EditContextServerSideValidator;
        public CreateOrEditShareHolderDto ShareHolderDto { get; set; } = new CreateOrEditShareHolderDto();
        /// <summary>
        /// Bound to the button's Disabled parameter; it is true only while a verification request
        /// is in flight.
        /// </summary>
        bool SubmitButtonDisabled { get; set; } = false;
        /// <summary>
        /// Holds the latest verification result; it is null when the server returned no
        /// certificate.
        /// </summary>
        public CertificateDto CertificateDto { get; set; }
        public string CertificateNo { get; set; }

        /// <summary>
        /// Stays false until the first successful verification and is never reset, so the result
        /// row keeps showing the latest outcome.
        /// </summary>
        public bool isShow { get; set; } = false;
        #endregion
        /// <summary>
        /// One instance is mutated on every search. The not-found branch sets only Icon, IsExpired
        /// and Title.
        /// </summary>
        ResponseHelper responseHelper = new ResponseHelper();
        DateTime currentDate = DateTime.Now;


        /// <summary>
        /// Sets only the breadcrumb; nothing is loaded until the user clicks Verify.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>
            {
                new BreadcrumbItem("Search Certificate", href:"#", disabled: true)
            });
        }
        /// <summary>
        /// Assigned by the reference capture on the MudForm in BuildRenderTree, so it is set once
        /// the first render has run.
        /// </summary>
        public MudForm form { get; set; }
        public async Task VerifyCustomerCertificate()
        {
            // Runs the text field's Required rule; an empty number shows "Certificate no must not
            // be empty" and stops here.
            await form.Validate();
            if (form.IsValid)
            {
                // Blocks repeated clicks while awaiting. The event handling re-renders when the
                // handler first awaits, so the button appears disabled straight away.
                SubmitButtonDisabled = true;
                var responseWrapper = await FpiClient.VerifyCertificate(CertificateNo);

                if (responseWrapper.Success)
                {
                    var successResult = responseWrapper.Response as SuccessResult<CertificateDto>;
                    CertificateDto = successResult.Result;

                    // The three cases: a certificate that has not expired gives Title "Exist" with
                    // the check icon, an expired one gives "Expired" with the warning icon, and a
                    // null result gives "Not Exist". In the not-found case IsExpired is left null.
                    if (CertificateDto != null && CertificateDto.IsExpired == false)
                    {
                        responseHelper.Icon = Icons.Material.Filled.Check;
                        responseHelper.IsExpired = CertificateDto.IsExpired;

                        responseHelper.Heading = CertificateDto.CompanyName;
                        responseHelper.Title = "Exist";
                        // For example, an RCNo of 12345 yields Body1 "RC No : 12345"; Body2 holds
                        // the company website.
                        responseHelper.Body1 = "RC No : " + CertificateDto.CompanyDto.RCNo;
                        responseHelper.Body2 = CertificateDto.CompanyDto.WebsiteAddress;
                    }
                    else if (CertificateDto != null && CertificateDto.IsExpired == true)
                    {
                        responseHelper.Icon = Icons.Material.Filled.Warning;
                        responseHelper.IsExpired = CertificateDto.IsExpired;

                        responseHelper.Heading = CertificateDto.CompanyName;
                        responseHelper.Title = "Expired";
                        responseHelper.Body1 = "RC No : " + CertificateDto.CompanyDto.RCNo;
                        responseHelper.Body2 = CertificateDto.CompanyDto.WebsiteAddress;
                    }
                    else
                    {
                        responseHelper.Icon = Icons.Material.Filled.Clear;
                        responseHelper.IsExpired = null;
                        responseHelper.Title = "Not Exist";
                    }
                    SubmitButtonDisabled = false;
                    // Reveals the result row on the re-render that follows the handler.
                    isShow = true;
                }
                else
                {
                    var exceptionResult = responseWrapper.Response as ExceptionResult;
                    // The null-conditional call skips this validator when it is unset; the
                    // exception result is still passed to ServerSideValidator below.
                    EditContextServerSideValidator?.Validate(exceptionResult);
                    ServerSideValidator.Validate(exceptionResult);
                    // isShow is left as it was, so a result row from an earlier search stays
                    // visible after a failure.
                    SubmitButtonDisabled = false;
                }
            }
        }

        /// <summary>
        /// The sequence numbers are fixed per source position so Blazor can diff frames; keep them
        /// literal and unique within each builder when editing.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ServerSideValidator>(0);
            builder.AddComponentReferenceCapture(1, value => ServerSideValidator = (ServerSideValidator)value);
            builder.CloseComponent();
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "fpi-search");
            builder.OpenComponent<MudContainer>(5);
            builder.AddAttribute(6, "MaxWidth", MaxWidth.Small);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(container =>
            {
                // The form has no model; its validity comes only from the field rules declared on
                // its inputs.
                container.OpenComponent<MudForm>(8);
                container.AddAttribute(9, "ChildContent", (RenderFragment)(formContent =>
                {
                    formContent.OpenComponent<MudGrid>(10);
                    formContent.AddAttribute(11, "Spacing", 1);
                    formContent.AddAttribute(12, "ChildContent", (RenderFragment)(grid =>
                    {
                        grid.OpenComponent<MudItem>(13);
                        grid.AddAttribute(14, "md", 10);
                        grid.AddAttribute(15, "ChildContent", (RenderFragment)(cell =>
                        {
                            cell.OpenComponent<MudTextField<string>>(16);
                            // The For expression ties the field to CertificateNo, so validation
                            // messages attach to this input.
                            cell.AddAttribute(17, "For", (Expression<Func<string>>)(() => CertificateNo));
                            cell.AddAttribute(18, "Required", true);
                            cell.AddAttribute(19, "RequiredError", "Certificate no must not be empty");
                            cell.AddAttribute(20, "Label", "Certificate No");
                            cell.AddAttribute(21, "Variant", Variant.Filled);
                            cell.AddAttribute(22, "Adornment", Adornment.End);
                            cell.AddAttribute(23, "AdornmentIcon", Icons.Material.Filled.Search);
                            cell.AddAttribute(24, "AdornmentColor", Color.Primary);
                            cell.AddAttribute(25, "Value", CertificateNo);
                            // Together with Value, this callback forms a two-way binding that
                            // writes each change back to CertificateNo.
                            cell.AddAttribute(26, "ValueChanged", EventCallback.Factory.Create<string>(this, value => CertificateNo = value));
                            cell.CloseComponent();
                        }));
                        grid.CloseComponent();

                        grid.OpenComponent<MudItem>(28);
                        grid.AddAttribute(29, "md", 2);
                        grid.AddAttribute(30, "ChildContent", (RenderFragment)(cell =>
                        {
                            cell.OpenComponent<MudButton>(31);
                            // A plain button type, so clicking does not submit the form;
                            // validation runs inside the click handler instead.
                            cell.AddAttribute(32, "ButtonType", ButtonType.Button);
                            cell.AddAttribute(33, "Style", "height : 55px; margin-top: 6px");
                            cell.AddAttribute(34, "Disabled", SubmitButtonDisabled);
                            cell.AddAttribute(35, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, VerifyCustomerCertificate));
                            cell.AddAttribute(36, "Variant", Variant.Filled);
                            cell.AddAttribute(37, "Color", Color.Primary);
                            cell.AddAttribute(38, "Class", "ml-auto");
                            cell.AddAttribute(39, "FullWidth", true);
                            cell.AddAttribute(40, "ChildContent", (RenderFragment)(button =>
                            {
                                button.AddContent(41, "Verify");
                            }));
                            cell.CloseComponent();
                        }));
                        grid.CloseComponent();

                        // The result row is added only after a successful verification and passes
                        // the shared responseHelper to ResponseMessage.
                        if (isShow)
                        {
                            grid.OpenComponent<MudItem>(42);
                            grid.AddAttribute(43, "md", 12);
                            grid.AddAttribute(44, "ChildContent", (RenderFragment)(cell =>
                            {
                                cell.OpenComponent<ResponseMessage>(45);
                                cell.AddAttribute(46, "responseHelper", responseHelper);
                                cell.CloseComponent();
                            }));
                            grid.CloseComponent();
                        }
                    }));
                    formContent.CloseComponent();
                }));
                // Added after the form's attributes and before it is closed, so the reference
                // captured here belongs to the MudForm itself.
                container.AddComponentReferenceCapture(47, value => form = (MudForm)value);
                container.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

    }
}
