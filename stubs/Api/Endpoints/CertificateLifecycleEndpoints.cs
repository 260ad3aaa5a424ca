/*
 * Certificates after they are issued (Certificate/*, CertificateClient; VerifyCertificate is in
 * PublicEndpoints): the signed-in company's list and its renewal request, the staff's list and
 * removal, and what the certificate dialog needs before it sends the job to DataExportHub.
 */
using System.Security.Claims;
using Taltelor.Api.Data;
using Taltelor.Application.Shared.Certificate;
using Taltelor.Application.Shared.Common;
using Taltelor.Application.Shared.UserSetting;

namespace Taltelor.Api.Endpoints;

public static class CertificateLifecycleEndpoints
{
    static IEnumerable<CertificateDto> Listed(Store store, IEnumerable<CertificateDto> certificates, GetAllRecordInput input) =>
        certificates.Select(store.Shown)
            .Where(c => ApplicationSupport.Matches(input?.SearchText, c.DocumentId, c.CompanyName, c.DocumentType))
            .Sorted(input, rows => rows.OrderByDescending(c => c.IssueDate).ThenByDescending(c => c.Id));

    public static IResult Remove(Store store, int id, User by)
    {
        var certificate = store.Certificates.FirstOrDefault(c => c.Id == id);
        if (certificate == null)
            return ApiError.NotFound("No such certificate.");
        store.Certificates.Remove(certificate);
        store.ReissueRequested.Remove(id);
        var company = certificate.CompanyDto;
        if (company != null)
        {
            store.Record(company.Id, by, $"Certificate {certificate.DocumentId} removed");
            if (company.ActiveStatus == 6 && !store.Certificates.Any(c => c.CompanyDto?.Id == company.Id))
                store.ChangeStatus(company, 4, by);
        }
        return Results.Ok($"Certificate {certificate.DocumentId} has been removed.");
    }

    public static void MapCertificateLifecycleEndpoints(this RouteGroupBuilder api)
    {
        var certificates = api.ApplicationGroup("/Certificate");

        certificates.MapPost("/GetAllCertificatesByCompany", (GetAllRecordInput input, Store store, ClaimsPrincipal user) =>
        {
            lock (store.Lock)
            {
                var company = store.CompanyOf(user);
                if (company == null)
                    return ApiError.NotFound("No company is registered for this user.");
                return Results.Ok(Listed(store, store.Certificates.Where(c => c.CompanyDto?.Id == company.Id), input).Page(input));
            }
        }).RequireAuthorization();

        certificates.MapPost("/GetCertificates", (GetAllRecordInput input, Store store) =>
        {
            lock (store.Lock)
                return Results.Ok(Listed(store, store.Certificates.Where(c => input.CompanyId == 0 || c.CompanyDto?.Id == input.CompanyId), input).Page(input));
        }).Staff();

        certificates.MapDelete("/RemoveCertificate", (int id, Store store, ClaimsPrincipal user) =>
        {
            lock (store.Lock)
                return Remove(store, id, store.UserOf(user));
        }).Staff();

        // The company asks for its expired certificate to be renewed; it shows as Initiated (6) until reissued.
        certificates.MapGet("/ReIssueCertificate", (Store store, ClaimsPrincipal user) =>
        {
            lock (store.Lock)
            {
                var company = store.CompanyOf(user);
                if (company == null)
                    return ApiError.NotFound("No company is registered for this user.");
                var certificate = store.LatestCertificateOf(company.Id);
                if (certificate == null || certificate.Status != 5)
                    return ApiError.Create(StatusCodes.Status400BadRequest, certificate?.Status == 6 ? "The renewal has already been asked for." : "Only an expired certificate can be reissued.");
                store.ReissueRequested.Add(certificate.Id);
                store.Record(company.Id, store.UserOf(user), $"Renewal of certificate {certificate.DocumentId} requested");
                foreach (var staff in store.Users.Where(u => u.Role is "Admin" or "Validator"))
                    store.NotifyUser(staff.Id, $"{company.CompanyName} asks for certificate {certificate.DocumentId} to be reissued.");
                return Results.Ok("Your request to reissue the certificate has been sent.");
            }
        }).RequireAuthorization();

        // The certificate dialog's preview: the company, and the certificate to issue (Id 0 and the
        // next number) or to reissue (its Id and number).
        certificates.MapPost("/ViewCertificateForPdf", (CreateOrEditCertificateDto input, Store store) =>
        {
            lock (store.Lock)
            {
                var existing = input.Id == 0 ? null : store.Certificates.FirstOrDefault(c => c.Id == input.Id);
                if (input.Id != 0 && existing == null)
                    return ApiError.NotFound("No such certificate.");
                var company = store.Companies.FirstOrDefault(c => c.Id == (existing?.CompanyDto?.Id ?? input.CompanyId));
                if (company == null)
                    return ApiError.NotFound("No such company.");
                var certificate = existing != null ? store.Shown(existing) : new CertificateDto
                {
                    Id = 0, UId = Guid.NewGuid().ToString(), DocumentId = store.NextDocumentId(), DocumentType = "Certificate", CompanyName = company.CompanyName,
                    CompanyDto = company, IssueDate = DateTime.Today, ExpiryDate = DateTime.Today.AddYears(Store.CertificateExpiryYears), Status = 1,
                };
                return Results.Ok(new ViewCertificateResponse { CertificateDto = certificate, CompanyDto = company });
            }
        }).RequireAuthorization(p => p.RequireRole("Super-Admin", "Admin", "Validator"));

        // The dialog shows the signature as data:image/png;base64,{FileUrl}, so FileUrl carries the image itself.
        certificates.MapGet("/PreRequisiteForCertificate", (Store store) =>
        {
            lock (store.Lock)
                return Results.Ok(new UserSettingsDto { ExpiryYears = Store.CertificateExpiryYears, FileUrl = Convert.ToBase64String(store.Files["signature"].Bytes) });
        }).RequireAuthorization(p => p.RequireRole("Super-Admin", "Admin", "Validator"));
    }
}
