/*
 * Renders a result card from a ResponseHelper parameter by building the render tree by hand.
 * BuildRenderTree emits an outlined MudCard whose content comes from BuildCardContent, then a back
 * link under the card. BuildCardContent picks one of three layouts from the nullable IsExpired
 * flag and assembles each one from the helpers AddText, AddBold, AddBody2Link and AddFooter. Every
 * helper reads the same responseHelper instance. Each caller passes a starting sequence number, so
 * frames keep fixed positions for Blazor's diffing.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Taltelor.Application.Shared.Response;

namespace Taltelor.EnterpriseBlazor.Pages.Components;

/// <summary>
/// Holds no state besides the parameter, so every render reads responseHelper again; when the
/// parent supplies a value with a different IsExpired, the next render shows a different layout.
/// </summary>
public class ResponseMessage : ComponentBase
{
    /// <summary>
    /// Raw whitespace markup placed between sibling blocks in the expired and processing layouts,
    /// so the rendered HTML keeps line breaks and indentation between the elements.
    /// </summary>
    private const string Spacing = "\r\n            ";

    /// <summary>
    /// The icons are complete HTML strings inserted with AddMarkupContent, which passes them to the
    /// DOM as markup rather than escaped text. ErrorIcon already ends with the same whitespace as
    /// Spacing.
    /// </summary>
    private const string ErrorIcon = "<div class=\"icon-64\"><svg xmlns=\"http://www.w3.org/2000/svg\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" viewBox=\"0,0,256,256\" width=\"50px\" height=\"50px\" fill-rule=\"nonzero\"><g fill=\"#fa5252\" fill-rule=\"nonzero\" stroke=\"none\" stroke-width=\"1\" stroke-linecap=\"butt\" stroke-linejoin=\"miter\" stroke-miterlimit=\"10\" stroke-dasharray stroke-dashoffset=\"0\" font-family=\"none\" font-weight=\"none\" font-size=\"none\" text-anchor=\"none\" style=\"mix-blend-mode: normal\"><g transform=\"scale(5.12,5.12)\"><path d=\"M25,2c-12.69047,0 -23,10.30953 -23,23c0,12.69047 10.30953,23 23,23c12.69047,0 23,-10.30953 23,-23c0,-12.69047 -10.30953,-23 -23,-23zM25,4c11.60953,0 21,9.39047 21,21c0,11.60953 -9.39047,21 -21,21c-11.60953,0 -21,-9.39047 -21,-21c0,-11.60953 9.39047,-21 21,-21zM32.99023,15.98633c-0.26377,0.00624 -0.51439,0.11645 -0.69727,0.30664l-7.29297,7.29297l-7.29297,-7.29297c-0.18827,-0.19353 -0.4468,-0.30272 -0.7168,-0.30274c-0.40692,0.00011 -0.77321,0.24676 -0.92633,0.62377c-0.15312,0.37701 -0.06255,0.80921 0.22907,1.09303l7.29297,7.29297l-7.29297,7.29297c-0.26124,0.25082 -0.36648,0.62327 -0.27512,0.97371c0.09136,0.35044 0.36503,0.62411 0.71547,0.71547c0.35044,0.09136 0.72289,-0.01388 0.97371,-0.27512l7.29297,-7.29297l7.29297,7.29297c0.25082,0.26124 0.62327,0.36648 0.97371,0.27512c0.35044,-0.09136 0.62411,-0.36503 0.71547,-0.71547c0.09136,-0.35044 -0.01388,-0.72289 -0.27512,-0.97371l-7.29297,-7.29297l7.29297,-7.29297c0.29724,-0.28583 0.38857,-0.7248 0.23,-1.10546c-0.15857,-0.38066 -0.53454,-0.62497 -0.94679,-0.61524z\"></path></g></g></svg></div>\r\n            ";

    private const string WarningIcon = "<div class=\"icon-64\"><svg style=\"color: rgb(247, 221, 54);\" width=\"50\" height=\"50\" viewBox=\"0 0 24 24\" fill=\"none\" xmlns=\"http://www.w3.org/2000/svg\"><path d=\"M12 4a8 8 0 1 0 0 16 8 8 0 0 0 0-16zM2 12C2 6.477 6.477 2 12 2s10 4.477 10 10-4.477 10-10 10S2 17.523 2 12z\" fill=\"#f7dd36\"></path>\r\n                    <path d=\"M12 14a1 1 0 0 1-1-1V7a1 1 0 1 1 2 0v6a1 1 0 0 1-1 1zm-1.5 2.5a1.5 1.5 0 1 1 3 0 1.5 1.5 0 0 1-3 0z\" fill=\"#f7dd36\"></path></svg></div>";

    private const string ProcessingIcon = "<div class=\"icon-64\"><svg width=\"30%\" height=\"100%\" viewBox=\"0 0 500 500\" fill=\"none\" xmlns=\"http://www.w3.org/2000/svg\"><path d=\"M87.4056 99.4396C95.348 91.4741 106.119 87 117.349 87H383.651C394.881 87 405.652 91.4741 413.594 99.4396C421.537 107.405 426 118.21 426 129.477V202.821C426 209.561 418.008 213.478 412.176 210.117C409.582 208.622 407.877 205.892 407.877 202.893V129.477C407.877 123.036 405.326 116.858 400.783 112.302C396.24 107.746 390.077 105.186 383.651 105.186H117.349C110.923 105.186 104.76 107.746 100.217 112.302C95.6745 116.858 93.1233 123.036 93.1233 129.477V307.528C93.1233 313.969 95.6745 320.147 100.217 324.703C104.76 329.259 110.923 331.82 117.349 331.82H272.854C275.658 331.82 278.261 333.222 279.943 335.471C281.093 337.009 281.753 338.867 281.753 340.79V340.974C281.753 345.962 277.718 350.006 272.739 350.006H117.349C106.119 350.006 95.348 345.531 87.4056 337.566C79.463 329.6 75 318.795 75 307.528V129.477C75 118.21 79.463 107.405 87.4056 99.4396Z\" fill=\"#2A4055\"></path>\r\n                    <path d=\"M144.231 267.926C145.931 266.221 148.235 265.264 150.637 265.264H239.404C241.806 265.264 244.11 266.221 245.81 267.926C247.51 269.631 248.466 271.944 248.466 274.357C248.466 276.771 247.51 279.084 245.81 280.789C244.11 282.493 241.806 283.45 239.404 283.45H150.637C148.235 283.45 145.931 282.493 144.231 280.789C142.531 279.084 141.575 276.771 141.575 274.357C141.575 271.944 142.531 269.631 144.231 267.926Z\" fill=\"#2A4055\"></path>\r\n                    <path d=\"M144.231 212.02C145.931 210.315 148.235 209.359 150.637 209.359H239.404C241.806 209.359 244.11 210.315 245.81 212.02C247.51 213.725 248.466 216.038 248.466 218.452C248.466 220.865 247.51 223.178 245.81 224.883C244.11 226.588 241.806 227.544 239.404 227.544H150.637C148.235 227.544 145.931 226.588 144.231 224.883C142.531 223.178 141.575 220.865 141.575 218.452C141.575 216.038 142.531 213.725 144.231 212.02Z\" fill=\"#2A4055\"></path>\r\n                    <path d=\"M141.575 163.076C141.575 160.662 142.531 158.349 144.231 156.644C145.931 154.939 148.235 153.983 150.637 153.983H350.363C352.765 153.983 355.069 154.939 356.769 156.644C358.469 158.349 359.424 160.662 359.424 163.076C359.424 165.489 358.469 167.802 356.769 169.507C355.069 171.212 352.765 172.169 350.363 172.169H150.637C148.235 172.169 145.931 171.212 144.231 169.507C142.531 167.802 141.575 165.489 141.575 163.076Z\" fill=\"#2A4055\"></path>\r\n                    <path id=\"cogSmall\" d=\"M364.662 353.733C381.331 353.733 396.829 348.708 409.714 340.131V403.994C409.714 405.66 409.248 407.294 408.369 408.711C407.489 410.129 406.23 411.274 404.733 412.019C403.237 412.764 401.561 413.08 399.895 412.93C398.228 412.781 396.636 412.172 395.298 411.172L370.068 392.33C368.508 391.165 366.611 390.535 364.662 390.535C362.712 390.535 360.815 391.165 359.256 392.33L334.026 411.172C332.687 412.172 331.096 412.781 329.429 412.93C327.762 413.08 326.087 412.764 324.59 412.019C323.094 411.274 321.835 410.129 320.955 408.711C320.075 407.294 319.609 405.66 319.609 403.994V340.131C332.935 349.023 348.62 353.759 364.662 353.733Z\" fill=\"#38B549\"></path>\r\n                    <path id fill-rule=\"evenodd\" clip-rule=\"evenodd\" d=\"M366.76 227.057C365.496 225.7 363.346 225.7 362.083 227.057L355.655 233.967C354.718 234.974 353.241 235.268 351.989 234.696L343.406 230.773C341.72 230.002 339.733 230.824 339.086 232.562L335.791 241.405C335.311 242.695 334.058 243.532 332.683 243.482L323.252 243.142C321.399 243.075 319.879 244.595 319.945 246.448L320.286 255.88C320.335 257.255 319.498 258.507 318.209 258.987L309.366 262.282C307.628 262.93 306.805 264.916 307.576 266.603L311.5 275.186C312.072 276.437 311.778 277.914 310.77 278.851L303.861 285.28C302.503 286.543 302.503 288.693 303.861 289.956L310.77 296.384C311.778 297.321 312.072 298.799 311.5 300.05L307.576 308.633C306.805 310.32 307.628 312.306 309.366 312.953L318.209 316.248C319.498 316.729 320.335 317.981 320.286 319.356L319.945 328.787C319.879 330.64 321.399 332.161 323.252 332.094L332.683 331.754C334.058 331.704 335.311 332.541 335.791 333.83L339.086 342.674C339.733 344.411 341.72 345.234 343.406 344.463L351.989 340.54C353.241 339.968 354.718 340.261 355.655 341.269L362.083 348.178C363.346 349.536 365.496 349.536 366.76 348.178L373.188 341.269C374.125 340.261 375.602 339.968 376.854 340.54L385.437 344.463C387.123 345.234 389.11 344.411 389.757 342.674L393.052 333.83C393.532 332.541 394.784 331.704 396.16 331.754L405.591 332.094C407.444 332.161 408.964 330.64 408.897 328.787L408.557 319.356C408.508 317.981 409.344 316.729 410.634 316.248L419.477 312.953C421.215 312.306 422.038 310.32 421.267 308.633L417.343 300.05C416.771 298.799 417.065 297.321 418.072 296.384L424.982 289.956C426.339 288.693 426.339 286.543 424.982 285.28L418.072 278.851C417.065 277.914 416.771 276.437 417.343 275.186L421.267 266.603C422.038 264.916 421.215 262.93 419.477 262.282L410.634 258.987C409.344 258.507 408.508 257.255 408.557 255.88L408.897 246.448C408.964 244.595 407.444 243.075 405.591 243.142L396.16 243.482C394.784 243.532 393.532 242.695 393.052 241.405L389.757 232.562C389.11 230.824 387.123 230.002 385.437 230.773L376.854 234.696C375.602 235.268 374.125 234.974 373.188 233.967L366.76 227.057ZM388.132 311.329C394.421 305.04 397.954 296.511 397.954 287.618C397.954 278.724 394.421 270.195 388.132 263.907C381.844 257.618 373.315 254.085 364.421 254.085C355.528 254.085 346.999 257.618 340.71 263.907C334.421 270.195 330.888 278.724 330.888 287.618C330.888 296.511 334.421 305.04 340.71 311.329C346.999 317.618 355.528 321.151 364.421 321.151C373.315 321.151 381.844 317.618 388.132 311.329Z\" fill=\"#38B549\"></path></svg></div>";

    /// <summary>
    /// A value is required in practice: BuildRenderTree reads BackButtonUrl and BackButtonText on
    /// every render, so a null value throws a NullReferenceException. A parent sets it through this
    /// lowercase name.
    /// </summary>
    [Parameter]
    public ResponseHelper responseHelper { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The sequence numbers 0 to 14 are fixed per call site so that Blazor's diff can match
        // frames between renders; they are literals, not values computed from data.
        builder.OpenComponent<MudCard>(0);
        builder.AddAttribute(1, "Class", "mt-6");
        builder.AddAttribute(2, "Outlined", true);
        // The lambda is cast to RenderFragment because AddAttribute takes object and MudCard's
        // ChildContent parameter is of that delegate type; under C# 10 an uncast lambda would
        // become an Action, which does not match that parameter type.
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<MudCardContent>(4);
            card.AddAttribute(5, "Class", "text-center pa-12");
            // Passes the method group as the content fragment, so the branch choice is made again
            // each time the card content renders.
            card.AddAttribute(6, "ChildContent", (RenderFragment)BuildCardContent);
            card.CloseComponent();
        }));
        builder.CloseComponent();
        // Newline markup separates the card from the back-link block.
        builder.AddMarkupContent(7, "\r\n");
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "mt-3");
        builder.OpenComponent<MudLink>(10);
        builder.AddAttribute(11, "Class", "");
        // The link's Href and text both come from responseHelper; a null BackButtonText renders an
        // empty link.
        builder.AddAttribute(12, "Href", responseHelper.BackButtonUrl);
        builder.AddAttribute(13, "Color", Color.Primary);
        builder.AddAttribute(14, "ChildContent", (RenderFragment)(link => link.AddContent(0, responseHelper.BackButtonText)));
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// IsExpired null gives the error layout, with only Title and Footer; true gives the warning
    /// layout; false gives the processing layout. Only one branch renders at a time. Each branch
    /// has its own rising run of sequence numbers, starting at 0, 10 and 31.
    /// </summary>
    private void BuildCardContent(RenderTreeBuilder content)
    {
        if (!responseHelper.IsExpired.HasValue)
        {
            content.AddMarkupContent(0, ErrorIcon);
            // AddText uses four sequence numbers, here 1 to 4, so the footer starts at 5 and then
            // takes 5 to 10.
            AddText(content, 1, Typo.h6, "mt-3", text => AddBold(text, responseHelper.Title));
            AddFooter(content, 5);
        }
        else if (responseHelper.IsExpired.Value)
        {
            // Expired layout: Heading in bold, then Body1 as plain text, then Body2 as a link,
            // with Spacing between each MudText and the footer last.
            content.AddMarkupContent(10, WarningIcon);
            AddText(content, 11, Typo.body1, "my-2", text => AddBold(text, responseHelper.Heading));
            content.AddMarkupContent(15, Spacing);
            AddText(content, 16, Typo.body1, "my-2", text => text.AddContent(0, responseHelper.Body1));
            content.AddMarkupContent(20, Spacing);
            // AddBody2Link is passed as the MudText child content, so the anchor sits inside
            // subtitle2 text.
            AddText(content, 21, Typo.subtitle2, "my-2", AddBody2Link);
            content.AddMarkupContent(25, Spacing);
            AddFooter(content, 26);
        }
        else
        {
            // Processing layout: same order as the expired layout, but Body1 is shown inside a
            // MudChip with the default color instead of as plain text.
            content.AddMarkupContent(31, ProcessingIcon);
            AddText(content, 32, Typo.body1, "my-2", text => AddBold(text, responseHelper.Heading));
            content.AddMarkupContent(36, Spacing);
            AddText(content, 37, Typo.body1, "my-2", text =>
            {
                // Numbering restarts at 0 because this lambda builds its own fragment.
                text.OpenComponent<MudChip<string>>(0);
                text.AddAttribute(1, "Color", Color.Default);
                text.AddAttribute(2, "ChildContent", (RenderFragment)(chip => chip.AddContent(0, responseHelper.Body1)));
                text.CloseComponent();
            });
            content.AddMarkupContent(41, Spacing);
            AddText(content, 42, Typo.subtitle2, "my-2", AddBody2Link);
            content.AddMarkupContent(46, Spacing);
            AddFooter(content, 47);
        }
    }

    /// <summary>
    /// Adds a div with top and bottom margins that holds Footer in button typography. It consumes
    /// six sequence numbers, sequence through sequence + 5: one for the div, one for its class and
    /// four for AddText. Callers leave that gap; for example, a footer at 26 ends at 31.
    /// </summary>
    private void AddFooter(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenElement(sequence, "div");
        builder.AddAttribute(sequence + 1, "class", "mt-6 mb-2");
        // The empty string gives MudText no extra CSS class.
        AddText(builder, sequence + 2, Typo.button, "", text => text.AddContent(0, responseHelper.Footer));
        builder.CloseElement();
    }

    /// <summary>
    /// Uses Body2 both as the href and as the visible text, so the link shows the address itself;
    /// target _blank opens it in a new browsing context. It runs as a RenderFragment, so its
    /// numbering starts at 0.
    /// </summary>
    private void AddBody2Link(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "a");
        builder.AddAttribute(1, "href", responseHelper.Body2);
        builder.AddAttribute(2, "target", "_blank");
        builder.AddContent(3, responseHelper.Body2);
        builder.CloseElement();
    }

    /// <summary>
    /// Static because it uses only its arguments; it wraps the value in a b element for the bold
    /// Title and Heading.
    /// </summary>
    private static void AddBold(RenderTreeBuilder builder, string value)
    {
        builder.OpenElement(0, "b");
        builder.AddContent(1, value);
        builder.CloseElement();
    }

    /// <summary>
    /// Wraps childContent in a MudText with the given Typo and Class. It takes four sequence
    /// numbers, sequence through sequence + 3, which is why callers skip four after each call; for
    /// example, AddText at 11 is followed by Spacing at 15.
    /// </summary>
    private static void AddText(RenderTreeBuilder builder, int sequence, Typo typo, string cssClass, RenderFragment childContent)
    {
        builder.OpenComponent<MudText>(sequence);
        builder.AddAttribute(sequence + 1, "Typo", typo);
        builder.AddAttribute(sequence + 2, "Class", cssClass);
        builder.AddAttribute(sequence + 3, "ChildContent", childContent);
        builder.CloseComponent();
    }
 }
