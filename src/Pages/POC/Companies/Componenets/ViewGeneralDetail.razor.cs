/*
 * Renders a read-only card that shows one company's general details as a MudBlazor grid of
 * labelled fields, built directly in a render tree. BuildRenderTree nests a card, its content and
 * a grid, and hands the grid body to BuildDetails. BuildDetails lays out rows of fields split by
 * vertical dividers, ends rows with horizontal dividers, and puts section titles above the contact
 * groups. Every grid cell goes through AddItem. Nothing is rendered while CompanyDetail is null.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Pages.POC.Companies.Componenets
{
    public class ViewGeneralDetail : ComponentBase
    {
        private const string VerticalDividerStyle = "width : 1px; height : 100% !important";
        private const string SectionClass = "poppins-bold form-section-dotted";

        [Parameter]
        public Application.Shared.Company.CompanyDto? CompanyDetail { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Returning before any frame is opened gives empty output for a null parameter;
            // BuildDetails relies on this check.
            if (CompanyDetail == null)
                return;

            builder.OpenComponent<MudCard>(0);
            builder.AddAttribute(1, "Elevation", 0);
            builder.AddAttribute(2, "Outlined", true);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudCardContent>(0);
                card.AddAttribute(1, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<MudGrid>(0);
                    content.AddAttribute(1, "Spacing", 2);
                    // BuildDetails runs when the grid renders its child content, and it reads
                    // CompanyDetail at that time.
                    content.AddAttribute(2, "ChildContent", (RenderFragment)BuildDetails);
                    content.CloseComponent();
                }));
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildDetails(RenderTreeBuilder grid)
        {
            // The null-forgiving operator depends on BuildRenderTree having returned early when
            // CompanyDetail is null.
            var detail = CompanyDetail!;

            // Each call gets its own sequence number, 0 through 35, because AddItem turns each one
            // into a separate region. At md the widths here are 3 + 1 + 3 + 1 + 4 = 12, which
            // fills one grid row before the full-width divider.
            AddField(grid, 0, "Company Name", detail.CompanyName, 3);
            AddVerticalDivider(grid, 1);
            AddField(grid, 2, "R.C No", detail.RCNo, 3);
            AddVerticalDivider(grid, 3);
            AddField(grid, 4, "Website / Web Store", detail.WebsiteAddress, 4);
            AddHorizontalDivider(grid, 5);

            // When the category is "others" in any letter case, the free-text Other value is shown
            // instead; ToLower is called on ServiceCatgory directly, so a null value there raises
            // a NullReferenceException.
            AddField(grid, 6, "Service Category",
                detail.ServiceCatgory.ToLower() == "others" ? detail.Other : detail.ServiceCatgory, 3);
            AddVerticalDivider(grid, 7);
            // The same substitution as above, using OtherService when the business type is
            // "others".
            AddField(grid, 8, "Type of Business",
                detail.BusinessType.ToLower() == "others" ? detail.OtherService : detail.BusinessType, 3);
            AddVerticalDivider(grid, 9);
            AddField(grid, 10, "Annual Revenue Turnover (NGN)", detail.AnnualRevenue, 3);
            AddHorizontalDivider(grid, 11);

            // At md this row uses 3 + 1 + 4 = 8 columns, so four columns are left empty.
            AddField(grid, 12, "Telephone Number", detail.TelephoneNo, 3);
            AddVerticalDivider(grid, 13);
            AddField(grid, 14, "Email Address", detail.Email, 4);
            AddHorizontalDivider(grid, 15);

            AddField(grid, 16, "Location", detail.OfficeGeoLocation, 3);
            AddVerticalDivider(grid, 17);
            AddField(grid, 18, "Country", detail.CountryDto.Name, 3);
            AddVerticalDivider(grid, 19);
            AddField(grid, 20, "State", detail.State, 4);
            AddHorizontalDivider(grid, 21);

            // A section title spans all 12 columns, so the contact group below it starts on a new
            // line; this row is 6 + 1 + 5 = 12.
            AddSection(grid, 22, "Primary Contact Person Info:");
            AddField(grid, 23, "Full Name", detail.PrimaryContactPerson, 6);
            AddVerticalDivider(grid, 24);
            AddField(grid, 25, "Mobile Number", detail.PrimaryContactMobileNo, 5);

            AddSection(grid, 26, "Contact Person Info:");
            AddField(grid, 27, "Full Name", detail.ContactPerson, 6);
            AddVerticalDivider(grid, 28);
            AddField(grid, 29, "Mobile Number", detail.ContactMobileNo, 5);

            AddSection(grid, 30, "Chief Executive Officer (C.E.O) Info:");
            AddField(grid, 31, "Full Name", detail.CEOName, 3);
            AddVerticalDivider(grid, 32);
            AddField(grid, 33, "Mobile Number", detail.CEOMobileNo, 3);
            AddVerticalDivider(grid, 34);
            AddField(grid, 35, "Email", detail.CEOEmail, 4);
        }

        /// <summary>
        /// Opening a region at the caller's sequence lets the inner frames restart at 0 without
        /// clashing with sibling cells. When small is given, xs and sm use it and lg repeats
        /// medium. When small is null, only md is set. For example, AddField passes 12 and 3, so a
        /// field is full width on xs and sm and takes 3 columns on md and lg.
        /// </summary>
        private static void AddItem(RenderTreeBuilder builder, int sequence, int? small, int medium, RenderFragment content)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudItem>(0);
            if (small.HasValue)
            {
                builder.AddAttribute(1, "xs", small.Value);
                builder.AddAttribute(2, "sm", small.Value);
            }
            builder.AddAttribute(3, "md", medium);
            if (small.HasValue)
                builder.AddAttribute(4, "lg", medium);
            builder.AddAttribute(5, "ChildContent", content);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Shows a bold label above its value in a flat paper with a bottom margin; the value is
        /// passed as an object and AddContent renders it as text.
        /// </summary>
        private static void AddField(RenderTreeBuilder builder, int sequence, string label, object? value, int medium)
        {
            AddItem(builder, sequence, 12, medium, item =>
            {
                item.OpenComponent<MudPaper>(0);
                item.AddAttribute(1, "Elevation", 0);
                item.AddAttribute(2, "Class", "mb-5");
                item.AddAttribute(3, "ChildContent", (RenderFragment)(paper =>
                {
                    paper.OpenComponent<MudText>(0);
                    paper.AddAttribute(1, "ChildContent", (RenderFragment)(text =>
                    {
                        text.OpenElement(0, "b");
                        text.AddContent(1, label);
                        text.CloseElement();
                    }));
                    paper.CloseComponent();

                    // Sequence numbers 2 and 3 continue after the label's 0 and 1 inside the same
                    // paper fragment.
                    paper.OpenComponent<MudText>(2);
                    paper.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, value)));
                    paper.CloseComponent();
                }));
                item.CloseComponent();
            });
        }

        /// <summary>
        /// A vertical divider takes one column at every breakpoint, which is why each row's field
        /// widths plus its dividers add up to no more than 12.
        /// </summary>
        private static void AddVerticalDivider(RenderTreeBuilder builder, int sequence)
        {
            AddItem(builder, sequence, 1, 1, item =>
            {
                item.OpenComponent<MudDivider>(0);
                item.AddAttribute(1, "Vertical", true);
                item.AddAttribute(2, "Style", VerticalDividerStyle);
                item.CloseComponent();
            });
        }

        /// <summary>
        /// A horizontal divider spans all 12 columns, which pushes the next field onto a new row.
        /// </summary>
        private static void AddHorizontalDivider(RenderTreeBuilder builder, int sequence)
        {
            AddItem(builder, sequence, 12, 12, item =>
            {
                item.OpenComponent<MudDivider>(0);
                item.CloseComponent();
            });
        }

        /// <summary>
        /// Passing null for small leaves xs, sm and lg unset, so only md fixes the title's width.
        /// </summary>
        private static void AddSection(RenderTreeBuilder builder, int sequence, string title)
        {
            AddItem(builder, sequence, null, 12, item =>
            {
                item.OpenComponent<MudText>(0);
                item.AddAttribute(1, "Typo", Typo.subtitle1);
                item.AddAttribute(2, "Class", SectionClass);
                item.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, title)));
                item.CloseComponent();
            });
        }
    }
}
