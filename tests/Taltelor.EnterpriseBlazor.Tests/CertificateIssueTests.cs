/*
 * Issuing certificates: the certificates page, the GenerateCertificate dialog sending its job over
 * the stand-in's SignalR hub (served on a real port, as the hub client needs one), and the manual
 * upload of ViewDocuments.
 */
using System.Net;
using Bunit;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Taltelor.EnterpriseBlazor.Pages;
using Taltelor.EnterpriseBlazor.Pages.POC.Certificates;

namespace Taltelor.EnterpriseBlazor.Tests;

/// <summary>
/// HubApiFactory serves the API through Kestrel on a loopback socket, because the SignalR hub
/// client used by the certificate dialog needs a real network address. The tests in this class
/// share one instance through IClassFixture.
/// </summary>
public class HubApiFactory : ApiFactory
{
    /// <summary>
    /// Port 0 lets the operating system pick a free port, so the actual address is only known after
    /// the server has started.
    /// </summary>
    public HubApiFactory() => UseKestrel(o => o.Listen(IPAddress.Loopback, 0));

    public string Address
    {
        get
        {
            // The server is started before the address is read, because the bound addresses are
            // only filled in once Kestrel is listening.
            StartServer();
            // The first bound address is taken as the hub base, for example the loopback address
            // with whatever port the system chose.
            return Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
        }
    }
}

public class CertificateIssueTests : PortalTestContext, IClassFixture<HubApiFactory>
{
    public CertificateIssueTests(HubApiFactory api) : base(api)
    {
        // BaseHubUrl is pointed at this factory's address before any page renders, so the dialog's
        // hub client connects to the same server that holds the store. xUnit builds a new instance
        // for every test, so this runs again even after a test overrides the value.
        Services.GetRequiredService<IConfiguration>()["BaseHubUrl"] = api.Address;
        SignInAs("validator@portal.test");
    }

    private IRenderedComponent<CertificatesIndex> Page(int companyId = 0, string name = null) =>
        Render<CertificatesIndex>(p => p.Add(c => c.companyId, companyId).Add(c => c.companyName, name));

    /// <summary>
    /// The row lookup and button lookup run inside WaitForAssertion because the list loads
    /// asynchronously. First throws until a row with that text and a button with exactly that label
    /// exist, and the throw makes the wait retry.
    /// </summary>
    private void Click(IRenderedComponent<CertificatesIndex> page, string row, string button) =>
        page.WaitForAssertion(() => page.FindAll("tr").First(r => r.TextContent.Contains(row)).QuerySelectorAll("button").First(b => b.TextContent == button).Click());

    /// <summary>Waits until the dialog has set its dates (its Generate button is enabled) and submits its form.</summary>
    private void Generate()
    {
        Ready();
        Dialogs.Find("form").Submit();
    }

    /// <summary>
    /// The submit button stays disabled until the dialog has filled in its dates, so submitting
    /// earlier would do nothing.
    /// </summary>
    private void Ready() => Dialogs.WaitForAssertion(() => Assert.False(Dialogs.Find("button[type=submit]").HasAttribute("disabled")));

    [Fact]
    public void A_validator_generates_the_certificate_of_an_approved_company()
    {
        var company = Api.Store.Companies.Single(c => c.Id == 4);
        var page = Page(4, company.CompanyName);
        page.WaitForAssertion(() => page.FindAll("button").First(b => b.TextContent == "Generate").Click());
        Generate();

        page.WaitForAssertion(() => Assert.Contains(company.CompanyName, page.Find("tbody").TextContent));
        var certificate = Api.Store.Certificates.Single(c => c.CompanyDto.Id == 4);
        // Generating the certificate also changes the company's ActiveStatus, which is read back
        // from the store object rather than from the page.
        Assert.Equal(6, company.ActiveStatus);
        // With the dialog's default dates, expiry falls exactly one year after today. Only the
        // date part is compared, so the time of day is ignored.
        Assert.Equal(DateTime.Today.AddYears(1), certificate.ExpiryDate?.Date);
        // The Verify page finds the certificate by its DocumentId alone, which shows the new
        // record can be looked up publicly.
        var verify = Render<Verify>(p => p.Add(v => v.DocumentId, certificate.DocumentId));
        verify.WaitForAssertion(() => Assert.Contains(company.CompanyName, verify.Markup));
    }

    [Fact]
    public void An_expired_certificate_is_reissued_in_its_place()
    {
        var expired = Api.Store.Certificates.Single(c => c.DocumentId == "OBM-2024-0007");
        var page = Page();
        Click(page, "Harbor Marine Ltd", "Reissue");
        Generate();

        // The expired certificate object itself receives an expiry more than eleven months ahead.
        // This shows reissuing updates the existing record, and the next check confirms company 8
        // still has exactly one certificate.
        page.WaitForAssertion(() => Assert.True(expired.ExpiryDate > DateTime.Today.AddMonths(11)));
        Assert.Single(Api.Store.Certificates, c => c.CompanyDto.Id == 8);
        page.WaitForAssertion(() => Assert.DoesNotContain("Reissue", page.Markup));
    }

    [Fact]
    public void The_list_removes_a_certificate_after_confirming()
    {
        var page = Page();
        Click(page, "OBM-2026-0001", "Remove");
        // Cancelling first shows that the confirmation dialog guards the delete: the certificate
        // is still in the store afterwards.
        Dialogs.WaitForAssertion(() => Dialogs.FindAll("button").First(b => b.TextContent == "Cancel").Click());
        Assert.Contains(Api.Store.Certificates, c => c.DocumentId == "OBM-2026-0001");

        Click(page, "OBM-2026-0001", "Remove");
        Dialogs.WaitForAssertion(() => Dialogs.FindAll("button").First(b => b.TextContent == "Delete").Click());

        page.WaitForAssertion(() => Assert.DoesNotContain("OBM-2026-0001", page.Markup));
        Assert.DoesNotContain(Api.Store.Certificates, c => c.DocumentId == "OBM-2026-0001");
    }

    [Fact]
    public void An_admin_uploads_a_certificate_by_hand_and_removes_it()
    {
        var page = Page(7, "Granite Construction Ltd");
        page.WaitForAssertion(() => page.Find(".bg-light tbody"));
        // UploadFiles passes a small text file through the page's InputFile, just as a browser
        // upload would.
        page.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromText("scanned", "granite.txt"));

        page.WaitForAssertion(() => Assert.Contains("granite.txt", page.Find(".bg-light tbody").TextContent));
        Assert.Contains(Api.Store.Certificates, c => c.CompanyDto.Id == 7 && c.FileName == "granite.txt");
        // The uploaded row is the only one in that table body, so its first button is the remove
        // button.
        page.Find(".bg-light tbody button").Click();
        Dialogs.WaitForAssertion(() => Dialogs.FindAll("button").First(b => b.TextContent == "Delete").Click());

        page.WaitForAssertion(() => Assert.DoesNotContain("granite.txt", page.Find(".bg-light tbody").TextContent));
        Assert.DoesNotContain(Api.Store.Certificates, c => c.CompanyDto.Id == 7);
    }

    [Fact]
    public void Without_the_hub_the_dialog_says_so_and_stores_nothing()
    {
        // Nothing answers at this address, so the dialog's hub connection fails. The override only
        // affects this test's context.
        Services.GetRequiredService<IConfiguration>()["BaseHubUrl"] = "http://127.0.0.1:9";
        var page = Page(4, "Delta Power Services Ltd");
        // The count is taken before generating so the test can show that a failed hub call adds no
        // certificate.
        var before = Api.Store.Certificates.Count;
        page.WaitForAssertion(() => page.FindAll("button").First(b => b.TextContent == "Generate").Click());
        Generate();

        var snackbar = Services.GetRequiredService<ISnackbar>();
        // The wait is on the snackbar service's shown messages rather than on markup, since the
        // failure is reported only as a snackbar.
        Dialogs.WaitForAssertion(() => Assert.Contains(snackbar.ShownSnackbars, s => s.Message == "Certificate Hub is not active."));
        Assert.Equal(before, Api.Store.Certificates.Count);
    }

    [Fact]
    public void The_expiry_date_follows_the_issue_date_by_the_configured_years()
    {
        var page = Page(4, "Delta Power Services Ltd");
        page.WaitForAssertion(() => page.FindAll("button").First(b => b.TextContent == "Generate").Click());
        Ready();

        var pickers = Dialogs.FindComponents<MudDatePicker>();
        // DateChanged is invoked directly on the first picker instead of going through its popup.
        // The expected value on the second picker shows a span of one year, keeping the same day
        // and month.
        pickers[0].InvokeAsync(() => pickers[0].Instance.DateChanged.InvokeAsync(new DateTime(2030, 2, 28)));

        Dialogs.WaitForAssertion(() => Assert.Equal(new DateTime(2031, 2, 28), Dialogs.FindComponents<MudDatePicker>()[1].Instance.Date));
    }
}
