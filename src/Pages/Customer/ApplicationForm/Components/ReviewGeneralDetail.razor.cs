/*
 * Shows a read-only card of a company's registration details, taken from the CompanyDetail
 * parameter, with an Edit button. BuildRenderTree builds the card frame and hands the grid body to
 * RenderDetails. RenderDetails lays out label and value cells and section headings through
 * RenderDetail, RenderSection and RenderInnerText. Clicking Edit sends the company id and a form
 * status of "1" as multipart form data through the injected company client. Only when that call
 * reports success does it navigate to the application create page. CompanyDetail must be set
 * before the first render, because the detail rows read it directly.
 */
using Taltelor.Application.Shared.Company;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Net.Http;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Pages.Customer.ApplicationForm.Components
{
    /// <summary>
    /// Marks the component for users in the Company role.
    /// </summary>
    [Authorize(Roles = "Company")]
    public class ReviewGeneralDetail : ComponentBase
    {
        /// <summary>
        /// Supplied by the parent component. It is dereferenced without null checks in rendering
        /// and in ClickOnEdit.
        /// </summary>
        [Parameter]
        public CompanyDto CompanyDetail { get; set; }

        [Inject]
        private ICompanyClient CompanyClient { get; set; }
        [Inject]
        private NavigationManager NavigationManager { get; set; }

        /// <summary>
        /// The sequence numbers are literal constants so Blazor's diff can match frames between
        /// renders; they must not be computed at runtime.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudCard>(0);
            builder.AddAttribute(1, "Outlined", true);
            builder.AddAttribute(2, "Elevation", 1);
            builder.AddAttribute(3, "Class", "border-left");
            // The card holds two children in order: a header with a title and an Edit action, then
            // a content area containing the detail grid.
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudCardHeader>(5);
                card.AddAttribute(6, "Style", "border-bottom:1px solid #dadfe8;");
                card.AddAttribute(7, "CardHeaderContent", (RenderFragment)(header =>
                {
                    header.OpenComponent<MudText>(8);
                    header.AddAttribute(9, "Typo", Typo.h6);
                    header.AddAttribute(10, "Class", "poppins-bolder");
                    header.AddAttribute(11, "ChildContent", (RenderFragment)(title =>
                    {
                        title.OpenComponent<MudIcon>(12);
                        title.AddAttribute(13, "Icon", Icons.Material.Filled.ArrowForwardIos);
                        title.AddAttribute(14, "Size", Size.Small);
                        title.CloseComponent();
                        // The leading space keeps the title text apart from the arrow icon.
                        title.AddContent(15, " General Detail");
                    }));
                    header.CloseComponent();
                }));
                card.AddAttribute(16, "CardHeaderActions", (RenderFragment)(actions =>
                {
                    actions.OpenComponent<MudButton>(17);
                    actions.AddAttribute(18, "Variant", Variant.Text);
                    actions.AddAttribute(19, "Color", Color.Primary);
                    // Passing this as the receiver makes the component re-render after the
                    // ClickOnEdit task completes.
                    actions.AddAttribute(20, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ClickOnEdit));
                    actions.AddAttribute(21, "ChildContent", (RenderFragment)(button => button.AddContent(22, "Edit")));
                    actions.CloseComponent();
                }));
                card.CloseComponent();

                card.OpenComponent<MudCardContent>(23);
                card.AddAttribute(24, "Class", "px-11 py-8");
                card.AddAttribute(25, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<MudGrid>(26);
                    content.AddAttribute(27, "Spacing", 2);
                    // The method group is cast to RenderFragment, so RenderDetails runs against
                    // the grid's own builder.
                    content.AddAttribute(28, "ChildContent", (RenderFragment)RenderDetails);
                    content.CloseComponent();
                }));
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Cells use md widths of 6 (two per row) or 4 (three per row) on a 12-column grid. Section
        /// headings span all 12 and start a new row.
        /// </summary>
        private void RenderDetails(RenderTreeBuilder grid)
        {
            RenderDetail(grid, 6, "Company Name", b => b.AddContent(0, CompanyDetail.CompanyName));
            RenderDetail(grid, 6, "Email", b => b.AddContent(0, CompanyDetail.Email));
            RenderDetail(grid, 6, "Webiste/URL", b => b.AddContent(0, CompanyDetail.WebsiteAddress));
            RenderDetail(grid, 6, "R.C No", b => b.AddContent(0, CompanyDetail.RCNo));
            RenderDetail(grid, 6, "Services", b =>
            {
                // The lower-cased comparison makes "Others" or "OTHERS" match, so the free-text
                // OtherService is shown instead of the business type. A null BusinessType would
                // throw here.
                if (CompanyDetail.BusinessType.ToLower() == "others")
                {
                    RenderInnerText(b, CompanyDetail.OtherService);
                }
                else
                {
                    RenderInnerText(b, CompanyDetail.BusinessType);
                }
            });
            RenderDetail(grid, 6, "Categories", b =>
            {
                // Categories follow the same rule: an "others" category shows the free-text Other
                // field instead of the category name.
                if (CompanyDetail.ServiceCatgory.ToLower() == "others")
                {
                    RenderInnerText(b, CompanyDetail.Other);
                }
                else
                {
                    RenderInnerText(b, CompanyDetail.ServiceCatgory);
                }
            });
            RenderDetail(grid, 6, "Annual Revenue Turnover (NGN)", b => b.AddContent(0, CompanyDetail.AnnualRevenue));
            RenderDetail(grid, 6, "Telephone", b => b.AddContent(0, CompanyDetail.TelephoneNo));

            // Heading markup is rendered as raw HTML, so the bold tags take effect rather than
            // being shown as text.
            RenderSection(grid, "form-section-dotted", "<b>Primary Contact Person Info</b>");
            RenderDetail(grid, 6, "Name", b => b.AddContent(0, CompanyDetail.PrimaryContactPerson));
            RenderDetail(grid, 6, "Mobile No", b => b.AddContent(0, CompanyDetail.PrimaryContactMobileNo));

            RenderSection(grid, "form-section-dotted", "<b>Contact Person Info</b>");
            RenderDetail(grid, 6, "Name", b => b.AddContent(0, CompanyDetail.ContactPerson));
            RenderDetail(grid, 6, "Mobile No", b => b.AddContent(0, CompanyDetail.ContactMobileNo));

            RenderSection(grid, " form-section-dotted", "<b>Chief Executive Officer (C.E.O) Info</b>");
            RenderDetail(grid, 4, "Name", b => b.AddContent(0, CompanyDetail.CEOName));
            RenderDetail(grid, 4, "Mobile No", b => b.AddContent(0, CompanyDetail.CEOMobileNo));
            RenderDetail(grid, 4, "Email", b => b.AddContent(0, CompanyDetail.CEOEmail));

            RenderSection(grid, " form-section-dotted", "<b>Address</b>");
            RenderDetail(grid, 4, "Location", b => b.AddContent(0, CompanyDetail.OfficeGeoLocation));
            RenderDetail(grid, 4, "State", b => b.AddContent(0, CompanyDetail.State));
            // CountryDto must be non-null, or rendering throws.
            RenderDetail(grid, 4, "Country", b => b.AddContent(0, CompanyDetail.CountryDto.Name));
        }

        /// <summary>
        /// Each call is wrapped in a region, which gives it a separate sequence-number space. That
        /// lets the same literal numbers 0 to 11 repeat across the many calls in one grid without
        /// confusing the diff.
        /// </summary>
        private static void RenderDetail(RenderTreeBuilder builder, int md, string label, RenderFragment value)
        {
            builder.OpenRegion(0);
            builder.OpenComponent<MudItem>(1);
            builder.AddAttribute(2, "md", md);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudText>(4);
                item.AddAttribute(5, "Typo", Typo.body2);
                item.AddAttribute(6, "Class", "text-secondary");
                item.AddAttribute(7, "ChildContent", (RenderFragment)(text => text.AddContent(8, label)));
                item.CloseComponent();
                item.OpenComponent<MudText>(9);
                item.AddAttribute(10, "Typo", Typo.body1);
                item.AddAttribute(11, "ChildContent", value);
                item.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Adds a full-width heading cell. The markup goes in unencoded, and every call shown
        /// passes a string literal.
        /// </summary>
        private static void RenderSection(RenderTreeBuilder builder, string cssClass, string markup)
        {
            builder.OpenRegion(0);
            builder.OpenComponent<MudItem>(1);
            builder.AddAttribute(2, "md", 12);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudText>(4);
                item.AddAttribute(5, "Typo", Typo.body1);
                item.AddAttribute(6, "Align", Align.Start);
                item.AddAttribute(7, "Class", cssClass);
                item.AddAttribute(8, "ChildContent", (RenderFragment)(text => text.AddMarkupContent(9, markup)));
                item.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// There is no region here, because each call is the only content of a value fragment, so
        /// its numbers cannot clash with siblings.
        /// </summary>
        private static void RenderInnerText(RenderTreeBuilder builder, string value)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(text => text.AddContent(2, value)));
            builder.CloseComponent();
        }

        /// <summary>
        /// The company is first marked with form status "1" on the server, and only then does the
        /// user go to the create page.
        /// </summary>
        async Task ClickOnEdit()
        {
            var companyId = CompanyDetail.Id;
            var formStatus = "1";

            // The parts are named "Id" and "FormStatus". The id is sent as its ToString text.
            var formStatusData = new MultipartFormDataContent
                    {
                        { new StringContent(companyId.ToString()), "Id" },
                        { new StringContent(formStatus), "FormStatus" }
                    };

            var result = await CompanyClient.UpdateCompanyFormStatus(formStatusData);

            // If the update fails, nothing happens: the user stays on this review and no message
            // is shown.
            if (result.Success)
            {
                NavigationManager.NavigateTo("/cs/application/create");
            }
        }
    }
}
