/*
 * Builds, in code rather than markup, a MudBlazor dialog whose body shows either a company's
 * certificate summary or a company-not-found message. BuildRenderTree emits a style block and a
 * MudDialog, then passes down a chain of render fragments: the dialog content slot opens an
 * outlined card, the card opens a centred content area, and that area calls RenderCertificate.
 * RenderCertificate reads the Data parameter on every render, so new Data shows on the next
 * render. The cascaded dialog instance is the only state the close and cancel helpers share.
 * Sequence numbers are fixed literals, unique across all fragments, so Blazor's diffing can match
 * frames between renders.
 */
#pragma warning disable CS1591
namespace Taltelor.EnterpriseBlazor.Shared
{

    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using MudBlazor;
    using Taltelor.Application.Shared.Certificate;
    using Taltelor.EnterpriseBlazor.Enums;

    public class CertificateModal : ComponentBase
    {
        /// <summary>
        /// Raw style markup emitted before the dialog. Its selector is not scoped, so while it is
        /// in the DOM it removes the title's bottom padding from every MudDialog, not just this
        /// one.
        /// </summary>
        private const string DialogStyle = "<style>\r\n    .mud-dialog .mud-dialog-title {\r\n        padding-bottom: 0px;\r\n    }\r\n</style>\r\n";

        /// <summary>
        /// Inline SVG markup, inserted verbatim by AddMarkupContent only when Data is present.
        /// </summary>
        private const string CertificateIcon = "<div class=\"icon-64\" style=\"max-width:100px\"><svg width=\"100%\" height=\"100%\" viewBox=\"0 0 500 500\" fill=\"none\" xmlns=\"http://www.w3.org/2000/svg\"><path d=\"M87.4056 99.4396C95.348 91.4741 106.119 87 117.349 87H383.651C394.881 87 405.652 91.4741 413.594 99.4396C421.537 107.405 426 118.21 426 129.477V202.821C426 209.561 418.008 213.478 412.176 210.117C409.582 208.622 407.877 205.892 407.877 202.893V129.477C407.877 123.036 405.326 116.858 400.783 112.302C396.24 107.746 390.077 105.186 383.651 105.186H117.349C110.923 105.186 104.76 107.746 100.217 112.302C95.6745 116.858 93.1233 123.036 93.1233 129.477V307.528C93.1233 313.969 95.6745 320.147 100.217 324.703C104.76 329.259 110.923 331.82 117.349 331.82H272.854C275.658 331.82 278.261 333.222 279.943 335.471C281.093 337.009 281.753 338.867 281.753 340.79V340.974C281.753 345.962 277.718 350.006 272.739 350.006H117.349C106.119 350.006 95.348 345.531 87.4056 337.566C79.463 329.6 75 318.795 75 307.528V129.477C75 118.21 79.463 107.405 87.4056 99.4396Z\" fill=\"#2A4055\"></path>\r\n                            <path d=\"M144.231 267.926C145.931 266.221 148.235 265.264 150.637 265.264H239.404C241.806 265.264 244.11 266.221 245.81 267.926C247.51 269.631 248.466 271.944 248.466 274.357C248.466 276.771 247.51 279.084 245.81 280.789C244.11 282.493 241.806 283.45 239.404 283.45H150.637C148.235 283.45 145.931 282.493 144.231 280.789C142.531 279.084 141.575 276.771 141.575 274.357C141.575 271.944 142.531 269.631 144.231 267.926Z\" fill=\"#2A4055\"></path>\r\n                            <path d=\"M144.231 212.02C145.931 210.315 148.235 209.359 150.637 209.359H239.404C241.806 209.359 244.11 210.315 245.81 212.02C247.51 213.725 248.466 216.038 248.466 218.452C248.466 220.865 247.51 223.178 245.81 224.883C244.11 226.588 241.806 227.544 239.404 227.544H150.637C148.235 227.544 145.931 226.588 144.231 224.883C142.531 223.178 141.575 220.865 141.575 218.452C141.575 216.038 142.531 213.725 144.231 212.02Z\" fill=\"#2A4055\"></path>\r\n                            <path d=\"M141.575 163.076C141.575 160.662 142.531 158.349 144.231 156.644C145.931 154.939 148.235 153.983 150.637 153.983H350.363C352.765 153.983 355.069 154.939 356.769 156.644C358.469 158.349 359.424 160.662 359.424 163.076C359.424 165.489 358.469 167.802 356.769 169.507C355.069 171.212 352.765 172.169 350.363 172.169H150.637C148.235 172.169 145.931 171.212 144.231 169.507C142.531 167.802 141.575 165.489 141.575 163.076Z\" fill=\"#2A4055\"></path>\r\n                            <path id=\"cogSmall\" d=\"M364.662 353.733C381.331 353.733 396.829 348.708 409.714 340.131V403.994C409.714 405.66 409.248 407.294 408.369 408.711C407.489 410.129 406.23 411.274 404.733 412.019C403.237 412.764 401.561 413.08 399.895 412.93C398.228 412.781 396.636 412.172 395.298 411.172L370.068 392.33C368.508 391.165 366.611 390.535 364.662 390.535C362.712 390.535 360.815 391.165 359.256 392.33L334.026 411.172C332.687 412.172 331.096 412.781 329.429 412.93C327.762 413.08 326.087 412.764 324.59 412.019C323.094 411.274 321.835 410.129 320.955 408.711C320.075 407.294 319.609 405.66 319.609 403.994V340.131C332.935 349.023 348.62 353.759 364.662 353.733Z\" fill=\"#38B549\"></path>\r\n                            <path id fill-rule=\"evenodd\" clip-rule=\"evenodd\" d=\"M366.76 227.057C365.496 225.7 363.346 225.7 362.083 227.057L355.655 233.967C354.718 234.974 353.241 235.268 351.989 234.696L343.406 230.773C341.72 230.002 339.733 230.824 339.086 232.562L335.791 241.405C335.311 242.695 334.058 243.532 332.683 243.482L323.252 243.142C321.399 243.075 319.879 244.595 319.945 246.448L320.286 255.88C320.335 257.255 319.498 258.507 318.209 258.987L309.366 262.282C307.628 262.93 306.805 264.916 307.576 266.603L311.5 275.186C312.072 276.437 311.778 277.914 310.77 278.851L303.861 285.28C302.503 286.543 302.503 288.693 303.861 289.956L310.77 296.384C311.778 297.321 312.072 298.799 311.5 300.05L307.576 308.633C306.805 310.32 307.628 312.306 309.366 312.953L318.209 316.248C319.498 316.729 320.335 317.981 320.286 319.356L319.945 328.787C319.879 330.64 321.399 332.161 323.252 332.094L332.683 331.754C334.058 331.704 335.311 332.541 335.791 333.83L339.086 342.674C339.733 344.411 341.72 345.234 343.406 344.463L351.989 340.54C353.241 339.968 354.718 340.261 355.655 341.269L362.083 348.178C363.346 349.536 365.496 349.536 366.76 348.178L373.188 341.269C374.125 340.261 375.602 339.968 376.854 340.54L385.437 344.463C387.123 345.234 389.11 344.411 389.757 342.674L393.052 333.83C393.532 332.541 394.784 331.704 396.16 331.754L405.591 332.094C407.444 332.161 408.964 330.64 408.897 328.787L408.557 319.356C408.508 317.981 409.344 316.729 410.634 316.248L419.477 312.953C421.215 312.306 422.038 310.32 421.267 308.633L417.343 300.05C416.771 298.799 417.065 297.321 418.072 296.384L424.982 289.956C426.339 288.693 426.339 286.543 424.982 285.28L418.072 278.851C417.065 277.914 416.771 276.437 417.343 275.186L421.267 266.603C422.038 264.916 421.215 262.93 419.477 262.282L410.634 258.987C409.344 258.507 408.508 257.255 408.557 255.88L408.897 246.448C408.964 244.595 407.444 243.075 405.591 243.142L396.16 243.482C394.784 243.532 393.532 242.695 393.052 241.405L389.757 232.562C389.11 230.824 387.123 230.002 385.437 230.773L376.854 234.696C375.602 235.268 374.125 234.974 373.188 233.967L366.76 227.057ZM388.132 311.329C394.421 305.04 397.954 296.511 397.954 287.618C397.954 278.724 394.421 270.195 388.132 263.907C381.844 257.618 373.315 254.085 364.421 254.085C355.528 254.085 346.999 257.618 340.71 263.907C334.421 270.195 330.888 278.724 330.888 287.618C330.888 296.511 334.421 305.04 340.71 311.329C346.999 317.618 355.528 321.151 364.421 321.151C373.315 321.151 381.844 317.618 388.132 311.329Z\" fill=\"#38B549\"></path></svg></div>\r\n                    ";

        /// <summary>
        /// Whitespace-only markup placed between text blocks; it adds spacing text but no visible
        /// element.
        /// </summary>
        private const string LineBreak = "\r\n                    ";

        /// <summary>
        /// Cascaded by MudBlazor when the component is shown as a dialog; the default! initialiser
        /// only silences nullable warnings, so Submit and Cancel need the cascade to have supplied
        /// a real instance.
        /// </summary>
        [CascadingParameter] private MudDialogInstance MudDialog { get; set; } = default! ;

        [Parameter] public string ContentText { get; set; } = default!;

        [Parameter] public string ButtonText { get; set; } = default!;

        [Parameter] public Color Color { get; set; }
        /// <summary>
        /// A null value selects the not-found layout instead of the certificate layout.
        /// </summary>
        [Parameter]
        public CertificateDto Data { get; set; } = default!;

        /// <summary>
        /// Order matters here: the style markup is a sibling placed before the MudDialog component,
        /// and the two slots are passed as RenderFragment attributes that MudDialog renders inside
        /// its own layout.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, DialogStyle);
            builder.OpenComponent<MudBlazor.MudDialog>(1);
            builder.AddAttribute(2, "DialogContent", (RenderFragment)RenderDialogContent);
            // Supplies an empty fragment for the actions slot, so the dialog renders an actions
            // area with no buttons. Its sequence number 60 sits above every number used in the
            // nested fragments.
            builder.AddAttribute(60, "DialogActions", (RenderFragment)(actions => { }));
            builder.CloseComponent();
        }

        private void RenderDialogContent(RenderTreeBuilder builder)
        {
            // The card has no shadow (Elevation 0) and an outline instead; it wraps the
            // fixed-width content area built next.
            builder.OpenComponent<MudCard>(3);
            builder.AddAttribute(4, "Class", "mt-4");
            builder.AddAttribute(5, "Elevation", 0);
            builder.AddAttribute(6, "Outlined", true);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)RenderCardContent);
            builder.CloseComponent();
        }

        private void RenderCardContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudCardContent>(8);
            // Flex column with align-center centres each text line and chip horizontally within
            // the fixed 350px width set below.
            builder.AddAttribute(9, "Class", "text-center d-flex flex-column align-center");
            builder.AddAttribute(10, "Style", "width : 350px");
            builder.AddAttribute(11, "ChildContent", (RenderFragment)RenderCertificate);
            builder.CloseComponent();
        }

        /// <summary>
        /// Exactly one of the two top-level branches runs, because the second test is the negation
        /// of the first. For example, Data null skips the icon and all text and shows only the
        /// cross image and the not-found heading.
        /// </summary>
        private void RenderCertificate(RenderTreeBuilder builder)
        {
            if (Data != null)
            {
                builder.AddMarkupContent(12, CertificateIcon);

                builder.OpenComponent<MudText>(13);
                builder.AddAttribute(14, "Typo", Typo.h6);
                builder.AddAttribute(15, "Class", "mt-1");
                builder.AddAttribute(16, "ChildContent", (RenderFragment)(name =>
                {
                    name.OpenElement(17, "b");
                    // AddContent HTML-encodes the company name, so markup in the name appears as
                    // text rather than being interpreted.
                    name.AddContent(18, Data.CompanyName);
                    name.CloseElement();
                }));
                builder.CloseComponent();
                builder.AddMarkupContent(19, LineBreak);

                builder.OpenComponent<MudText>(20);
                builder.AddAttribute(21, "Typo", Typo.subtitle1);
                builder.AddAttribute(22, "Class", "my-1");
                builder.AddAttribute(23, "ChildContent", (RenderFragment)(registration =>
                {
                    // The null-conditional keeps a missing CompanyDto from throwing; the line then
                    // reads "RC No: " with nothing after it.
                    registration.AddContent(24, $"RC No: {Data.CompanyDto?.RCNo}");
                }));
                builder.CloseComponent();
                builder.AddMarkupContent(25, LineBreak);

                builder.OpenComponent<MudText>(26);
                builder.AddAttribute(27, "Typo", Typo.subtitle2);
                builder.AddAttribute(28, "Class", "mb-1");
                builder.AddAttribute(29, "ChildContent", (RenderFragment)(website =>
                {
                    // The link opens in a new tab and shows the same website value as both target
                    // and text. With no CompanyDto, both are null and the anchor has no visible
                    // text.
                    website.OpenElement(30, "a");
                    website.AddAttribute(31, "href", Data.CompanyDto?.WebsiteAddress);
                    website.AddAttribute(32, "target", "_blank");
                    website.AddContent(33, Data.CompanyDto?.WebsiteAddress);
                    website.CloseElement();
                }));
                builder.CloseComponent();

                // The chip branches need a CompanyDto as well as a matching Status. For example,
                // Status 3 with a null CompanyDto falls through to the "No Certificate" text, as
                // does any status other than 3 or 5.
                if (Data.CompanyDto != null && Data.Status == (int)CertificateStatus.Active)
                {
                    builder.OpenComponent<MudChip<string>>(34);
                    builder.AddAttribute(35, "Variant", Variant.Filled);
                    builder.AddAttribute(36, "Size", Size.Small);
                    builder.AddAttribute(37, "Class", "mb-2");
                    // Inside this class Color names both the parameter property and the MudBlazor
                    // enum; C#'s same-name rule resolves Color.Success to the enum member, not to
                    // the property's value.
                    builder.AddAttribute(38, "Color", Color.Success);
                    builder.AddAttribute(39, "Icon", Icons.Material.Filled.Verified);
                    builder.AddAttribute(40, "ChildContent", (RenderFragment)(chip => chip.AddContent(41, "Active")));
                    builder.CloseComponent();
                }
                else if (Data.CompanyDto != null && Data.Status == (int)CertificateStatus.Expired)
                {
                    // Same chip settings as the Active case but with the error colour and no icon;
                    // its sequence numbers are distinct from the Active chip's so the diff treats
                    // them as different frames.
                    builder.OpenComponent<MudChip<string>>(42);
                    builder.AddAttribute(43, "Variant", Variant.Filled);
                    builder.AddAttribute(44, "Size", Size.Small);
                    builder.AddAttribute(45, "Class", "mb-2");
                    builder.AddAttribute(46, "Color", Color.Error);
                    builder.AddAttribute(47, "ChildContent", (RenderFragment)(chip => chip.AddContent(48, "Expired")));
                    builder.CloseComponent();
                }
                else
                {
                    // Fallback for a found company without a recognised status; the muted body
                    // text takes the place of a chip.
                    builder.OpenComponent<MudText>(49);
                    builder.AddAttribute(50, "Typo", Typo.body2);
                    builder.AddAttribute(51, "Class", "text-muted mb-2");
                    builder.AddAttribute(52, "ChildContent", (RenderFragment)(text => text.AddContent(53, " No Certificate ")));
                    builder.CloseComponent();
                }
            }

            // Tested separately rather than as an else, but still complementary to the check
            // above, so the two layouts never render together.
            if (Data == null)
            {
                // The image path is root-relative, so it resolves against the app's base path and
                // must exist under the static images folder.
                builder.AddMarkupContent(54, "<img src=\"/images/icons/crossing-96.png\">" + LineBreak);
                builder.OpenComponent<MudText>(55);
                builder.AddAttribute(56, "Typo", Typo.h6);
                builder.AddAttribute(57, "Class", "mt-3");
                // AddMarkupContent inserts the bold tag as raw HTML, which is acceptable here
                // because the string is a constant and not user data.
                builder.AddAttribute(58, "ChildContent", (RenderFragment)(text => text.AddMarkupContent(59, "<b>Company not found</b>")));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Closes the dialog with an OK result carrying true; it relies on MudDialog having been
        /// cascaded.
        /// </summary>
        private void Submit() => MudDialog.Close(DialogResult.Ok(true));

        /// <summary>
        /// Closes the dialog as cancelled, with no result data.
        /// </summary>
        private void Cancel() => MudDialog.Cancel();
    }
}
#pragma warning restore CS1591
