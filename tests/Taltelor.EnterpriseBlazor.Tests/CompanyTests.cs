/*
 * The signed-in company's jobs: its dashboard, the state of its application, its certificates and
 * their renewal, announcements and notifications. Companies 2-8 each have their own Company user
 * (company{id}@portal.test) in the stand-in's seed.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Radzen.Blazor;
using Taltelor.EnterpriseBlazor.Interfaces;
using Taltelor.Api.Data;
using Taltelor.EnterpriseBlazor.Pages.AppNotification;
using Taltelor.EnterpriseBlazor.Pages.Customer;
using Taltelor.EnterpriseBlazor.Pages.Customer.ApplicationForm;
using Taltelor.EnterpriseBlazor.Pages.Customer.Certificates;
using Taltelor.EnterpriseBlazor.Pages.POC.Announcements;
using Taltelor.EnterpriseBlazor.Services;

namespace Taltelor.EnterpriseBlazor.Tests;

public class CompanyTests : PortalTestContext
{
    public CompanyTests(ApiFactory api) : base(api)
    {
    }

    private static string Company(int id) => id == 1 ? "company@portal.test" : $"company{id}@portal.test";

    [Fact]
    public void The_dashboard_shows_completion_the_company_card_and_announcements()
    {
        SignInAs(Company(6));
        // Radzen charts call createChart through JS interop. Answering with a 600 by 300 rectangle
        // lets the bar chart render under bUnit without a browser.
        JSInterop.Setup<Radzen.Blazor.Rendering.Rect>("Radzen.createChart", _ => true).SetResult(new() { Width = 600, Height = 300 });

        var page = Render<CustomerDashboard>();

        // Each of the five bars must carry the value 1.0. The whole sequence is compared, so a
        // missing or extra bar also fails.
        page.WaitForAssertion(() => Assert.Equal(Enumerable.Repeat(1.0, 5), page.FindComponent<RadzenBarSeries<DataItem>>().Instance.Data.Select(d => d.Value)));
        // Single requires exactly one Download link. Its href must end with the certificate's
        // document number plus .txt.
        page.WaitForAssertion(() => Assert.EndsWith("OBM-2026-0001.txt", page.FindAll("a").Single(a => a.TextContent.Contains("Download")).GetAttribute("href")));
        page.WaitForAssertion(() => Assert.Contains("New document requirements", page.Markup));
    }

    /// <summary>
    /// Each row signs in a different company and expects that company's certificate state text,
    /// plus a link or button labelled with the matching action.
    /// </summary>
    [Theory]
    [InlineData(1, "No Certificate", "Apply")]
    [InlineData(6, "Active", "Download")]
    [InlineData(8, "Expired", "Reissue")]
    public void The_company_card_follows_the_certificate_state(int company, string state, string action)
    {
        SignInAs(Company(company));

        var card = Render<CompanyCard>();

        card.WaitForAssertion(() => Assert.Contains(state, card.Markup));
        // The label is trimmed because the rendered text of links and buttons can carry
        // surrounding whitespace.
        Assert.Contains(card.FindAll("a, button"), b => b.TextContent.Trim() == action);
    }

    [Fact]
    public void The_application_view_shows_status_tabs_and_the_staff_remarks()
    {
        SignInAs(Company(6));

        var page = Render<ViewApplication>();

        page.WaitForAssertion(() => Assert.Contains("Certified", page.Find(".mud-chip").TextContent));
        foreach (var tab in new[] { "Logo", "Shareholding", "Management", "Jobs History", "Documents" })
            Assert.Contains(page.FindAll(".mud-tab"), t => t.TextContent.Contains(tab));
        // Exactly one button mentions Exceptions, and clicking it opens a dialog showing the staff
        // remark.
        page.FindAll("button").Single(b => b.TextContent.Contains("Exceptions")).Click();
        Dialogs.WaitForAssertion(() => Assert.Contains("Documents checked against the CAC register.", Dialogs.Markup));
    }

    [Theory]
    [InlineData(2, "Edit")]
    [InlineData(3, "Reapply")]
    public void Edit_when_pending_and_reapply_when_rejected_open_the_form(int company, string action)
    {
        SignInAs(Company(company));
        var page = Render<ViewApplication>();

        page.WaitForAssertion(() => page.FindAll("button").Single(b => b.TextContent.Trim() == action).Click());

        // Only the path is compared, because Navigation.Uri is absolute and includes the base
        // address.
        page.WaitForAssertion(() => Assert.Equal("/cs/application/create", new Uri(Navigation.Uri).AbsolutePath));
        // The store's company list is indexed by id minus one here, so company 2 is read at index
        // 1.
        Assert.Equal(2, Api.Store.Companies[company - 1].ActiveStatus);
        var form = Render<CreateApplication>();
        // Navigation in bUnit does not render the target page, so CreateApplication is rendered on
        // its own to check it opens at its first step.
        form.WaitForAssertion(() => Assert.Equal(1, form.Instance.CurrentOpen)); // the form's first step, once loaded
    }

    [Fact]
    public void Certificates_are_listed_with_a_download_link_and_searched()
    {
        SignInAs(Company(6));
        var page = Render<Certificates>();

        page.WaitForAssertion(() => Assert.Contains("OBM-2026-0001", page.Markup));
        Assert.EndsWith("OBM-2026-0001.txt", page.FindAll("a").Single(a => a.TextContent.Contains("Download")).GetAttribute("href"));

        // Input fires the search on each change, and a number that matches nothing must leave only
        // the empty-state text.
        page.Find("input").Input("no such number");
        page.WaitForAssertion(() => Assert.Contains("No Certificates", page.Markup));
        Assert.DoesNotContain("OBM-2026-0001", page.Markup);
    }

    [Fact]
    public void An_expired_certificate_is_renewed_through_the_form()
    {
        SignInAs(Company(8));
        var page = Render<ReissueCertificate>();

        page.WaitForAssertion(() => page.FindAll("button").Single(b => b.TextContent.Contains("Renew Certificate")).Click());

        page.WaitForAssertion(() => Assert.Equal("/cs/application/create", new Uri(Navigation.Uri).AbsolutePath));
        // Index 7 is company 8 under the id-minus-one layout. Renewing changes both its
        // ActiveStatus and its FormStatus.
        Assert.Equal(2, Api.Store.Companies[7].ActiveStatus);
        Assert.Equal(1, Api.Store.Companies[7].FormStatus);
    }

    [Theory]
    [InlineData(6, "You already have an active certificate")]
    [InlineData(1, "Renew Certificate")]
    public void Without_an_expired_certificate_renewal_is_refused(int company, string shown)
    {
        SignInAs(Company(company));

        var page = Render<ReissueCertificate>();

        page.WaitForAssertion(() => Assert.Contains(shown, page.Markup));
        Assert.True(page.FindAll("button").Single(b => b.TextContent.Contains("Renew Certificate")).HasAttribute("disabled"));
    }

    [Fact]
    public void The_application_view_and_the_dashboard_updates_show_the_API_refusal()
    {
        Refused<ViewApplication>();
        // The dashboard announcements panel must fall back to its empty text when the API refuses.
        Assert.Contains("No Announcements", Refused<ApplicantAnnouncements>().Markup);
    }

    [Fact]
    public void Announcements_show_only_the_active_ones_in_their_date_window()
    {
        SignInAs(Company(1));

        var page = Render<UserAnnouncement>();

        page.WaitForAssertion(() => Assert.Contains("Certificate renewals now open", page.Markup));
        Assert.Contains("New document requirements", page.Markup);
        // Announcement links are rendered as absolute hrefs built from the portal's base address.
        Assert.Contains(page.FindAll("a"), a => a.GetAttribute("href") == "http://127.0.0.1:5000/cs/certificates");
        // The next three seeded announcements must be filtered out, even though the two before
        // them are shown.
        Assert.DoesNotContain("Portal maintenance", page.Markup);
        Assert.DoesNotContain("Stakeholders", page.Markup);
        Assert.DoesNotContain("Draft: fee review", page.Markup);
    }

    /// <summary>
    /// Notify picks the first user of the company, adds a notice through the store, and returns the
    /// last notification in the list. This assumes NotifyUser appends and that nothing else is
    /// added in between.
    /// </summary>
    private UserNotification Notify(int company, string text)
    {
        var user = Api.Store.Users.First(u => u.CompanyId == company);
        Api.Store.NotifyUser(user.Id, text);
        return Api.Store.AppNotifications.Last();
    }

    [Fact]
    public void A_company_marks_one_notification_read_and_then_all()
    {
        SignInAs(Company(4));
        // A Guid keeps each notice's text unique, so the Single row lookups cannot match notices
        // left by other tests in the shared store.
        var first = Notify(4, "First notice " + Guid.NewGuid());
        var second = Notify(4, "Second notice " + Guid.NewGuid());
        var page = Render<CompanyNotifications>();
        page.WaitForAssertion(() => Assert.Contains(first.Data, page.Markup));

        page.FindAll("tr").Single(r => r.TextContent.Contains(first.Data)).QuerySelector("button").Click();

        page.WaitForAssertion(() => Assert.True(page.FindAll("tr").Single(r => r.TextContent.Contains(first.Data)).QuerySelector("button").HasAttribute("disabled")));
        // Both states are compared as one tuple: the first notice becomes read (1) while the
        // second stays unread (0).
        Assert.Equal((1, 0), (first.State, second.State));
        Assert.True(Services.GetRequiredService<IAppStateManager>().Visible);
        Assert.False(page.FindAll("tr").Single(r => r.TextContent.Contains(second.Data)).QuerySelector("button").HasAttribute("disabled"));

        // Ticking the header checkbox selects every row, which the bulk Mark as read all button
        // relies on.
        page.Find("thead input").Change(true);
        page.WaitForAssertion(() => page.FindAll("button").Single(b => b.TextContent.Contains("Mark as read all")).Click());
        page.WaitForAssertion(() => Assert.Equal(1, second.State));
        // After the bulk action, no notification of that company's first user may still have state
        // 0.
        Assert.DoesNotContain(Api.Store.AppNotifications, n => n.UserId == Api.Store.Users.First(u => u.CompanyId == 4).Id && n.State == 0);
    }

    [Fact]
    public void A_notification_opened_by_its_id_is_marked_read()
    {
        SignInAs(Company(5));
        var notice = Notify(5, "Opened notice " + Guid.NewGuid());

        // Opening the page with an Id, passed as a string, marks that notice read without any
        // click.
        var page = Render<AppNotificationIndex>(p => p.Add(x => x.Id, notice.Id.ToString()));

        page.WaitForAssertion(() => Assert.Equal(1, notice.State));
        page.WaitForAssertion(() => Assert.Contains(notice.Data, page.Markup));
    }

    [Fact]
    public void A_notification_is_deleted_after_confirming()
    {
        SignInAs(Company(5));
        var notice = Notify(5, "Deleted notice " + Guid.NewGuid());
        var page = Render<AppNotificationIndex>();
        page.WaitForAssertion(() => Assert.Contains(notice.Data, page.Markup));

        page.FindAll("tr").Single(r => r.TextContent.Contains(notice.Data)).QuerySelector("button").Click();
        // The search is limited to .mud-dialog so it matches the confirmation's Delete button and
        // not a button in the table row.
        Dialogs.WaitForAssertion(() => Dialogs.FindAll(".mud-dialog button").Single(b => b.TextContent.Contains("Delete")).Click());

        page.WaitForAssertion(() => Assert.DoesNotContain(notice.Data, page.Markup));
        Assert.DoesNotContain(notice, Api.Store.AppNotifications);
    }
}
