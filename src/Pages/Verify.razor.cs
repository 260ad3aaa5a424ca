/*
 * When the page first initializes, it verifies the route's DocumentId through the injected
 * certificate client and, on success, replaces the empty default certificateInfo with the returned
 * result.
 */
using Taltelor.Application.Shared.Certificate;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Http;

namespace Taltelor.EnterpriseBlazor.Pages
{
    [Layout(typeof(LandingPageLayout))]
    [Route("/verify/{DocumentId}")]
    public partial class Verify
    {
        [Parameter]
        public string DocumentId { get; set; }

        /// <summary>
        /// Empty by default so the page has an object to work with while verification is still
        /// pending.
        /// </summary>
        private VerifyCertificateResponse certificateInfo { get; set; } = new VerifyCertificateResponse();

        [Inject]
        private ICertificateClient _certificateClient { get; set; }
        protected override async Task OnInitializedAsync()
        {
            HttpResponseWrapper<object> verifyResult = await _certificateClient.VerifyCertificate(DocumentId);
            if (verifyResult.Success)
            {
                // If Response is not a SuccessResult<VerifyCertificateResponse>, the cast and ?.
                // leave certificateInfo null rather than throwing.
                var successResult = verifyResult.Response as SuccessResult<VerifyCertificateResponse>;
                certificateInfo = successResult?.Result;
            }
            await base.OnInitializedAsync();
        }
    }
}
