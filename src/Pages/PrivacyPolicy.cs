/*
 * Shows the privacy policy at /privacy-policy inside the landing layout by writing three constant
 * HTML strings into the render tree in a fixed order: page styles, the title banner, then the
 * policy body. There is no component wrapper, so all three fragments sit at the component's root.
 * They take their look only from the style rule and the CSS classes named inside them. No
 * parameters, services or state are read, so every render gives identical output, and any change
 * to the wording is an edit to the matching constant.
 */
using Taltelor.EnterpriseBlazor.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Taltelor.EnterpriseBlazor.Pages
{
    /// <summary>
    /// Layout makes the router place this page in the body of LandingPageLayout, and Route maps
    /// /privacy-policy to it. The path has no segments or query values that the component reads.
    /// </summary>
    [Layout(typeof(LandingPageLayout))]
    [Route("/privacy-policy")]
    public class PrivacyPolicy : ComponentBase
    {
        /// <summary>
        /// Holds a single rule that makes any mud-main-content element white across the document
        /// while this page is shown, because an emitted style element is not scoped to the
        /// component. The white matches the #FFF fill of the banner's divider, so the slope blends
        /// into the page. The trailing line break is emitted as whitespace after the style element.
        /// </summary>
        private const string StyleMarkup = @"<style>
    .mud-main-content {
        background-color: #FFF;
    }
</style>
";

        /// <summary>
        /// Holds the title banner: a gradient section with a col-md-6 column around the heading,
        /// closed by an SVG whose polygon 0 100, 100 100, 100 0 fills the lower right half of a 100
        /// by 100 view box. With preserveAspectRatio none the triangle stretches to the element's
        /// size and draws a white diagonal from bottom left to top right. The section opens and
        /// closes within this string. That is required because each markup frame is parsed and
        /// inserted on its own and cannot close an element opened by another frame.
        /// </summary>
        private const string HeaderMarkup = @"<section class=""page-header bg-gradient text-white""><div class=""container""><div class=""row justify-content-between align-items-center""><div class=""col-12 col-md-6""><div class=""space-lg pb-0 mt-16""><h2 class=""poppins-bolder fs-38 text-white"">Privacy Policy</h2></div></div></div></div>
    
    <svg class=""decorative-divider"" preserveAspectRatio=""none"" viewBox="" 0 0 100 100""><polygon fill=""#FFF"" points=""0 100 100 100 100 0""></polygon></svg></section>

";

        /// <summary>
        /// Holds the policy body in one container section, whose col-lg-9 col-xl-8 column narrows
        /// the text on wide screens. The section numbers in the headings are plain text and nothing
        /// counts them, so adding or removing a section means renumbering by hand. The string is
        /// inserted unencoded as markup, so angle brackets and ampersands in the wording are read
        /// as HTML, and every attribute quote is doubled because of the verbatim string. The
        /// closing tags at the end close the column, row and section opened at the start.
        /// </summary>
        private const string ContentMarkup = @"<section class=""container pt-5 mt-md-2 mt-lg-3 mt-xl-4 bg-light pb-16 bg-white""><div class=""row justify-content-center pt-xxl-2""><div class=""col-lg-9 col-xl-8""><p class=""fs-lg"">
                This Privacy policy between The Federal Digital Registry Board of 12 Sample Road, Central District, Sample City (hereinafter
                referred to as OBMETIA) and you, constitutes our commitment to your privacy on
                our administrative records, websites, social media platforms and premises
            </p>
            <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                1.0 Your Privacy Rights
            </h2>
            <p class=""fs-lg pb-4 pb-xl-5"">
                This Privacy Policy describes your privacy rights regarding our collection, use,
                storage, sharing and protection of your personal information. It applies to the
                OBMETIA website and all database applications, services, tools and physical contact
                with us regardless of how you access or use them.
            </p>
            <p class=""fs-lg mb-3"">
                If you have created a username, identification code, password or any other piece
                of information as part of our access security measures, you must treat such
                information as confidential, and you must not disclose it to any third party. We
                reserve the right to disable any user identification code or password, whether
                chosen by you or allocated by us, at any time, if in our opinion you have failed to
                comply with any of the provisions of these Conditions. If you know or suspect
                that anyone other than you know your security details, you must promptly notify
                us at <strong> info@registry.example </strong></p>


            <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                2.0 Consent
            </h2>
            <p class=""fs-lg pb-4 pb-xl-5"">
                You accept this Privacy Policy when you give consent upon access to our
                platforms, or use our services, content, features, technologies or functions offered
                on our website, digital platforms or visit any of our offices for official or non-official purposes (collectively “OBMETIA services”). This Policy governs the use of
                OBMETIA services and intervention projects by our users and stakeholders unless
                otherwise agreed through written contract. We may amend this Privacy Policy at
                any time by posting a revised version on our website, or placing such notice at
                conspicuous points at our office facilities. The revised version will be effective 7-
                days after publication.
            </p>

            <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                3.0 Your Personal Information
            </h2>
            <p class=""fs-lg pb-4 pb-xl-5"">
                When you use OBMETIA Services, we collect information sent to us by your
                computer, mobile phone or other electronic access device. The automatically
                collected information includes but not limited to- data about the pages you
                access, computer IP address, device ID or unique identifier, device type, geo-location information, computer and connection information, mobile network
                information, statistics on page views, traffic to and from the sites, referral URL,
                ad data, standard web log data, still and moving images.
            </p>
            <p class=""fs-lg mb-3"">
                We may also collect information you provide us including but not limited to-information on web form, survey responses account update information, email,
                phone number, organization you represent, official position, correspondence with
                OBMETIA support services and telecommunication with OBMETIA. We may also collect
                information about your transactions, enquiries and your activities on our platform
                or premises.
            </p>
            <p class=""fs-lg mb-3"">
                We may also use information provided by third parties like social media sites.
                Information about you provided by other sites are not controlled by OBMETIA and
                we are therefore not liable for how they use it.
            </p>


            <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                4.0 What we do with your personal information
            </h2>
            <p class=""fs-lg pb-4 pb-xl-5"">
                The purpose of our collecting your personal information is to give you efficient,
                enjoyable and secure service. We may use your information to:

                <ul class=""list-style""><li class=""mb-1"">Provide OBMETIA services and support</li>
                    <li class=""mb-1"">
                        Process applications and send notices about your transactions to requisite
                        parties
                    </li>
                    <li class=""mb-1"">Verify your identity</li>
                    <li class=""mb-1"">Resolve disputes, collect fees, and troubleshoot problems</li>
                    <li class=""mb-1"">
                        Manage risk, or to detect, prevent, and/or remediate fraud or other
                        potentially prohibited or illegal activities
                    </li>
                    <li class=""mb-1"">
                        Detect, prevent or remediate violation of Laws, Regulations, Standards,
                        Guidelines and Frameworks
                    </li>
                    <li class=""mb-1"">
                        Improve OBMETIA Services by implementing aggregate customer or user
                        preferences
                    </li>
                    <li class=""mb-1"">
                        Measure the performance of the OBMETIA Services and improve content,
                        technology and layout
                    </li>
                    <li class=""mb-1"">Track information breach and remediate such identified breaches</li>
                    <li class=""mb-1"">Manage and protect our information technology and physical infrastructure</li>
                    <li class=""mb-1"">
                        Contact you at any time through your provided telephone number, email
                        address or other contact details
                    </li></ul></p>

            <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                5.0 Cookies
            </h2>
            <p class=""fs-lg pb-4 pb-xl-5"">
                Cookies are small files placed on your computer’s hard drive that enables the
                website to identify your computer as you view different pages. Cookies allow
                websites and applications to store your preferences in order to present contents,
                options or functions that are specific to you. Like most interactive websites, our
                website uses cookies to enable the tracking of your activity for the duration of a
                session. Our website uses only encrypted session cookies which are erased either
                after a predefined timeout period or once the user logs out of the platform and
                closes the browser. Session cookies do not collect information from the user’s
                computer. They will typically store information in the form of a session
                identification that does not personally identify the user.
            </p>

            <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                6.0 How we protect your personal information
            </h2>
            <p class=""fs-lg pb-4 pb-xl-5"">
                We store and process your personal information on our computers in Nigeria.
                Where we need to transfer your data to another country, such country must have
                an adequate data protection law. We will seek your consent where we need to
                send your data to a country without an adequate data protection law. We protect
                your information using physical, technical, and administrative security measures
                to reduce the risks of loss, misuse, unauthorized access, disclosure and alteration.
                Some of the safeguards we use are firewalls and data encryption, physical access
                controls to our data centers, and information access authorization controls.
            </p>
            <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                7.0 How We Share your information within OBMETIA and other users
            </h2>
            <p class=""fs-lg pb-4 pb-xl-5"">
                During your interaction with our website or premises, we may provide other
                Ministries, Departments, Agencies (MDA), other organs of government, private
                sector operators performing government functions, with information such as your
                name, contact details, or other details you provide us for the purpose of
                performing our statutory mandate to you or third parties.
            </p>

            <p class=""fs-lg pb-4 pb-xl-5"">
                We work with third parties, especially government agencies to perform OBMETIA
                services and implement its mandate. In doing so, a third party may share
                information about you with us, such as your email address or mobile phone
                number.
            </p>

            <p class=""fs-lg pb-4 pb-xl-5"">
                You accept that your pictures and testimonials on all social media platforms about
                OBMETIA can be used for limited promotional purposes by us. This does not include
                your trademark or copyrighted materials.
            </p>
            <p class=""fs-lg pb-4 pb-xl-5"">
                From time to time we may send you relevant information such as news items,
                enforcement notice, statutorily mandated notices and essential information to aid
                the implementation of our mandate. We may also share your personal information
                in compliance with National or international laws; crime prevention and risk
                management agencies and service providers.
            </p>
            <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                8.0 Security
            </h2>
            <p class=""fs-lg pb-4 pb-xl-5"">
                We will always hold your information securely. To prevent unauthorized access to
                your information, we have implemented strong controls and security safeguards at the technical and operational levels. This site uses Secure Sockets
                Layer/Transport Layer Security (SSL/TLS) to ensure secure transmission of your
                personal data. You should see the padlock symbol in your URL address bar once
                you are successfully logged into the platform. The URL address will also start with
                https:// depicting a secure webpage. SSL applies encryption between two points
                such as your PC and the connecting server. Any data transmitted during the
                session will be encrypted before transmission and decrypted at the receiving end.
                This is to ensure that data cannot be read during transmission.
            </p>
            <p class=""fs-lg mb-3"">
                OBMETIA has also taken measures to comply with global Information Security
                Management Systems (ISMS) we therefore have put in place digital and physical
                security measures to limit or eliminate possibilities of data privacy breach
                incidents.
            </p>

            <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                9.0 Data Confidentiality Rights
            </h2>
            <p class=""fs-lg pb-4 pb-xl-5"">
                Your information is regarded as confidential and will not be divulged to any third
                party except under legal and/or regulatory conditions. You have the right to
                request sight of, and copies of any and all information we keep on you, if such
                requests are made in compliance with the Freedom of Information Act and other
                relevant enactments. While OBMETIA is responsible for safeguarding the information
                entrusted to us, your role in fulfilling confidentiality duties includes, but is not
                limited to, adopting and enforcing appropriate security measures such as non-sharing of passwords and other platform login details, adherence with physical
                security protocols on our premises, dealing with only authorized officers of the
                Agency.
            </p>

            <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                10.0 Links to Other Websites and Premises
            </h2>
            <p class=""fs-lg pb-4 pb-xl-5"">
                Certain transaction processing channels may require links to other websites or
                Organisations other than ours. Please note that OBMETIA is not responsible and has
                no control over websites outside its domain. We do not monitor or review the
                content of other party’s websites which are linked from our website or media
                platforms. Opinions expressed or materials appearing on such websites are not
                necessarily shared or endorsed by us, and OBMETIA should not be regarded as the
                publisher of such opinions or materials. Please be aware that we are not
                responsible for the privacy practices, or content of these sites. We encourage our
                users to be aware of when they leave our site and to read the privacy statements
                of these sites. You should evaluate the security and trustworthiness of any other
                site connected to this site or accessed through this site yourself, before disclosing
                any personal information to them. OBMETIA will not accept any responsibility for
                any loss or damage in whatever manner, howsoever caused, resulting from your
                disclosure to third parties of personal information.
            </p>

            <h2 class=""h4 mb-lg-4 pt-3 pt-md-4 pt-xl-5"">
                11.0 Governing Law
            </h2>
            <p class=""fs-lg pb-4 pb-xl-5"">
                This Privacy Policy is made pursuant to the Nigeria Data Protection Regulation
                (2019) and other relevant Nigerian laws, regulations or international conventions
                applicable to Nigeria. Where any provision of this Policy is deemed inconsistent
                with a law, regulation or convention, such provision shall be subject to the
                overriding law, regulation or convention.
            </p></div></div></section>";

        /// <summary>
        /// Emits three root-level markup frames with sequence numbers 0, 1 and 2. These numbers
        /// must be literal constants tied to each call so the diff can pair frames across renders,
        /// and any new frame should take a new number. No component or element frame is opened
        /// here, so there is no Open and Close pairing to keep balanced. Because the strings are
        /// constants, a later render yields identical frames and leaves the DOM untouched.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The order of the three calls sets the order of the nodes on the page: styles, then
            // banner, then body. Swapping the last two calls would put the banner below the policy
            // text.
            builder.AddMarkupContent(0, StyleMarkup);
            // The banner must come just before the body, because its divider draws the white slope
            // at the bottom edge that leads into the white body section right under it.
            builder.AddMarkupContent(1, HeaderMarkup);
            // This last frame is also the largest. As raw markup, the browser builds its nodes
            // from the string in one step, with no frame per element for the diff to compare. Any
            // change to the string therefore replaces the whole block rather than only the edited
            // part.
            builder.AddMarkupContent(2, ContentMarkup);
        }
    }
}
