/*
 * The SignalR hub at /Hubs/DataExportHub that the certificate dialog (GenerateCertificate) sends its
 * job to: ExportCertificateToPdf issues a company's first certificate, ExportReissueCertificateToPdf
 * renews an existing one. Each stores the CertificateDto with a generated document (plain text in
 * place of a PDF) and sets the company Certified. The dialog registers no callback and closes right
 * after sending, so the outcome reaches the people concerned as notifications. The browser's
 * WebSocket sends its token as the access_token query value, which the JWT check is told to read.
 */
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.SignalR;
using Taltelor.Api.Data;
using Taltelor.Application.Shared.Certificate;

namespace Taltelor.Api.Endpoints;

[Authorize(Roles = "Super-Admin,Admin,Validator")]
public class DataExportHub(Store store) : Hub
{
    public void ExportCertificateToPdf(CreateOrEditCertificateDto input) => Issue(input, reissue: false);

    public void ExportReissueCertificateToPdf(CreateOrEditCertificateDto input) => Issue(input, reissue: true);

    void Issue(CreateOrEditCertificateDto input, bool reissue)
    {
        var http = Context.GetHttpContext();
        if (http != null)
            store.EnsureApplicationData(http.Request);
        lock (store.Lock)
        {
            var me = store.UserOf(Context.User);
            var existing = reissue ? store.Certificates.FirstOrDefault(c => c.Id == input.Id) : null;
            var company = store.Companies.FirstOrDefault(c => c.Id == (existing?.CompanyDto?.Id ?? input.CompanyId));
            string problem = null;
            var documentId = string.IsNullOrWhiteSpace(input.DocumentId) ? store.NextDocumentId() : input.DocumentId.Trim();
            var issueDate = input.IssueDate ?? DateTime.Today;
            var expiryDate = input.ExpiryDate ?? issueDate.AddYears(Store.CertificateExpiryYears);
            if (company == null || reissue && existing == null)
                problem = "No such company or certificate.";
            else if (!reissue && company.ActiveStatus != 4)
                problem = $"{company.CompanyName} is {Store.StatusNames[company.ActiveStatus]}; only an approved application gets a certificate.";
            else if (store.Certificates.Any(c => c != existing && string.Equals(c.DocumentId, documentId, StringComparison.OrdinalIgnoreCase)))
                problem = $"Certificate number {documentId} is already in use.";
            else if (expiryDate <= issueDate)
                problem = "The expiry date must be after the issue date.";
            if (problem != null)
            {
                if (me != null) store.NotifyUser(me.Id, $"The certificate was not generated: {problem}");
                throw new HubException(problem);
            }
            CertificateDto certificate;
            if (existing != null)
            {
                certificate = existing;
                store.WriteCertificate(certificate, documentId, issueDate, expiryDate);
            }
            else
                certificate = store.IssueCertificate(company, documentId, issueDate, expiryDate);
            store.Record(company.Id, me, $"Certificate {documentId} {(reissue ? "reissued" : "issued")}, valid until {expiryDate:dd MMM yyyy}");
            if (company.ActiveStatus != 6)
                store.ChangeStatus(company, 6, me);
            store.Notify(company.Id, $"Your certificate {documentId} has been {(reissue ? "reissued" : "issued")}; you can download it from your dashboard.");
            if (me != null)
                store.NotifyUser(me.Id, $"Certificate {documentId} for {company.CompanyName} is ready: {certificate.FileUri}");
        }
    }
}

public static class DataExportHubSetup
{
    public static void AddDataExportHub(this WebApplicationBuilder builder)
    {
        builder.Services.AddSignalR();
        builder.Services.PostConfigure<JwtBearerOptions>(JwtBearerDefaults.AuthenticationScheme, options =>
        {
            options.Events ??= new JwtBearerEvents();
            var previous = options.Events.OnMessageReceived;
            options.Events.OnMessageReceived = async context =>
            {
                await previous(context);
                var token = context.Request.Query["access_token"].ToString();
                if (context.Token == null && token != "" && context.HttpContext.Request.Path.StartsWithSegments("/Hubs"))
                    context.Token = token;
            };
        });
    }

    public static void MapDataExportHub(this WebApplication app) => app.MapHub<DataExportHub>("/Hubs/DataExportHub");
}
