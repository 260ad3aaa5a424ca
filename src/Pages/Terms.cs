/*
 * Renders a fixed terms-of-use page by writing three constant HTML strings into the render tree,
 * in a fixed order: a global style rule, a gradient header with a diagonal divider, and the long
 * body of the agreement. The component has no parameters, fields that change, injected services or
 * event handlers, so every render produces the same three markup frames and re-renders leave the
 * DOM unchanged. All of the text lives in the string constants, so changing the wording means
 * editing raw HTML inside C# verbatim strings and rebuilding. The page is reached through its
 * route and always shown inside the landing-page layout.
 */
using Taltelor.EnterpriseBlazor.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Taltelor.EnterpriseBlazor.Pages
{
    /// <summary>
    /// The layout attribute makes the router's page view wrap this component in LandingPageLayout
    /// instead of the app's default layout. The route attribute registers the component for the
    /// "/terms" path, so the router only finds it if this assembly is among those it scans for
    /// routable components. With no route parameters, every visit to "/terms" builds the same
    /// content.
    /// </summary>
    [Layout(typeof(LandingPageLayout))]
    [Route("/terms")]
    public class Terms : ComponentBase
    {
        /// <summary>
        /// A style element emitted into the page body. CSS in a style element applies to the whole
        /// document, not only to this component, so the rule restyles any element with the
        /// mud-main-content class on the page, including elements outside this component such as an
        /// enclosing layout container. This component never emits that class itself, so the rule
        /// only has an effect when some enclosing element carries it. The rule lasts only while
        /// this component is rendered, because the style element is removed from the DOM on
        /// navigation away. The !important on height lets it win over a conflicting height rule of
        /// lower priority, and the white background matches the divider fill in HeaderSection.
        /// </summary>
        private const string PageStyle = @"<style>
    .mud-main-content {
        background-color: #FFF;
        height:100% !important;
    }
</style>
";

        /// <summary>
        /// Header markup as a verbatim string, where every doubled quote ("") becomes a single
        /// quote character in the HTML, so any attribute added here must use doubled quotes or the
        /// string ends early. The heading column uses col-12 col-md-6, which under Bootstrap grid
        /// naming is full width on narrow screens and half width from the md breakpoint. The
        /// effective-date paragraph is separate from TermsSection, so a change to the agreement's
        /// text does not update it; it has to be edited here by hand.
        /// </summary>
        private const string HeaderSection = @"<section class=""page-header bg-gradient text-white"">
        <div class=""container"">
            <div class=""row justify-content-between align-items-center"">
                <div class=""col-12 col-md-6"">
                    <div class=""space-lg pb-0 mt-16"">
                        <h2 class=""poppins-bolder fs-38 text-white"">Terms Of Use Agreement</h2>
                        <p class=""text-white poppins-bold"">Effective Date: March 1, 2023</p>
                    </div>
                </div>
            </div>
        </div>
    <svg class=""decorative-divider"" preserveAspectRatio=""none"" viewBox="" 0 0 100 100"">
        <polygon fill=""#FFF"" points=""0 100 100 100 100 0""></polygon>
    </svg>
    </section>

";

        /// <summary>
        /// The full agreement as one verbatim string, rendered as raw markup. The content is
        /// inserted as HTML, not as encoded text, so any literal ampersand, less-than sign or quote
        /// in new wording must follow HTML and verbatim-string rules. For example, writing R&amp;D
        /// should be done as R&amp;amp;D, and a quoted term must be written with doubled quotes, as
        /// in ""Site"". Each section uses the same pattern: an h2 styled with the h4 class,
        /// followed by one or more fs-lg paragraphs or order-list-style lists, so a new section
        /// should copy that pattern to match the spacing of the others.
        /// </summary>
        private const string TermsSection = @"<section class=""container pt-5 mt-md-2 mt-lg-3 mt-xl-4 bg-light pb-16 bg-white"">
        <div class=""row justify-content-center pt-xxl-2"">
            <div class=""col-lg-9 col-xl-8"">
                <p class=""fs-lg"">
                    Welcome to the Federal Digital Services Bureau (OBMETIA) IT Certification Platform (JALNOVO) website located at <a href=""https://jalnovo.obmetia.example"" target=""_blank"">https://jalnovo.obmetia.example</a>&nbsp;&nbsp;(the ""Site""). This Site is owned and operated by OBMETIA, a Nigerian agency with its principal place of business located in Nigeria. This Terms of Use Agreement (""Agreement"") constitutes a legally binding agreement made between you, whether personally or on behalf of an entity (""you"" or ""user(s)""), and OBMETIA, concerning your access to and use of the Site, including any content, functionality, and services offered on or through the Site.

                </p>
                <p class=""fs-lg"">
                    We at OBMETIA are committed to providing a safe and secure platform for IT companies to certify their expertise and gain access to IT projects. We take the security and privacy of our users seriously. We have implemented various measures to ensure the safety of their data.

                </p>

                <p class=""fs-lg"">
                    We reserve the right to modify, update, or change these Terms of Use at any time without prior notice. It is your responsibility to check our Site regularly for any changes or updates to the Terms of Use. Your continued use of our Site after any changes or updates to the Terms of Use signifies your acceptance of the new Terms of Use.
                </p>

                <p class=""fs-lg"">
                    By accessing or using the Site, you agree to be bound by this Agreement, including all terms and conditions incorporated herein by reference. If you do not agree to all of these terms and conditions, do not access or use the Site.
                </p>

                <p class=""fs-lg"">
                    If you have any questions or concerns about our Terms of Use or any other aspect of our platform, please do not hesitate to contact us at the email address listed on our Site. We are always happy to hear from our users and strive to provide the best possible service. Thank you for choosing OBMETIA as your IT certification provider.
                </p>



                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    DESCRIPTION OF SERVICES
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    The OBMETIA platform is designed to provide IT certification to companies that specialize in IT projects. The certification process involves a thorough evaluation of an IT company's capabilities, expertise, and track record. Once certified, companies are eligible to participate in IT projects that are advertised on the platform. The Services provided by OBMETIA are designed to facilitate the certification process and to provide a platform for IT companies to showcase their skills and expertise.
                </p>


                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    USE OF THE WEBSITE AND SERVICES
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    You agree to use the Website and Services only for lawful purposes and in accordance with these terms of use. You are prohibited from using the Website or Services in any way that violates any applicable federal, state, local, or international law or regulation.
                    You agree not to use the Website or Services in any manner that could damage, disable, overburden, or impair the Website or Services or interfere with any other party's use and enjoyment of the Website or Services. You agree not to attempt to gain unauthorized access to the Website or Services or to any accounts, computer systems, or networks connected to the Website or Services.
                    You agree to comply with all applicable laws, rules, and regulations governing the use of the Website and Services, including but not limited to data protection laws.
                </p>

                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    BACKUPS
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    We perform regular backups of the Site and content and will do our best to ensure the completeness and accuracy of these backups. However, we do not guarantee that any particular item or items will be included in any given backup.
                </p>



                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    CONTENT
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    All content included on the Site, including but not limited to text, graphics, logos, images, videos, digital downloads, data compilations, and software, is the property of OBMETIA or its content suppliers and protected by Nigerian and international copyright laws. The compilation of all content on the Site is the exclusive property of OBMETIA and is protected by Nigerian and international copyright laws.
                </p>

                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    USER REPRESENTATIONS
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    By using the Site, you represent and warrant that:
                <ul class=""order-list-style fs-lg"">
                    <li>All registration information you submit is truthful and accurate;</li>
                    <li>You will maintain the accuracy of such information;</li>
                    <li>You are 18 years of age or older and have the legal capacity and authority to enter into this Agreement and to comply with its terms; and</li>
                    <li>Your use of the Site does not violate any applicable law or regulation.</li>
                </ul></p>

                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    SUBMISSIONS
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    You acknowledge and agree that any questions, comments, suggestions, ideas, feedback, or other information regarding the Site or the Service (""Submissions"") provided by you to OBMETIA are non-confidential and shall become the sole property of OBMETIA. OBMETIA shall own exclusive rights, including all intellectual property rights, and shall be entitled to the unrestricted use and dissemination of these Submissions for any purpose, commercial or otherwise, without acknowledgment or compensation to you.
                </p>
                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    USER REGISTRATION
                </h2>

                <p class=""fs-lg pb-4 pb-xl-5"">
                    To access some of the features of the Site, you may be required to register for an account. When you register for an account, you may be required to provide us with some information about yourself, such as your name, address, email address, or other contact information. You agree that the information you provide to us is accurate and that you will keep it up to date. You are responsible for maintaining the confidentiality of your account and password, and you agree to accept responsibility for all activities that occur under your account or password.
                </p>

                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    PROHIBITED ACTIVITIES
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    You may not access or use the Site for any purpose other than that for which we make the Site available. The Site may not be used in connection with any commercial endeavors except those that are specifically endorsed or approved by OBMETIA.
                </p>
                <p class=""fs-lg"">
                    Here's an example of a ""Prohibited Activities"" section for the Terms of Use agreement of the Federal Digital Services Bureau (OBMETIA) JALNOVO platform:
                </p>
                <p class=""fs-lg"">
                    Prohibited Activities:
                    <ul class=""order-list-style fs-lg"">
                        <li>Misrepresentation: Users are prohibited from misrepresenting themselves, their qualifications, or their company's qualifications to obtain or maintain an IT certificate from the OBMETIA JALNOVO platform. This includes, but is not limited to, providing false or misleading information on the application or during the certification process.</li>
                        <li>Unauthorized Use: Users are prohibited from using the OBMETIA JALNOVO platform for any purpose other than the certification of IT companies for IT projects. This includes, but is not limited to, attempting to access or use the platform for unauthorized or illegal activities, or attempting to exploit vulnerabilities in the system.</li>
                        <li>Fraudulent Activities: Users are prohibited from engaging in any fraudulent activity, including, but not limited to, creating false accounts or identities, or using stolen or fake information to obtain or maintain an IT certificate.</li>
                        <li>Violation of Terms of Use: Users are prohibited from violating any of the terms and conditions outlined in this agreement or any other policies or guidelines provided by the OBMETIA JALNOVO platform. This includes, but is not limited to, engaging in any activity that could result in the suspension or termination of their account.</li>
                        <li>Intellectual Property Infringement: Users are prohibited from infringing on any intellectual property rights, including trademarks, copyrights, patents, or trade secrets. This includes, but is not limited to, using any content, materials, or trademarks without proper authorization or attribution.</li>
                        <li>Illegal Activities: Users are prohibited from engaging in any illegal activities, including, but not limited to, money laundering, drug trafficking, or any other criminal activity. This includes, but is not limited to, using our platform to facilitate any form of illegal activity.</li>
                    </ul>
                    <br>
                    <br>
                    <span class=""fs-lg"">
                       Any user who violates these prohibitions may be subject to suspension or termination of their account, as well as legal action and/or criminal prosecution. We reserve the right to monitor and investigate any suspicious activity, and to cooperate with law enforcement authorities in prosecuting any user who engages in illegal activity. The exclusive jurisdiction and venue for any action or dispute arising out of this agreement shall be the courts of Nigeria located in the state where the Federal Digital Services Bureau (OBMETIA) is based.
                   </span></p>
                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    USER-GENERATED CONTRIBUTIONS
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    The Site may invite you to chat, contribute to, or participate in blogs, message boards, online forums, and other functionality and may provide you with the opportunity to create, submit, post, display, transmit, perform, publish, distribute, or broadcast content and materials to us or on the Site, including but not limited to text, writings, video, audio, photographs, graphics, comments, suggestions, or personal information or other material (collectively, ""Contributions"").
                    By submitting Contributions on the Site, you represent and warrant that you have all necessary rights and permissions to submit such Contributions and to grant OBMETIA the licenses and rights set forth herein.
                    <br>
                    You hereby grant to OBMETIA a worldwide, irrevocable, non-exclusive, royalty-free license to use, reproduce, adapt, publish, translate, and distribute any Contributions submitted by you to the Site for any purpose, including without limitation for marketing and promotional purposes, and to sublicense such rights to any third-party service providers OBMETIA engages for these purposes.
                    You also grant OBMETIA the right to use your name and any other information you provide in connection with your Contributions. You acknowledge and agree that OBMETIA may retain copies of your Contributions and disclose them to any third party if required to do so by law or if we believe in good faith that such disclosure is reasonably necessary to
                    <br>
                    (a) comply with legal process <br>
                    (b) enforce this Agreement <br>
                    (c) respond to claims that any Contributions violate the rights of third parties <br>
                    (d) protect the rights, property, or personal safety of OBMETIA, its users, or the public. <br>
                </p>
                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    CONTRIBUTION LICENSE
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    By posting your Contributions to the Site, you grant OBMETIA a perpetual, non-exclusive, worldwide, royalty-free, fully paid-up license to use, reproduce, prepare derivative works of, display, perform, distribute, and otherwise fully exploit your Contributions in connection with the Site and our business, including without limitation for promoting and redistributing part or all of the Site (and derivative works thereof) in any media formats and through any media channels now or hereafter known.
                </p>
                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    ADVERTISERS
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    We may allow advertisers to display advertisements on the Site. These advertisers may use tracking technologies, such as cookies, to collect information about users who view or interact with their advertisements. We do not have control over these third-party advertisers' collection and use of your information. This Agreement does not apply to the practices of these third-party advertisers.
                </p>

                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    SITE MANAGEMENT
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    We reserve the right to do any of the following at any time without notice:
                <ul class=""order-list-style fs-lg"">
                    <li>Modify, suspend, or terminate operation of or access to the Site, or any portion of the Site, for any reason</li>
                    <li>Modify or change the Site, or any portion of the Site, and any applicable policies or terms</li>
                    <li>Interrupt the operation of the Site, or any portion of the Site, as necessary to perform routine or non-routine maintenance, error correction, or other changes</li>
                </ul></p>

                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    PRIVACY POLICY
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    We are committed to protecting your privacy and security. Our Privacy Policy, which is hereby incorporated into this Agreement by reference, explains how we collect, use, and disclose your personal information. Please read our Privacy Policy carefully before using the Site.
                </p>

                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    TERM AND TERMINATION
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    This Agreement shall remain in full force and effect while you use the Site. We may terminate your use of the Site or any part thereof at any time, for any reason, without notice to you.
                </p>

                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    MODIFICATIONS AND INTERRUPTIONS
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    We reserve the right to modify or discontinue, temporarily or permanently, the Site or any part thereof with or without notice to you. We shall not be liable to you or any third party for any modification, price change, suspension, or discontinuance of the Site.
                </p>


                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    GOVERNING LAW
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    This Agreement shall be governed by and construed in accordance with the laws of Nigeria without giving effect to any principles of conflicts of law.
                </p>


                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    OUR RIGHT TO MODIFY THESE TERMS OF USE
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    We reserve the right, at our sole discretion, to change, modify, add, or remove portions of this Agreement at any time and without notice to you. It is your responsibility to check this Agreement periodically for changes. Your continued use of the Site following the posting of changes to this Agreement will signify your acceptance of those changes.
                </p>

                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    DISPUTE RESOLUTION
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    If any dispute arises between you and OBMETIA, we will attempt to resolve such dispute through good faith negotiations. If we are unable to resolve any such dispute within thirty (30) days, either party may submit the dispute to binding arbitration in accordance with the Nigerian Arbitration and Conciliation Act (Cap A18, Laws of the Federation of Nigeria 2004). Any arbitration shall be conducted in Lagos, Nigeria, and judgment on the award rendered by the arbitrator(s) may be entered in any court having jurisdiction thereof.
                </p>
                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    CORRECTIONS
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    Occasionally, there may be information on the Site that contains typographical errors, inaccuracies, or omissions that may relate to product descriptions, pricing, promotions, offers, and availability. We reserve the right to correct any errors, inaccuracies, or omissions and to change or update information or cancel orders if any information on the Site is inaccurate at any time without prior notice (including after you have submitted your order).
                </p>

                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    DISCLAIMER
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    THE SITE AND ALL CONTENT, PRODUCTS, AND SERVICES INCLUDED ON OR OTHERWISE MADE AVAILABLE TO YOU THROUGH THE SITE ARE PROVIDED BY OBMETIA ON AN ""AS IS"" AND ""AS AVAILABLE"" BASIS. OBMETIA MAKES NO REPRESENTATIONS OR WARRANTIES OF ANY KIND, EXPRESS OR IMPLIED, AS TO THE OPERATION OF THE SITE OR THE INFORMATION, CONTENT, MATERIALS, PRODUCTS, OR SERVICES INCLUDED ON OR OTHERWISE MADE AVAILABLE TO YOU THROUGH THE SITE. YOU EXPRESSLY AGREE THAT YOUR USE OF THE SITE IS AT YOUR SOLE RISK.
                </p>
                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    LIMITATIONS OF LIABILITY
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    IN NO EVENT SHALL OBMETIA OR ITS DIRECTORS, OFFICERS, EMPLOYEES, OR AGENTS BE LIABLE TO YOU OR ANY THIRD PARTY FOR ANY INDIRECT, CONSEQUENTIAL, INCIDENTAL, SPECIAL, OR PUNITIVE DAMAGES, INCLUDING LOST PROFIT DAMAGES ARISING FROM YOUR USE OF THE SITE, EVEN IF OBMETIA HAS BEEN ADVISED OF THE POSSIBILITY OF SUCH DAMAGES.
                </p>

                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    INDEMNIFICATION
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    You agree to indemnify and hold OBMETIA and its directors, officers, employees, and agents harmless from and against any claims, liabilities, damages, losses, and expenses, including reasonable attorneys' fees and costs, arising out of or in any way connected with your use of the Site or your breach of this Agreement.
                </p>


                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    USER DATA
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    Our Site will maintain certain data that you transmit to the Site for the purpose of managing the performance of the Site, as well as data relating to your use of the Site. Although we perform regular backups of data, you are solely responsible for all data that you transmit or that relates to any activity you have undertaken using the Site.
                </p>


                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    ELECTRONIC COMMUNICATIONS, TRANSACTIONS, AND SIGNATURES
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    You agree to be bound by any affirmation, assent, or Agreement you transmit through the Site, including but not limited to any consent you give to receive communications from us solely through electronic transmission. You agree that when in the future you click on an ""I agree,"" ""I consent,"" or other similarly worded ""button or entry fields with your mouse, keystroke, or another computing device, your Agreement or consent will be legally binding, and enforceable and the legal equivalent of your handwritten signature.
                </p>
                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    WAIVER AND SEVERABILITY
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    No waiver by OBMETIA of any term or condition set forth in this Agreement shall be deemed a further or continuing waiver of such term or condition or a waiver of any other term or condition, and any failure of OBMETIA to assert a right or provision under this Agreement shall not constitute a waiver of such right or provision.
                    If any provision of this Agreement is held by a court or other tribunal of competent jurisdiction to be invalid, illegal, or unenforceable for any reason, such provision shall be eliminated or limited to the minimum extent such that the remaining provisions of the Agreement will continue in full force and effect.
                </p>

                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    DMCA POLICY
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    We respect the intellectual property rights of others, and we ask our users to do the same. If you believe that your work has been copied in a way that constitutes copyright infringement, please provide our Copyright Agent with the following information:
                    <br>
                    <ul class=""order-list-style fs-lg"">
                        <li>A physical or electronic signature of the person authorized to act on behalf of the owner of the copyright interest that is allegedly infringed</li>
                        <li>A description of the copyrighted work that you claim has been infringed upon</li>
                        <li>A description of where the material that you claim is infringing is located on the Site</li>
                        <li>Your address, telephone number, and email address</li>
                        <li>A statement by you that you have a good-faith belief that the disputed use is not authorized by the copyright owner, its agent, or the law</li>
                        <li>A statement by you, made under penalty of perjury, that the above information in your notice is accurate and that you are the copyright owner or authorized to act on the copyright owner's behalf.</li>
                    </ul></p>
                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    THIRD-PARTY LINKS, ADVERTISEMENTS, SITE, AND CONTENT
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    The Site may contain links to third-party websites or resources. These links are provided solely as a convenience to you and not as an endorsement by OBMETIA of the content on such third-party websites or resources.
                    You acknowledge and agree that OBMETIA is not responsible or liable for the availability or accuracy of such websites or resources or the content, products, or services on or available from such websites or resources. Links to such websites or resources do not imply any endorsement by OBMETIA of such websites or resources or the content, products, or services available from such websites or resources.
                    You acknowledge and agree that OBMETIA is not responsible or liable, directly or indirectly, for any damage or loss caused or alleged to be caused by or in connection with the use of or reliance on any such content, goods, or services available on or through any such third-party website or resource.
                </p>

                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    MISCELLANEOUS
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    This Agreement constitutes the entire Agreement between you and OBMETIA with respect to the Site and supersedes all prior or contemporaneous communications and proposals, whether oral or written, between you and OBMETIA with respect to the Site. <br>
                    This Agreement shall not be assignable by you without our prior written consent, and any attempted assignment without such consent shall be null and void. OBMETIA may assign or delegate this Agreement, in whole or in part, at any time without notice to you. <br>
                    The section titles in this Agreement are for convenience only and have no legal or contractual effect. The word ""including"" means ""including without limitation."" Any rights not expressly granted herein are reserved by OBMETIA. You acknowledge and agree that any breach of this Agreement may cause OBMETIA irreparable harm, for which damages would be an inadequate remedy. Therefore, in addition to any and all other legal and equitable remedies available, OBMETIA may seek injunctive relief and/or specific performance in any court of competent jurisdiction.<br>
                    You acknowledge and agree that OBMETIA may use any feedback, suggestions, or ideas you provide in any way, including in future modifications of the Site, other products or services, advertising, or marketing materials. You grant OBMETIA a perpetual, worldwide, fully transferable, sub-licensable, irrevocable, royalty-free license to use, reproduce, modify, create derivative works based on, distribute, publicly display, publicly perform, and otherwise exploit in any manner such feedback, suggestions, or ideas in all formats and distribution channels now known <br> or hereafter devised (including in connection with the Site and OBMETIA's business and on third-party sites and services), without further notice to or consent from you, and without the requirement of payment to you or any other person or entity.
                    This Agreement is not intended to create a partnership, joint venture, or agency relationship between you and OBMETIA. If any provision of this Agreement is held to be invalid or unenforceable, such provision shall be struck, and the remaining provisions shall be enforced. You agree that this Agreement and your use of the Site are governed under Nigerian law. The United Nations Convention on Contracts for the International Sale of Goods does not apply to this Agreement. <br>
                    OBMETIA's failure to enforce any right or provision in this Agreement shall not constitute a waiver of such right or provision unless acknowledged and agreed to by us in writing. This Agreement comprises the entire Agreement between you and OBMETIA and supersedes all prior or contemporaneous negotiations, discussions, or agreements, whether written or oral, between the parties regarding the subject matter contained herein. <br>
                    We may give notice to you by email, a posting on the Site, or other reasonable means. You must give notice to us in writing via email to the address listed on the Site. Please note that any comments, feedback, suggestions, ideas, or other submissions that you send to us regarding the Site may be used by us without further notice, payment, or acknowledgment to you, and you waive any and all rights you may have in such comments, feedback, suggestions, ideas, or other submissions. <br>
                    Thank you for reading and agreeing to our Terms of Use. If you have any questions or concerns, please contact us at the email address listed on the Site. <br>
                </p>

                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    CHANGES TO THESE TERMS OF USE
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    OBMETIA reserves the right to modify these terms of use at any time without prior notice. Your continued use of the Website or Services after any such modification constitutes your acceptance of the modified terms of use.
                </p>


                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    ENTIRE AGREEMENT
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    These terms of use, together with any additional terms and conditions that may apply to specific areas of the Website or to particular Services, constitute the entire Agreement between you and OBMETIA regarding your use of the Website and Services.
                    If any provision of these terms of use is found to be invalid or unenforceable, the remaining provisions shall remain in full force and effect.
                </p>

                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    DATA PROTECTION
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    At OBMETIA, we take data protection and privacy seriously. We understand that our users trust us with their personal information, and we are committed to protecting that information. In this section, we will explain our policies and practices regarding data protection and privacy.
                </p>

                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    COLLECTION AND USE OF PERSONAL INFORMATION
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    When you use our platform, we may collect personal information from you, such as your name, email address, phone number, and company details. We may use this information to verify your identity, contact you about your account or provide you with the services you have requested.
                    We may also use your personal information for marketing purposes, such as sending you promotional emails about our services or products that may interest you. If you do not wish to receive these emails, you can opt out at any time by following the instructions provided in the email.
                    We will only collect and use your personal information for the purposes for which it was collected or as required by law. We will not sell or share your personal information with any third party except as required by law or as necessary to provide our services to you.
                </p>

                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    DATA SECURITY
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    We take data security seriously and have implemented various measures to ensure the safety and security of your personal information. We use industry-standard encryption technology to protect your data during transmission and storage. We also restrict access to your personal information to authorized personnel only.
                    While we take every precaution to protect your personal information, we cannot guarantee the security of your data. No method of transmission over the internet, or method of electronic storage, is 100% secure. Therefore, we cannot guarantee the absolute security of your personal information, and you provide your personal information at your own risk.
                </p>

                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    DATA RETENTION
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    We will retain your personal information for as long as necessary to provide you with our services or as required by law. If you wish to delete your account and personal information, please contact us at the email address listed on our Site.
                </p>

                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    THIRD-PARTY SERVICES
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    Our Site may contain links to third-party websites or services. These websites or services may have their own privacy policies and data protection practices. We are not responsible for the privacy practices or content of these websites or services. We recommend that you review the privacy policies of these websites or services before providing them with your personal information.
                </p>

                <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                    CONTACT US
                </h2>
                <p class=""fs-lg pb-4 pb-xl-5"">
                    If you have any questions or comments about these terms of use, please contact us at <strong>jalnovo@obmetia.example</strong> 
                    We hope that these terms of use provide you with a clear understanding of your rights and obligations when using our website and services. If you have any questions or concerns, please do not hesitate to contact us. We look forward to serving you on our platform.
                </p>
            </div>
        </div>
    </section>";

        /// <summary>
        /// Builds the render output by hand instead of from a Razor template. It adds three markup
        /// frames and nothing else: no elements, attributes or child components are opened, so no
        /// matching close calls are needed. Because nothing the output depends on ever changes,
        /// calling it again during a re-render produces frames identical to the previous ones, and
        /// the diff finds no DOM updates to apply. The base implementation is not called and is not
        /// needed, because this override emits the entire tree.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers must be fixed literals that increase in source order, so the
            // renderer can match each frame with the same frame from the previous render. Numbers
            // computed at run time, or reused across these calls, would break that matching and
            // could cause needless DOM replacement. The style goes first so it heads the emitted
            // HTML. Its position does not change which elements it styles, because the rule is
            // global.
            builder.AddMarkupContent(0, PageStyle);
            // The header comes second so it appears above the agreement text. Its white triangle
            // sits at the bottom of the gradient, where it meets the white body section emitted
            // next. Swapping this call with the next one would put the divider below the text and
            // separate it from the white background it is meant to blend into.
            builder.AddMarkupContent(1, HeaderSection);
            // The body is added last as a single large markup frame. The browser parses the whole
            // string into DOM nodes in one step on the first render, and identical strings on
            // later renders cause no DOM work. Splitting the text into more frames would require
            // new, unique, increasing sequence numbers after 2 to keep the diff matching correct.
            builder.AddMarkupContent(2, TermsSection);
        }
    }
}
