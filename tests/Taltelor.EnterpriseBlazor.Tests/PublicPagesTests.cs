/*
 * The public jobs of the landing pages, each through its page and the stand-in API.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Taltelor.EnterpriseBlazor.Pages;
using Taltelor.EnterpriseBlazor.Shared;

namespace Taltelor.EnterpriseBlazor.Tests;

/// <summary>
/// Each test renders a landing page, or one part of it, against the in-process API that the class
/// fixture shares, then checks what the page shows or what the API stored.
/// </summary>
public class PublicPagesTests : PortalTestContext
{
    public PublicPagesTests(ApiFactory api) : base(api)
    {
    }

    [Fact]
    public void Search_lists_matching_companies_from_three_letters()
    {
        var page = Render<Pages.Index>();

        // Fire retries until the input of the latest render takes the event. Two letters must
        // leave the suggestion list empty, and this is checked at once rather than waited for.
        Fire(page, "#certificateInput", e => e.Input("fa"));
        Assert.Empty(page.FindAll(".suggestion-list li"));

        // Three letters start the lookup. The wait covers the API round trip, and the first
        // suggestion must be the seeded company that matches.
        Fire(page, "#certificateInput", e => e.Input("fal"));
        page.WaitForAssertion(() => Assert.Equal("Falcon Offshore Services Ltd", page.Find(".suggestion-list li").TextContent));
    }

    /// <summary>
    /// There is one row for each outcome of the check: an active certificate number, an expired
    /// one, a company name without a certificate, and text that matches nothing.
    /// </summary>
    [Theory]
    [InlineData("OBM-2026-0001", "Active")]
    [InlineData("OBM-2024-0007", "Expired")]
    [InlineData("Granite Construction Ltd", "No Certificate")]
    [InlineData("XYZ-0000", "Company not found")]
    public void Search_shows_the_certificate_check_in_a_dialog(string text, string expected)
    {
        var page = Render<Pages.Index>();

        // Change sets the bound value first and the click then runs the search. Each step goes
        // through Fire, so a re-render between the two cannot leave a stale handler.
        Fire(page, "#certificateInput", e => e.Change(text));
        Fire(page, "#searchButton", e => e.Click());

        // The verdict appears in the dialog provider that the base context renders, not in the
        // page, so the wait and the assertion read Dialogs.
        Dialogs.WaitForAssertion(() => Assert.Contains(expected, Dialogs.Markup));
    }

    [Fact]
    public void Contact_form_refuses_empty_fields_and_sends_a_valid_message()
    {
        var page = Render<Pages.Index>();
        // Both helpers retry inside WaitForAssertion against the latest markup. Send uses Single,
        // so the page must hold exactly one button with that text.
        void Send() => page.WaitForAssertion(() => page.FindAll("button").Single(b => b.TextContent.Contains("Send a request")).Click());
        void Type(int field, string text) => page.WaitForAssertion(() => page.FindAll("#contact input, #contact textarea")[field].Input(text));

        // With every field empty, the validator's empty-field message must appear.
        Send();
        page.WaitForAssertion(() => Assert.Contains("must not be empty", page.Markup));

        // Fields are filled by their position among the contact inputs and textareas:
        // organization, website, email, phone, message. The email ends in .ng, as the validator
        // requires.
        Type(0, "Acme Ltd");
        Type(1, "acme.com.ng");
        Type(2, "info@acme.com.ng");
        Type(3, "08031112222");
        Type(4, "Please call us.");
        Send();

        page.WaitForAssertion(() => Assert.Contains(Api.Store.Messages, m => m.CompanyEmail == "info@acme.com.ng"));
        // After a successful send the form clears, so each contact input has no value attribute or
        // an empty one.
        page.WaitForAssertion(() => Assert.All(page.FindAll("#contact input"), i => Assert.True(string.IsNullOrEmpty(i.GetAttribute("value")))));
    }

    [Fact]
    public void Guidelines_open_from_the_navbar()
    {
        // The layout needs the authentication-state cascade and a Body fragment. The body is plain
        // text because only the navbar link is under test.
        var layout = Render<CascadingAuthenticationState>(p => p.AddChildContent<LandingPageLayout>(l => l.Add(c => c.Body, (RenderFragment)(b => b.AddContent(0, "body")))));

        layout.FindAll("a").Single(a => a.TextContent == "Guidelines").Click();

        Dialogs.WaitForAssertion(() => Assert.Contains("GUIDELINES FOR REGISTRATION", Dialogs.Markup));
    }

    [Fact]
    public void The_applications_donut_names_each_status()
    {
        // The chart is fed two pending companies and one certified company, and its markup must
        // name both statuses.
        var chart = Render<Shared.ChartSamples.BasicDonutChart>(p => p.Add(c => c.Insights, new Application.Shared.Dashboard.AdminDashboardDto { PendingCompanies = 2, CertifiedCompanies = 1 }));

        Assert.Contains("Pending", chart.Markup);
        Assert.Contains("Certified", chart.Markup);
    }

    [Fact]
    public void Terms_and_privacy_policy_show_their_text()
    {
        Assert.Contains("Terms", Render<Terms>().Markup);
        Assert.Contains("Privacy", Render<PrivacyPolicy>().Markup);
    }

    [Fact]
    public void Verify_shows_a_known_certificate_and_refuses_an_unknown_one()
    {
        // DocumentId is passed as a parameter. A known number must show the holder, a validity
        // line and the category text.
        var known = Render<Verify>(p => p.Add(v => v.DocumentId, "OBM-2026-0001"));
        known.WaitForAssertion(() => Assert.Contains("Falcon Offshore Services Ltd", known.Markup));
        Assert.Contains("Valid until", known.Markup);
        Assert.Contains("Offshore", known.Markup);

        // A number the API does not know must end in the not-found message.
        var unknown = Render<Verify>(p => p.Add(v => v.DocumentId, "NOPE"));
        unknown.WaitForAssertion(() => Assert.Contains("Certificate Not Found", unknown.Markup));
    }
}
