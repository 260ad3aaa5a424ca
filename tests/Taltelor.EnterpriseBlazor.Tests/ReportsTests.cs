/*
 * Staff reports, the roles list, the localization page and the mobile header buttons.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Taltelor.EnterpriseBlazor.Enums;
using Taltelor.EnterpriseBlazor.Interfaces;
using Taltelor.EnterpriseBlazor.Pages.POC.Localization;
using Taltelor.EnterpriseBlazor.Pages.POC.ReportingDashboard;
using Taltelor.EnterpriseBlazor.Pages.Roles;
using Taltelor.EnterpriseBlazor.Shared;

namespace Taltelor.EnterpriseBlazor.Tests;

/// <summary>
/// The constructor signs in as the seeded admin before any test renders, so every page here starts
/// with the admin's token. A test that needs another role signs in again over it.
/// </summary>
public class ReportsTests : PortalTestContext
{
    public ReportsTests(ApiFactory api) : base(api)
    {
        // SignInAs answers later session-storage reads of the access token with the admin's token.
        SignInAs("admin@portal.test");
    }

    [Fact]
    public void A_status_report_lists_its_companies_and_prints_them()
    {
        var reports = Render<ReportingView>();
        // The reports index must hold this report link before the report itself is rendered.
        Assert.Contains("/admin/companies/report/6", reports.Markup);

        // The status is passed as the enum's int value. The two seeded certified companies must be
        // listed, and a company in another status must not be.
        var report = Render<ApplicationReportView>(p => p.Add(r => r.CompanyStatus, (int)CompanyStatus.Certified));
        report.WaitForAssertion(() => Assert.Contains("Falcon Offshore Services Ltd", report.Markup));
        Assert.Contains("Harbor Marine Ltd", report.Markup);
        Assert.DoesNotContain("Apex Logistics Ltd", report.Markup);

        // Print hands the file to the triggerFileDownload JS call, and VerifyInvoke checks that
        // the call happened with a first argument containing .csv.
        report.FindAll("button").First(b => b.TextContent.Contains("Print")).Click();
        report.WaitForAssertion(() => Assert.Contains(".csv", JSInterop.VerifyInvoke("triggerFileDownload").Arguments[0] as string));
        // Back must navigate to the reporting view.
        report.WaitForAssertion(() => report.FindAll("button").First(b => b.TextContent.Contains("Back")).Click());
        report.WaitForAssertion(() => Assert.EndsWith("/admin/reporting_view", Services.GetRequiredService<NavigationManager>().Uri));
    }

    [Fact]
    public void The_roles_list_narrows_and_widens_with_the_search()
    {
        var page = Render<RolesVirtualization>();
        // With no filter, the seeded roles fill six rows.
        page.WaitForAssertion(() => Assert.Equal(6, page.FindAll("tbody tr").Count));

        // The list filters on key-up, so Input sets the text and KeyUp fires the handler. Without
        // KeyUp the rows would not change. The text "adm" must leave these two roles, in this
        // order.
        page.Find("input").Input("adm");
        page.Find("input").KeyUp("m");
        page.WaitForAssertion(() => Assert.Equal(new[] { "Super-Admin", "Admin" }, page.FindAll("tbody td").Select(d => d.TextContent)));

        // Cutting the text to one letter, as a Backspace would, widens the list to five rows.
        page.Find("input").Input("a");
        page.Find("input").KeyUp("Backspace");
        page.WaitForAssertion(() => Assert.Equal(5, page.FindAll("tbody tr").Count));

        // Text that no role matches must empty the table body.
        page.Find("input").Input("zzz");
        page.Find("input").KeyUp("z");
        page.WaitForAssertion(() => Assert.Empty(page.FindAll("tbody tr")));
    }

    [Fact]
    public void The_roles_list_shows_the_roles_past_its_first_window_when_scrolled_down()
    {
        // One hundred twenty extra roles make the list longer than the first window that
        // Virtualize renders. The finally block removes them again because every test of the class
        // shares the store.
        var added = Enumerable.Range(1, 120).Select(i => new Taltelor.Api.Data.Role($"Inspector {i}", false, false)).ToList();
        Api.Store.Roles.AddRange(added);
        try
        {
            var page = Render<RolesVirtualization>();
            page.WaitForAssertion(() => Assert.Contains("Super-Admin", page.Find("tbody").TextContent));
            // What the browser reports when the spacer after the first window's rows scrolls into view.
            var spacers = JSInterop.Invocations["Blazor._internal.Virtualize.init"].Last().Arguments[0];
            // Virtualize's JS init receives a DotNetObjectReference, and its Value holds the
            // callbacks. Reflection reaches them because the test has no handle of its own.
            var callbacks = spacers.GetType().GetProperty("Value").GetValue(spacers);
            // The floats are the spacer size, the spacer separation and the container size. A
            // separation of 5300 moves the window far enough to reach the last added role.
            page.InvokeAsync(() => callbacks.GetType().GetMethod("OnSpacerAfterVisible").Invoke(callbacks, new object[] { 0f, 5300f, 100f }));

            // The last row must be the 120th added role and the first seeded role must be gone,
            // which shows the window moved rather than grew.
            page.WaitForAssertion(() => Assert.Equal("Inspector 120", page.FindAll("tbody td").Last().TextContent));
            Assert.DoesNotContain("Super-Admin", page.Find("tbody").TextContent);
        }
        finally
        {
            // Contains compares by reference, so only the roles this test added are removed.
            Api.Store.Roles.RemoveAll(added.Contains);
        }
    }

    [Fact]
    public void The_roles_list_shows_why_the_roles_cannot_be_read()
    {
        // Signing in again as the validator replaces the admin's token for later reads. The API
        // refuses that role, so the alert must say Forbidden and the table must stay empty.
        SignInAs("validator@portal.test");
        var page = Render<RolesVirtualization>();

        page.WaitForAssertion(() => Assert.Contains("Forbidden", page.Find(".mud-alert").TextContent));
        Assert.Empty(page.FindAll("tbody tr"));
    }

    [Fact]
    public void The_localization_page_reads_a_key_through_the_service()
    {
        var page = Render<Resources>();

        // The last tab is the one that reads a key through the localization service.
        page.FindAll(".mud-tab").Last().Click();

        page.WaitForAssertion(() => Assert.Contains("read through the localization service", page.Markup));
    }

    [Fact]
    public void The_mobile_buttons_open_their_links_in_a_new_tab_and_flip_the_toggle()
    {
        var buttons = Render<MobileButtons>();

        // The first button opens a link, and the second argument of the JS open call must be
        // _blank.
        buttons.FindAll("button")[0].Click();
        Assert.Equal("_blank", JSInterop.VerifyInvoke("open").Arguments[1]);
        // The third button flips the toggle, which is read back through the app-state service that
        // the container shares.
        buttons.FindAll("button")[2].Click();

        Assert.True(Services.GetRequiredService<IAppStateManager>().Visible);
    }
}
