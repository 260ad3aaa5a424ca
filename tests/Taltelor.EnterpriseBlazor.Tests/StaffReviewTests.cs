/*
 * The staff's review of applications: the dashboard and its work queue, the lists by status, the
 * application file and its decisions (confirm, approve, reject), documents, remarks and the audit trail.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Radzen.Blazor;
using Taltelor.EnterpriseBlazor.Pages.Customer;
using Taltelor.EnterpriseBlazor.Pages.Customer.ApplicationForm;
using Taltelor.EnterpriseBlazor.Pages.DashboardIndex;
using Taltelor.EnterpriseBlazor.Pages.DashboardIndex.Component;
using Taltelor.EnterpriseBlazor.Pages.POC.Companies;

namespace Taltelor.EnterpriseBlazor.Tests;

/// <summary>
/// Tests sign in as staff or company roles, often change the shared store before rendering, and
/// check both the markup and the store. A change one test makes persists for the later tests of the
/// class.
/// </summary>
public class StaffReviewTests : PortalTestContext
{
    public StaffReviewTests(ApiFactory api) : base(api)
    {
        // Radzen charts measure themselves through Radzen.createChart. Answering every call with a
        // 600 by 300 rectangle gives them a nonzero size to draw their series in.
        JSInterop.Setup<Radzen.Blazor.Rendering.Rect>("Radzen.createChart", _ => true).SetResult(new() { Width = 600, Height = 300 });
    }

    /// <summary>
    /// Path keeps only the route of the current URI, so checks ignore the test host.
    /// </summary>
    private string Path => new Uri(Navigation.Uri).AbsolutePath;

    /// <summary>Signs a seeded user in; the stand-in seeds its application data on the first application request, before a test changes a company.</summary>
    private void SignIn(string email)
    {
        SignInAs(email);
        // Wait blocks until that first application request returns, so the seeding is done before
        // the test touches the store.
        Services.GetRequiredService<HttpClient>().GetAsync("AppNotification/GetUnReadNotifications").Wait();
    }

    /// <summary>
    /// Page wraps any component in the authentication-state cascade that its role checks read.
    /// Without parameters it passes an empty builder.
    /// </summary>
    private IRenderedComponent<CascadingAuthenticationState> Page<T>(Action<ComponentParameterCollectionBuilder<T>> parameters = null) where T : IComponent =>
        Render<CascadingAuthenticationState>(p => p.AddChildContent<T>(parameters ?? (_ => { })));

    /// <summary>
    /// File renders a company's application file, with the company number passed as the string
    /// parameter the page takes.
    /// </summary>
    private IRenderedComponent<CascadingAuthenticationState> File(int company) => Page<ViewCompany>(p => p.Add(x => x.companyId, company.ToString()));

    /// <summary>
    /// Open clicks the file tab whose list item text matches, retrying until that tab is rendered.
    /// </summary>
    private static void Open(IRenderedComponent<CascadingAuthenticationState> page, string tab) =>
        page.WaitForAssertion(() => page.FindAll(".mud-list-item").First(i => i.TextContent.Trim() == tab).Click());

    /// <summary>
    /// Each row pairs a role with the queue its dashboard opens and the categories of its column
    /// series, in order.
    /// </summary>
    [Theory]
    [InlineData("admin@portal.test", "awaiting", "Confirmed,Awaiting,Pending,Rejected,Approved,Certified")]
    [InlineData("superadmin@portal.test", "awaiting", "Confirmed,Awaiting,Pending,Rejected,Approved,Certified")]
    [InlineData("approver@portal.test", "confirmed", "Confirmed,Approved,Rejected,Certified")]
    [InlineData("validator@portal.test", "approved", "Approved,Certified")]
    public void The_dashboard_shows_the_role_s_chart_series_and_work_queue(string email, string queue, string series)
    {
        SignIn(email);

        var page = Page<AdminDashboard>();

        // The categories are joined with commas so that both their order and their count are
        // compared. The pie and the queue are checked in the same render.
        page.WaitForAssertion(() => Assert.Equal(series, string.Join(",", page.FindComponent<RadzenColumnSeries<DataItem>>().Instance.Data.Select(d => d.Category))));
        Assert.Contains(page.FindComponent<RadzenPieSeries<DataItem>>().Instance.Data, d => d.Category == "Offshore");
        Assert.Equal(queue, page.FindComponent<CompaniesForCertificate>().Instance.AppStatus);
    }

    [Fact]
    public void The_dashboard_waits_for_the_sign_in_state_before_its_queue()
    {
        SignIn("validator@portal.test");
        // The cascaded task is still pending when the dashboard renders. The queue can only get
        // its status once the task is completed afterwards, which shows the page waits for the
        // state.
        var state = new TaskCompletionSource<AuthenticationState>();

        var page = Render<AdminDashboard>(p => p.AddCascadingValue(state.Task));
        page.InvokeAsync(async () => state.SetResult(await Services.GetRequiredService<AuthenticationStateProvider>().GetAuthenticationStateAsync()));

        page.WaitForAssertion(() => Assert.Equal("approved", page.FindComponent<CompaniesForCertificate>().Instance.AppStatus));
    }

    [Fact]
    public void A_queue_that_fails_to_load_shows_the_error()
    {
        // With no sign-in the queue's load fails. The alert must show and the loading skeletons
        // must be gone, both in the same render.
        var page = Page<CompaniesForCertificate>(p => p.Add(x => x.AppStatus, "approved"));

        page.WaitForAssertion(() =>
        {
            Assert.NotEmpty(page.FindAll(".mud-alert"));
            Assert.Empty(page.FindAll(".mud-skeleton"));
        });
    }

    [Fact]
    public void The_dashboard_lists_find_a_company_by_its_name()
    {
        SignIn("admin@portal.test");
        (Api.Store.Companies[5].ContactPerson, Api.Store.Companies[5].CEOName) = ("Ada Obi", "Ife Obi");

        // Both lists go through the same steps: the full list first, then a name typed into the
        // toolbar search narrows it to the matching company.
        foreach (var page in new[] { Page<Companies>(), Page<CompaniesForCertificate>(p => p.Add(x => x.AppStatus, "all")) })
        {
            page.WaitForAssertion(() => Assert.Contains("Granite Construction Ltd", page.Markup));
            page.Find(".mud-table-toolbar input").Change("Falcon Offshore");
            page.WaitForAssertion(() => Assert.DoesNotContain("Granite Construction Ltd", page.Markup));
            Assert.Contains("Falcon Offshore Services Ltd", page.Markup);
        }
    }

    [Fact]
    public void The_validator_opens_a_file_from_the_queue()
    {
        SignIn("validator@portal.test");
        var page = Page<AdminDashboard>();

        page.WaitForAssertion(() => Assert.Contains("Delta Power Services Ltd", page.Markup));
        // The queue row's first button must open that company's file, addressed by its UId.
        page.WaitForAssertion(() => page.FindAll("tr").First(r => r.TextContent.Contains("Delta Power Services Ltd")).QuerySelector("button").Click());

        page.WaitForAssertion(() => Assert.Equal("/admin/companies/view/" + Api.Store.Companies[3].UId, Path));
    }

    [Fact]
    public void A_list_shows_its_status_and_is_searched()
    {
        SignIn("admin@portal.test");
        var page = Page<CompaniesList>(p => p.Add(x => x.Status, "certified"));
        page.WaitForAssertion(() => Assert.Contains("Falcon Offshore Services Ltd", page.Markup));
        Assert.DoesNotContain("Granite Construction Ltd", page.Markup);

        // The search reacts to Input here, so no Change event is needed to narrow the list.
        page.Find(".mud-table-toolbar input").Input("falcon");

        page.WaitForAssertion(() => Assert.DoesNotContain("Harbor Marine Ltd", page.Markup));
        Assert.Contains("Falcon Offshore Services Ltd", page.Markup);
    }

    /// <summary>
    /// Each row pairs a role and a list status with the route the page must end on.
    /// </summary>
    [Theory]
    [InlineData("validator@portal.test", "awaiting", "/account/login")]
    [InlineData("approver@portal.test", "awaiting", "/account/login")]
    [InlineData("validator@portal.test", "rejected", "/account/login")]
    [InlineData("company@portal.test", "confirmed", "/account/login")]
    [InlineData("admin@portal.test", "all", "/account/login")]
    [InlineData("approver@portal.test", "rejected", "/")]
    [InlineData("validator@portal.test", "certified", "/")]
    public void A_role_the_status_policy_refuses_is_sent_away(string email, string status, string path)
    {
        SignIn(email);

        var page = Page<CompaniesList>(p => p.Add(x => x.Status, status));

        page.WaitForAssertion(() => Assert.Equal(path, Path));
    }

    [Fact]
    public void The_in_progress_list_shows_its_applications()
    {
        SignIn("validator@portal.test");
        // The store status is set before rendering so that this company falls into the in-progress
        // list.
        Api.Store.Companies[4].ActiveStatus = 5;

        var page = Page<CompaniesList>(p => p.Add(x => x.Status, "InProgress"));

        page.WaitForAssertion(() => Assert.Contains("Evergreen Agro Ltd", page.Markup));
        Assert.Equal("/", Path);
    }

    [Fact]
    public void Admin_deletes_an_application_after_confirming()
    {
        SignIn("admin@portal.test");
        var page = Page<CompaniesList>(p => p.Add(x => x.Status, "certified"));
        page.WaitForAssertion(() => Assert.Contains("Harbor Marine Ltd", page.Markup));

        // The delete button is the last button in the company's row, and it opens a confirmation
        // dialog.
        page.FindAll("tr").First(r => r.TextContent.Contains("Harbor Marine Ltd")).QuerySelectorAll("button").Last().Click();
        Click(Dialogs, ".mud-dialog button", "Delete");

        page.WaitForAssertion(() => Assert.DoesNotContain("Harbor Marine Ltd", page.Markup));
        // The store check uses company id 8 for the company just deleted, so the row must go from
        // the list and from the store.
        Assert.DoesNotContain(Api.Store.Companies, c => c.Id == 8);
    }

    [Fact]
    public void Every_tab_of_the_file_shows_the_company_s_data()
    {
        SignIn("admin@portal.test");
        var page = File(4);
        page.WaitForAssertion(() => Assert.Contains("CEO of Delta Power Services Ltd", page.Markup));

        // Each tab is paired with a text from the seeded data of that company, and every text must
        // appear once its tab is open.
        foreach (var (tab, shown) in new[] { ("Shareholders", "60"), ("Teams", "Technical Director"), ("Job History", "award-letter-1.txt"),
                     ("Documents", "tax-clearance-certificate.txt"), ("Remarks", "Documents checked against the CAC register."), ("Audit Trail", "Application submitted by") })
        {
            Open(page, tab);
            page.WaitForAssertion(() => Assert.Contains(shown, page.Markup));
        }
    }

    [Fact]
    public void Admin_confirms_an_awaiting_application_and_the_list_shows_it()
    {
        SignIn("admin@portal.test");
        // The test pairs File(5) with Companies[4], and sets that company's status before
        // rendering so the file offers Confirm.
        Api.Store.Companies[4].ActiveStatus = 1;
        var page = File(5);

        Click(page, "button", "Confirm");
        Click(Dialogs, ".mud-dialog button", "Submit");

        page.WaitForAssertion(() => Assert.Equal("/admin/applications/confirmed", Path));
        // Submitting the dialog must move the status to 7, and the confirmed list must then show
        // the company.
        Assert.Equal(7, Api.Store.Companies[4].ActiveStatus);
        var list = Page<CompaniesList>(p => p.Add(x => x.Status, "confirmed"));
        list.WaitForAssertion(() => Assert.Contains("Evergreen Agro Ltd", list.Markup));
    }

    [Fact]
    public void Approver_approves_a_confirmed_application()
    {
        SignIn("approver@portal.test");
        var page = File(7);

        Click(page, "button", "Approve");
        Click(Dialogs, ".mud-dialog button", "Approve");

        page.WaitForAssertion(() => Assert.Equal("/admin/applications/approved", Path));
        // Approving must move the status to 4 and land on the approved list.
        Assert.Equal(4, Api.Store.Companies[6].ActiveStatus);
    }

    [Fact]
    public void A_rejection_needs_a_remark_and_the_company_sees_both()
    {
        SignIn("approver@portal.test");
        // The status is set so that the approver is offered Reject for this file.
        Api.Store.Companies[2].ActiveStatus = 7;
        var page = File(3);

        Click(page, "button", "Reject");
        Click(Dialogs, ".mud-dialog button", "Reject");
        // A rejection without a remark is refused in the dialog and must leave the status
        // untouched. Only the second attempt, with a remark, goes through.
        Dialogs.WaitForAssertion(() => Assert.Contains("A remark is required.", Dialogs.Markup));
        Assert.Equal(7, Api.Store.Companies[2].ActiveStatus);
        Dialogs.Find(".mud-dialog textarea").Change("The CAC certificate is unreadable.");
        Click(Dialogs, ".mud-dialog button", "Reject");

        page.WaitForAssertion(() => Assert.Equal("/admin/applications/rejected", Path));
        // Signing in as the company replaces the approver's token. The company's own view must
        // show the Rejected chip, and its Exceptions dialog must show the remark.
        SignIn("company3@portal.test");
        var view = Render<ViewApplication>();
        view.WaitForAssertion(() => Assert.Contains("Rejected", view.Find(".mud-chip").TextContent));
        Click(view, "button", "Exceptions");
        Dialogs.WaitForAssertion(() => Assert.Contains("The CAC certificate is unreadable.", Dialogs.Markup));
    }

    [Fact]
    public void Approver_verifies_a_document()
    {
        SignIn("approver@portal.test");
        var page = File(2);
        Open(page, "Documents");

        // The document row's first button opens the verify dialog.
        page.WaitForAssertion(() => page.FindAll("tr").First(r => r.TextContent.Contains("CPN")).QuerySelector("button").Click());
        Click(Dialogs, ".mud-dialog button", "Verify");

        page.WaitForAssertion(() => Assert.Equal("Verified", page.FindAll("tr").First(r => r.TextContent.Contains("CPN")).QuerySelector(".mud-chip")?.TextContent.Trim()));
        // The row chip must read Verified and the store must mark that attachment verified.
        Assert.True(Api.Store.Attachments.Single(a => a.CompanyId == 2 && a.DocumentType == "CPN").IsVerified);
    }

    [Fact]
    public void A_remark_shows_in_the_history_and_in_the_company_s_exceptions()
    {
        // A Guid makes the remark unique, because other tests of the class add remarks to the same
        // store.
        var text = "Remark " + Guid.NewGuid();
        SignIn("admin@portal.test");
        var page = File(6);
        Open(page, "Remarks");

        page.WaitForAssertion(() => page.Find("textarea").Change(text));
        Click(page, "button", "Save");

        // The saved text must sit in a paper with no textarea, which means it reached the history
        // rather than only the editor.
        page.WaitForAssertion(() => Assert.Contains(page.FindAll(".mud-paper"), p => p.TextContent.Contains(text) && p.QuerySelector("textarea") == null));
        Assert.Contains(Api.Store.Remarks, r => r.Message == text);
        SignIn("company6@portal.test");
        var view = Render<ViewApplication>();
        Click(view, "button", "Exceptions");
        Dialogs.WaitForAssertion(() => Assert.Contains(text, Dialogs.Markup));
    }

    [Fact]
    public void The_audit_trail_lists_each_step_in_order()
    {
        SignIn("admin@portal.test");
        var company = Api.Store.Companies[1];
        var admin = Api.Store.Users.First(u => u.Role == "Admin");
        // The status changes and the remark go straight into the store before rendering, so the
        // trail must list them after the seeded steps.
        Api.Store.ChangeStatus(company, 1, admin);
        Api.Store.ChangeStatus(company, 7, admin);
        Api.Store.AddRemark(company, "Checked " + Guid.NewGuid(), admin);
        var page = File(2);

        Open(page, "Audit Trail");

        page.WaitForAssertion(() => Assert.Contains("from Awaiting to Confirmed", page.Markup));
        var markup = page.Markup;
        var steps = new[] { "Application submitted by", "from Awaiting to Pending", "from Pending to Awaiting", "from Awaiting to Confirmed", "Remark added: Checked" };
        // The positions of the steps in the markup must already be in ascending order.
        Assert.Equal(steps.Select(s => markup.IndexOf(s)).OrderBy(i => i), steps.Select(s => markup.IndexOf(s)));
        // A missing step would give -1, which sorts first and could pass the order check, so
        // missing texts are refused separately.
        Assert.DoesNotContain(-1, steps.Select(s => markup.IndexOf(s)));
    }
}
