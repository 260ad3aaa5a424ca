/*
 * The routes anyone may call: the landing page's insight and contact form (Home), the company
 * search and certificate check (Fpi) and the check of a certificate's document link (Certificate).
 */
using Taltelor.Api.Data;
using Taltelor.Application.Shared.Certificate;
using Taltelor.Application.Shared.Company;
using Taltelor.Application.Shared.Home;

namespace Taltelor.Api.Endpoints;

public static class PublicEndpoints
{
    public static void MapHomeEndpoints(this RouteGroupBuilder api)
    {
        var home = api.MapGroup("/Home");
        home.MapGet("/GetHomeInsight", (Store store) =>
        {
            lock (store.Lock)
                return Results.Ok(new HomeInsightDto
                {
                    CompaniesList = store.Companies.Where(c => c.ActiveStatus == 6).Select(_ => new ApplicationDto()).ToList()
                });
        });
        home.MapPost("/SendMessage", (ContactUs message, Store store) =>
        {
            var missing = new (string Field, string Value)[]
            {
                (nameof(ContactUs.OrganizationName), message.OrganizationName), (nameof(ContactUs.Website), message.Website),
                (nameof(ContactUs.CompanyEmail), message.CompanyEmail), (nameof(ContactUs.PhoneNumber), message.PhoneNumber),
                (nameof(ContactUs.Message), message.Message),
            }.FirstOrDefault(f => string.IsNullOrWhiteSpace(f.Value));
            if (missing.Field != null)
                return ApiError.Invalid(missing.Field, $"{missing.Field} is required.");
            lock (store.Lock)
                store.Messages.Add(message);
            return Results.Ok(true);
        });
    }

    public static void MapFpiEndpoints(this RouteGroupBuilder api)
    {
        var fpi = api.MapGroup("/Fpi");
        fpi.MapGet("/SearchCompany", (string searchTerm, Store store) =>
        {
            lock (store.Lock)
                return Results.Ok(store.Companies
                    .Where(c => c.CompanyName.Contains(searchTerm ?? "", StringComparison.OrdinalIgnoreCase))
                    .OrderBy(c => c.CompanyName).Take(10).ToList());
        });
        // The landing search sends either a certificate number or a company name picked from the
        // suggestions: the newest certificate that matches either is the answer. A company without
        // one comes back with status 0 (no certificate); nothing found is a null reply.
        fpi.MapGet("/VerifyCertificate", (string certificateNo, Store store) =>
        {
            var text = certificateNo?.Trim() ?? "";
            lock (store.Lock)
            {
                var certificate = store.Certificates.LastOrDefault(c =>
                    string.Equals(c.DocumentId, text, StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(c.CompanyName, text, StringComparison.OrdinalIgnoreCase));
                if (certificate != null)
                    return Results.Ok(Store.WithStatus(certificate));
                var company = store.Companies.FirstOrDefault(c => string.Equals(c.CompanyName, text, StringComparison.OrdinalIgnoreCase));
                return Results.Ok(company == null ? null : new CertificateDto { CompanyName = company.CompanyName, CompanyDto = company });
            }
        });
    }

    public static void MapCertificateEndpoints(this RouteGroupBuilder api)
    {
        var certificates = api.MapGroup("/Certificate");
        certificates.MapGet("/VerifyCertificate", (string documentId, Store store) =>
        {
            lock (store.Lock)
            {
                var certificate = store.Certificates.FirstOrDefault(c => string.Equals(c.DocumentId, documentId, StringComparison.OrdinalIgnoreCase));
                if (certificate == null)
                    return Results.Ok((VerifyCertificateResponse)null);
                Store.WithStatus(certificate);
                return Results.Ok(new VerifyCertificateResponse
                {
                    CompanyName = certificate.CompanyName,
                    ServiceCategory = certificate.CompanyDto.ServiceCatgory,
                    Validity = certificate.IsExpired == true
                        ? $"Expired on {certificate.ExpiryDate:dd MMM yyyy}"
                        : $"Valid until {certificate.ExpiryDate:dd MMM yyyy}",
                });
            }
        });
    }
}
