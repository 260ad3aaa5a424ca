/*
 * Shows the registration guidelines page at /guidelines inside the landing layout. The page is
 * fixed HTML held in two constant strings and written straight into the render tree.
 * BuildRenderTree emits the style block first as a root-level frame, then wraps the long content
 * block in a raised MudPaper, so the text sits on a shadowed, padded surface while the style rules
 * reach the whole document. Nothing is read from parameters, services or state, so every render
 * emits the same frames. Changing any guideline wording, limit or section number means editing the
 * content constant.
 */
using Taltelor.EnterpriseBlazor.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Pages
{
    /// <summary>
    /// Layout makes the router render this page as the body of LandingPageLayout instead of the
    /// app's default layout. Route makes /guidelines the path that maps here. There are no route
    /// segments or parameters, so the URL passes nothing to the component.
    /// </summary>
    [Layout(typeof(LandingPageLayout))]
    [Route("/guidelines")]
    public class Guidelines : ComponentBase
    {
        /// <summary>
        /// A style element emitted by a component is not scoped to it: while the page is rendered,
        /// its rules apply to the whole document, and they go away only when the component's frames
        /// are removed. The rules make any mud-main-content element white, so the area around the
        /// paper matches the white fill of the header's divider. They also define the three classes
        /// that the outer div of ContentMarkup uses. This is a verbatim string, so line breaks
        /// inside it reach the page as whitespace.
        /// </summary>
        private const string StyleMarkup = @"<style>
    .mud-main-content {
        background-color: #FFF;
    }

    .scrollable-dialog-content {
        max-height: 80vh;
        overflow-y: auto;
    }

    .mud-main-content {
        background-color: #FFF;
    }

    .scrollable-dialog-content {
        max-height: auto;
        overflow-y: auto;
    }

    .justified-text {
        text-align: justify;
        text-justify: inter-word;
    }

    .consistent-font-size {
        font-size: 1rem;
    }
</style>


";

        /// <summary>
        /// Holds the whole guideline text as one HTML fragment: a gradient header section with the
        /// title and an SVG divider, then a container section whose col-11 column holds numbered
        /// headings, paragraphs and lists. It is inserted as raw markup with no encoding, so it
        /// must be balanced HTML on its own, and attribute quotes are doubled because of the
        /// verbatim string. The divider polygon 0 100, 100 100, 100 0 is the lower right half of a
        /// 100 by 100 box. Because preserveAspectRatio is none, the triangle stretches and draws a
        /// white slope from bottom left to top right. Grid and spacing classes are not defined in
        /// this file.
        /// </summary>
        private const string ContentMarkup = @"<div class=""scrollable-dialog-content justified-text consistent-font-size""><section class=""page-header bg-gradient text-white""><div class=""container""><div class=""row justify-content-between align-items-center""><div class=""col-12 col-md-7""><div class=""space-lg pb-0 mt-16""><h2 class=""poppins-bolder fs-33 text-white"">
                                GUIDELINES FOR REGISTRATION OF ICT SERVICE PROVIDERS / CONTRACTORS FOR DELIVERY OF IT SERVICES TO MDAS
                            </h2></div></div></div></div>
            
            <svg class=""decorative-divider"" preserveAspectRatio=""none"" viewBox="" 0 0 100 100""><polygon fill=""#FFF"" points=""0 100 100 100 100 0""></polygon></svg></section>


        <section class=""container pt-5 mt-md-2 mt-lg-3 mt-xl-4 bg-light pb-16 bg-white""><div class=""row justify-content-center pt-xxl-2""><div class=""col-11""><h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                        Preamble and Objectives
                    </h2>
                    <p class=""fs-lg"">
                        In line with the above and the Executive Orders 003 and 005 issued by the Federal Government;
                        for the Promotion of Local Content in ICT Procurement by MDAs and for the Planning and Execution
                        of Projects, Promotion of Nigerian Content in Contracts and Science, Engineering and Technology
                        respectively, OBMETIA hereby issues these guidelines for the registration of IT service
                        providers/contractors in Nigeria.
                    </p>
                    <p class=""fs-lg"">
                        The registration and certification of all indigenous IT service providers/contractors is to ensure the
                        delivery of quality and sustainable IT projects to the government, deepen professionalism in IT services
                        provisioning and to ensure the development of quality indigenous IT companies, which is germane to the
                        development of IT in Nigeria.
                    </p>
                    <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                        Definitions of Terms
                    </h2>
                    <p class=""fs-lg pb-4 pb-xl-5"">
                        The following terms in this document shall have the following meaning.

                        <ul class=""list-style""><li class=""mb-1"">
                                Agency mean the Federal Digital Registry Board
                            </li>
                            <li class=""mb-1"">
                                Applicants are firms, companies or organizations registered with CAC as
                                an IT service provider seeking registration with OBMETIA.
                            </li>
                            <li class=""mb-1"">
                                Expatriate shall refer to a non-Nigerian employed by an indigenous IT Service
                                company as staff in any capacity.
                            </li>
                            <li class=""mb-1"">
                                Expatriate Quota shall mean permit obtained on behalf of expatriate to work in Nigeria
                                as issued by the Federal Ministry of Interior.
                            </li>
                            <li class=""mb-1"">
                                Indigenous Information Technology Providers refers to a company registered in Nigeria by the
                                Corporate Affairs Commission to provide IT services. The company must have Nigerians holding
                                shareholding above 51% of the total issued shares of the company.
                            </li>
                            <li class=""mb-1"">
                                Principal Officer refers to a person on the applicants’ management team or a member of the
                                executive management of an IT Service Provider Company.
                            </li>
                            <li class=""mb-1"">
                                Information Technology means a combination of equipment and services that enable the remote
                                gathering, processing, storage, conveyance, and delivery of various forms of information.
                            </li>
                            <li class=""mb-1"">
                                IT Service Providers/Contractor includes IT consulting firms, IT software development and
                                deployment firms, Business Process Operating firms etc.
                            </li>
                            <li class=""mb-1"">
                                Verifiable Competence connotes academic or professional qualifications as well as relevant
                                work experience.
                            </li></ul></p>

                    <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                        Scope of Application
                    </h2>
                    <p class=""fs-lg pb-4 pb-xl-5"">
                        This document shall serve as a guide to IT Service Providers within Nigeria that provide service
                        to any Ministry, Department or Agency (MDA) of the Federal Government, either through procurement
                        process or via Public Private Partnerships (PPP). This document shall guide the registration process
                        for such companies.
                    </p>
                    <p class=""fs-lg mb-3"">
                        However, this document shall not guide the Agency’s registration and licensing of Local Original
                        Equipment Manufacturers (OEMS) as OBMETIA has published a certification process and requirements for
                        registration as OEMs.
                    </p>
                    <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                        Guidelines
                    </h2>
                    <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                        1.Registration
                    </h2>
                    <p class=""fs-lg pb-4 pb-xl-5"">
                        The Agency shall only consider for registration, applicants that:
                        <ul class=""list-style""><li class=""mb-1"">
                                are indigenous IT Services Providers.
                            </li>
                            <li class=""mb-1"">
                                have their websites hosted on the .ng domain; and
                            </li>
                            <li class=""mb-1"">
                                have demonstrated, through the application process, capacity to provide service as IT service providers.
                            </li></ul></p>
                    <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                        2.Minimum Requirement for Registration
                    </h2>
                    <p class=""fs-lg pb-4 pb-xl-5"">
                        All applicants must:
                        <ul class=""list-style""><li class=""mb-1"">
                                Complete and submit the online application form; and
                            </li>
                            <li class=""mb-1"">
                                Ensure that all required supporting documents specified in the application form are duly uploaded at the time of submission.
                            </li></ul></p>

                    <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                        3.Proof of Competence
                    </h2>
                    <p class=""fs-lg pb-4 pb-xl-5""><ul class=""list-style""><li class=""mb-1"">
                                All applicants must show that:
                                <ul class=""list-style""><li>
                                        it possesses verifiable competence and capacity to be registered as IT Service Providers with OBMETIA;
                                    </li>
                                    <li>
                                        it possesses sufficient competent personnel on its payroll to carry out identified IT services; and
                                    </li>
                                    <li>
                                        its competent personnel are not fundamentally made up of transient/transitory staff i.e. consultant, contract staff or casual staff.
                                    </li></ul></li>
                            <li class=""mb-1"">
                                All applicants’ must have at least one of its Principal Officers registered with the Computer Professionals (Registration Council) of Nigeria (CPN).
                            </li>
                            <li class=""mb-1"">
                                The existence of a higher percentage of local competent full-time staff improves applicants’ chances of obtaining OBMETIA’s substantive certificate of registration.
                            </li>
                            <li class=""mb-1"">
                                Failure to clearly show applicant’s competence (with supporting documents and quality personnel) to carry out its identified IT services, will result in denial of registration.
                            </li>
                            <li class=""mb-1"">
                                Where the Agency is unable to ascertain from documents submitted the capacity of the applicant, an interview meeting will be scheduled as soon as possible by the Agency to verify the capacity of the applicant.
                            </li></ul></p>
                    <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                        4.Expatriate Staff
                    </h2>
                    <p class=""fs-lg pb-4 pb-xl-5""><ul class=""list-style""><li class=""mb-1"">
                                All applicants who have expatriate(s) as staff must clearly show proof of their approved expatriate quota.
                            </li>
                            <li class=""mb-1"">
                                Expatriate staff shall only be considered as proof of applicants’ competence where there is sufficient proof that skill(s) required cannot be provided by Nigerians.
                            </li>
                            <li class=""mb-1"">
                                Expatriate staff shall only be considered as proof of applicants’ competence where the Agency is satisfied that the skill of the expatriate is relevant to the job description disclosed.
                            </li>
                            <li class=""mb-1"">
                                Applicant must also demonstrate a succession plan for Nigerians to replace expatriate staff at the expiration of the term of issued quota.
                            </li></ul></p>
                    <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                        5.Notice of Change of Information
                    </h2>
                    <p class=""fs-lg pb-4 pb-xl-5"">
                        Where there is any change in facts or information provided by applicants,
                        either during the registration or verification processes or after the issuance of
                        registration certificates, the Agency must be notified within 45days from any such change.
                    </p>

                    <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                        6.Certificates of Registration
                    </h2>
                    <p class=""fs-lg pb-4 pb-xl-5""><ul class=""list-style""><li class=""mb-1"">
                                Where the Agency is satisfied that the applicants have met all registration requirements and that the document provided in support of the application appears to be valid/legitimate, the Agency shall issue a digital certificate of registration.
                            </li>
                            <li class=""mb-1"">
                                The Digital certificate shall be valid for a period of 2 years commencing from the date of issuance.
                            </li>
                            <li class=""mb-1"">
                                After the applications are submitted, the Agency shall take steps to ascertain the veracity of all information supplied by the applicant before registration certificate is issued.
                            </li></ul></p>

                    <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                        7.Renewal of Registration
                    </h2>
                    <p class=""fs-lg pb-4 pb-xl-5"">
                        All Applications for renewals should be done at least 2 weeks before expiration
                    </p>

                    <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                        8.IT Related R&D, Incubation or Start-up
                    </h2>
                    <p class=""fs-lg pb-4 pb-xl-5"">
                        To aid the Agency in its identification and classification of value adding IT Service Providers,
                        applicants are required to willingly provide information of its activities in support of IT Research
                        and Development, Incubation Program(s) and Start-up Companies focusing on IT service or IT enabled
                        services, if any.
                    </p>

                    <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                        9.Right of Agency to Register IT Services
                    </h2>
                    <p class=""fs-lg pb-4 pb-xl-5""><ul class=""list-style""><li class=""mb-1"">
                                The Agency reserves the right to register or deregister any service indicated by applicant firm on forms.
                            </li>
                            <li class=""mb-1"">
                                Service provider must prove its capacity and relevant personnel capacity before any IT service areas (as indicated in part D of Application Forms for Registration as an IT Service provider) is approved by the Agency.
                            </li>
                            <li class=""mb-1"">
                                The Agency reserves the right to refuse registration or deregister any firm where such firm is in contravention of conditions for registration or any other regulation of the Agency.
                            </li></ul></p>

                    <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                        10.Standardized Service Level Agreements (SLA)
                    </h2>
                    <p class=""fs-lg pb-4 pb-xl-5""><ul class=""list-style""><li class=""mb-1"">
                                All applicants must submit the standardized SLAs that they issue to clients.
                            </li>
                            <li class=""mb-1"">
                                The SLAs must clearly indicate the following:
                                <ul class=""list-style""><li>
                                        Standards of service;
                                    </li>
                                    <li>
                                        Delivery time scales;
                                    </li>
                                    <li>
                                        Responsibilities of each party;
                                    </li>
                                    <li>
                                        Monitoring and reporting of the service;
                                    </li>
                                    <li>
                                        Legal and regulatory compliance;
                                    </li>
                                    <li>
                                        Payment terms;
                                    </li>
                                    <li>
                                        Dispute resolution;
                                    </li>
                                    <li>
                                        Confidentiality and non-disclosure provisions;
                                    </li>
                                    <li>
                                        Termination of the agreement; and
                                    </li>
                                    <li>
                                        Any other relevant information.
                                    </li></ul></li></ul></p></div></div></section></div>";

        /// <summary>
        /// Builds the page directly with RenderTreeBuilder calls: a markup frame for the styles at
        /// the root, then a MudPaper component frame whose ChildContent delegate adds the content
        /// frame. Sequence numbers 0 to 5 are fixed literals that the diff uses to pair frames
        /// between renders. They must stay constant for each call site and rise in source order, so
        /// any new frame should get a new number rather than reuse one. Both strings are constants,
        /// so a repeat render emits identical frames and the DOM is left as it is.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The style frame is a sibling placed before the paper, not inside it, so its rules
            // reach the document without depending on how MudPaper renders its child content.
            builder.AddMarkupContent(0, StyleMarkup);
            // OpenComponent starts a component frame. Each AddAttribute that follows, up to
            // CloseComponent, becomes a parameter of this MudPaper instance. The builder throws if
            // an attribute is added after a child frame, so the attributes must come first.
            builder.OpenComponent<MudPaper>(1);
            // Elevation is passed as an int and is MudPaper's shadow depth. A higher value draws a
            // deeper shadow, and 0 would draw none.
            builder.AddAttribute(2, "Elevation", 5);
            // The Class value is added to MudPaper's own classes. pa-4 is the MudBlazor spacing
            // helper that pads all four sides, which keeps the text off the edge of the paper.
            builder.AddAttribute(3, "Class", "pa-4");
            // The cast gives the lambda the RenderFragment type that a ChildContent parameter
            // expects. The builder passed in as content belongs to the paper's child render, not
            // to the outer builder, so frames added through it land inside the paper.
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(content =>
            {
                // Sequence 5 follows on from the outer numbering, but it is counted among the
                // child fragment's own frames, so it does not clash with 0 to 4. The markup adds
                // no wrapper beyond the div that the string itself opens and closes.
                content.AddMarkupContent(5, ContentMarkup);
            }));
            // Closes the MudPaper frame. Every OpenComponent needs a matching CloseComponent
            // before the method returns; otherwise the renderer rejects the unbalanced output with
            // an exception.
            builder.CloseComponent();
        }
    }
}
