/*
 * Dashboards and reports (Dashboard/*, DashboardClient): the staff's counts per status and per
 * service category over a date range, the company's completion per section of its form, the
 * companies in a status and their export as a CSV document served by URL (in place of a PDF).
 */
using System.Security.Claims;
using System.Text;
using Taltelor.Api.Data;
using Taltelor.Application.Shared.Common;
using Taltelor.Application.Shared.Company;
using Taltelor.Application.Shared.Dashboard;
using Taltelor.Application.Shared.ReportingDashboard;

namespace Taltelor.Api.Endpoints;

public static class DashboardEndpoints
{
    public record ExportReply(string FileName, string FileUrl);

    /// <summary>Companies whose application was started within the dates (both days included).</summary>
    static List<CompanyDto> InRange(Store store, GetAllRecordInput input) =>
        store.Companies.Where(c =>
        {
            var on = store.ApplicationOf(c.Id).CreatedOn;
            return (input?.StartDate == null || on >= input.StartDate.Value.Date) && (input?.EndDate == null || on < input.EndDate.Value.Date.AddDays(1));
        }).ToList();

    static List<CompanyDto> InStatus(Store store, int status) =>
        store.Companies.Where(c => status == 0 || c.ActiveStatus == status).OrderBy(c => c.CompanyName).ToList();

    static string Csv(params object[] values) =>
        string.Join(",", values.Select(v => $"\"{(v?.ToString() ?? "").Replace("\"", "\"\"")}\"")) + "\r\n";

    static IResult Export(Store store, string name, StringBuilder csv)
    {
        var file = store.SaveText($"{name}-{DateTime.Now:yyyyMMdd-HHmmss}.csv", csv.ToString(), "text/csv");
        return Results.Ok(new ExportReply(file.FileName, file.Url));
    }

    public static void MapDashboardEndpoints(this RouteGroupBuilder api)
    {
        var dashboard = api.ApplicationGroup("/Dashboard");

        dashboard.MapPost("/GetDashboardInsights", (GetAllRecordInput input, Store store) =>
        {
            lock (store.Lock)
            {
                var companies = InRange(store, input);
                int count(int status) => companies.Count(c => c.ActiveStatus == status);
                return Results.Ok(new AdminDashboardDto
                {
                    AwaitingCompanies = count(1), PendingCompanies = count(2), RejectedCompanies = count(3), ApprovedCompanies = count(4),
                    InProgressCompanies = count(5), CertifiedCompanies = count(6), ConfirmedCompanies = count(7),
                    ServicesCategories = companies
                        .SelectMany(c => (c.ServiceCatgory ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                        .GroupBy(s => s, StringComparer.OrdinalIgnoreCase)
                        .Select(g => new ServiceCategoryCount { ServiceCatgory = g.Key, ServiceCount = g.Count() })
                        .OrderByDescending(s => s.ServiceCount).ThenBy(s => s.ServiceCatgory).ToList(),
                });
            }
        }).Staff();

        // Each section's completion (0..1), and its share of the whole form (a fifth of it when complete).
        dashboard.MapGet("/GetDashboardInsightsForCustomer", (Store store, ClaimsPrincipal user) =>
        {
            lock (store.Lock)
            {
                var c = store.CompanyOf(user);
                if (c == null)
                    return ApiError.NotFound("No company is registered for this user.");
                var general = CompanyEndpoints.GeneralCompletion(c);
                var shares = (double)Math.Min(100m, store.Shareholders.Where(s => s.CompanyId == c.Id).Sum(s => s.SharePercentage)) / 100;
                var teams = store.TeamMembers.Any(t => t.CompanyId == c.Id) ? 1.0 : 0.0;
                var jobs = store.JobHistories.Any(j => j.CompanyId == c.Id) ? 1.0
                    : (c.NewCompanyLetter != null ? 0.5 : 0) + (store.ApplicationOf(c.Id).CacCertificate != null ? 0.5 : 0);
                var documents = CompanyEndpoints.DocumentCompletion(store, c);
                return Results.Ok(new CustomerDashboardDto
                {
                    GeneralInformation = general, ShareHolders = shares, Teams = teams, JobHistories = jobs, Attachments = documents,
                    ComponentGeneralInformation = general / 5, ComponentShareHolders = shares / 5, ComponentTeams = teams / 5,
                    ComponentJobHistories = jobs / 5, ComponentAttachments = documents / 5,
                });
            }
        }).RequireAuthorization();

        dashboard.MapPost("/GetReportsViewInsight", (GetAllRecordInput input, Store store) =>
        {
            lock (store.Lock)
                return Results.Ok(new ReportsViewDto { Companies = InStatus(store, input.CompanyStatus) });
        }).Staff();

        dashboard.MapPost("/ImmediateExportCompaniesToPdf", (GetAllRecordInput input, Store store) =>
        {
            lock (store.Lock)
            {
                var csv = new StringBuilder(Csv("Company", "E-mail", "RC No", "Contact person", "Status"));
                foreach (var c in InStatus(store, input.CompanyStatus))
                    csv.Append(Csv(c.CompanyName, c.Email, c.RCNo, c.ContactPerson, Store.StatusNames[c.ActiveStatus]));
                var name = input.CompanyStatus is > 0 and < 8 ? Store.StatusNames[input.CompanyStatus].Replace(" ", "") : "All";
                return Export(store, $"Companies-{name}", csv);
            }
        }).Staff();

        dashboard.MapPost("/GenerateApplicationStatsPDF", (GetAllRecordInput input, Store store) =>
        {
            lock (store.Lock)
            {
                var companies = InRange(store, input);
                var csv = new StringBuilder(Csv("Status", "Companies"));
                for (var s = 1; s < Store.StatusNames.Length; s++)
                    csv.Append(Csv(Store.StatusNames[s], companies.Count(c => c.ActiveStatus == s)));
                return Export(store, "ApplicationStats", csv);
            }
        }).Staff();

        dashboard.MapPost("/GetHeadlinesData", (Store store) =>
        {
            lock (store.Lock)
                return Results.Ok(new
                {
                    companies = store.Companies.Count,
                    awaiting = store.Companies.Count(c => c.ActiveStatus == 1 && c.FormStatus >= 7),
                    certified = store.Companies.Count(c => c.ActiveStatus == 6),
                    activeCertificates = store.Certificates.Select(store.Shown).Count(c => c.Status == 3),
                });
        }).Staff();

        dashboard.MapGet("/GetDashBoardPreRequisite", (Store store) =>
        {
            lock (store.Lock)
                return Results.Ok(CompanyEndpoints.PreRequisites(store, null));
        }).Staff();
    }
}
