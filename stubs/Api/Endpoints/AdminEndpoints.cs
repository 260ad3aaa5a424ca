/*
 * The staff's side of the application lifecycle (Admin/*, AdminClient): company lists by status,
 * state and search, an application's full file, the decisions that move its status (confirm,
 * approve, reject with a remark), assignment, deletion, document verification and the manual
 * upload or removal of a certificate file.
 */
using System.Security.Claims;
using Taltelor.Api.Data;
using Taltelor.Application.Shared.Attachments;
using Taltelor.Application.Shared.Common;
using Taltelor.Application.Shared.Company;

namespace Taltelor.Api.Endpoints;

public static class AdminEndpoints
{
    /// <summary>The status a list asks for by name ("awaiting", "in progress", ...); 0 is every status.</summary>
    public static int StatusOf(string name)
    {
        var key = (name ?? "").Replace(" ", "").Trim().ToLowerInvariant();
        if (key is "" or "all") return 0;
        if (int.TryParse(key, out var number)) return number;
        var index = Array.FindIndex(Store.StatusNames, s => s.Replace(" ", "").ToLowerInvariant() == key);
        return index > 0 ? index : -1;
    }

    /// <summary>The companies a list shows (those submitted or already reviewed once), by status, state and search text, by name.</summary>
    public static List<CompanyDto> CompaniesFor(Store store, GetAllRecordInput input)
    {
        var status = StatusOf(input?.AppStatus);
        return store.Companies
            .Where(c => c.FormStatus >= 7 || c.ActiveStatus != 1)
            .Where(c => status == 0 || c.ActiveStatus == status)
            .Where(c => string.IsNullOrWhiteSpace(input?.State) || string.Equals(c.State, input.State.Trim(), StringComparison.OrdinalIgnoreCase))
            .Where(c => ApplicationSupport.Matches(input?.SearchText, c.CompanyName, c.Email, c.RCNo, c.State, c.ContactPerson))
            .Sorted(input, rows => rows.OrderBy(c => c.CompanyName)).ToList();
    }

    static IResult OnCompany(Store store, int companyId, Func<CompanyDto, IResult> action)
    {
        lock (store.Lock)
        {
            var company = store.Companies.FirstOrDefault(c => c.Id == companyId);
            return company == null ? ApiError.NotFound("No such company.") : action(company);
        }
    }

    public static void MapAdminEndpoints(this RouteGroupBuilder api)
    {
        var admin = api.ApplicationGroup("/Admin");

        admin.MapPost("/GetAllCompanies", (GetAllRecordInput input, Store store) =>
        {
            lock (store.Lock)
                return Results.Ok(CompaniesFor(store, input));
        }).Staff("FPIs");

        // An Approver sees the applications assigned to them and those assigned to no one.
        admin.MapPost("/GetAllCompaniesByUser", (GetAllRecordInput input, Store store, ClaimsPrincipal user) =>
        {
            lock (store.Lock)
            {
                var me = store.UserOf(user);
                return Results.Ok(CompaniesFor(store, input).Where(c => store.ApplicationOf(c.Id).AssignedUserId is null || store.ApplicationOf(c.Id).AssignedUserId == me?.Id).ToList());
            }
        }).Staff();

        admin.MapPost("/GetAllCompaniesForCertificate", (GetAllRecordInput input, Store store) =>
        {
            lock (store.Lock)
                return Results.Ok(CompaniesFor(store, input));
        }).Staff();

        // Also called from the company's own view of its application: a Company user sees only its own.
        admin.MapPost("/GetAllAttachmentsByCompany", (GetAllRecordInput input, Store store, ClaimsPrincipal user) =>
        {
            lock (store.Lock)
            {
                var companyId = user.IsInRole("Company") ? store.CompanyOf(user)?.Id ?? -1 : input.CompanyId;
                return Results.Ok(store.Attachments
                    .Where(a => a.CompanyId == companyId && ApplicationSupport.Matches(input.SearchText, a.DocumentType, a.FileName))
                    .Select(a => new AttachmentDto { Id = a.Id, DocumentType = a.DocumentType, FileUri = a.FileUri, IsVerified = a.IsVerified })
                    .Sorted(input, rows => rows.OrderBy(a => a.Id)).Page(input));
            }
        }).RequireAuthorization();

        admin.MapGet("/GetCompanyForView", (string id, Store store) =>
        {
            lock (store.Lock)
            {
                var company = store.Companies.FirstOrDefault(c => c.UId == id || c.Id.ToString() == id);
                if (company == null)
                    return ApiError.NotFound("No such company.");
                company.BusinessType ??= "";
                return Results.Ok(CompanyEndpoints.ViewOf(store, company));
            }
        }).Staff("FPIs");

        admin.MapGet("/GetPreRequisiteForCompanies", (Store store) =>
        {
            lock (store.Lock)
                return Results.Ok(new CreatePreRequisiteResponse { States = CompanyEndpoints.States(store, store.Nigeria?.Id) });
        }).Staff("FPIs");

        admin.MapGet("/ConfirmCompanyByAdmin", (int activeStatus, int companyId, Store store, ClaimsPrincipal user) => OnCompany(store, companyId, c =>
        {
            if (activeStatus != 7)
                return ApiError.Invalid("activeStatus", "An application is confirmed with status 7 (Confirmed).");
            if (c.ActiveStatus != 1 || c.FormStatus < 7)
                return ApiError.Create(StatusCodes.Status400BadRequest, $"Only a submitted application awaiting confirmation can be confirmed; this one is {Store.StatusNames[c.ActiveStatus]}.");
            store.ChangeStatus(c, 7, store.UserOf(user));
            return Results.Ok($"{c.CompanyName} has been confirmed.");
        })).RequireAuthorization(p => p.RequireRole("Super-Admin", "Admin"));

        // Approve (4) a confirmed application, reject (3) one with a remark, send one back as
        // Pending (2) or mark it In Progress (5).
        admin.MapGet("/UpdateActiveStatus", (int activeStatus, int companyId, string message, Store store, ClaimsPrincipal user) => OnCompany(store, companyId, c =>
        {
            var me = store.UserOf(user);
            message = message?.Trim() ?? "";
            switch (activeStatus)
            {
                case 4 when c.ActiveStatus != 7:
                    return ApiError.Create(StatusCodes.Status400BadRequest, $"Only a confirmed application can be approved; this one is {Store.StatusNames[c.ActiveStatus]}.");
                case 3 when message == "":
                    return ApiError.Invalid("message", "Give the reason for the rejection.");
                case 3 or 2 or 5 when c.ActiveStatus is 3 or 6:
                    return ApiError.Create(StatusCodes.Status400BadRequest, $"The application is already {Store.StatusNames[c.ActiveStatus]}.");
                case 2 or 3 or 4 or 5:
                    break;
                default:
                    return ApiError.Invalid("activeStatus", "The status can be set to 2 (Pending), 3 (Rejected), 4 (Approved) or 5 (In Progress).");
            }
            if (message != "")
                store.AddRemark(c, message, me);
            store.ChangeStatus(c, activeStatus, me);
            return Results.Ok($"{c.CompanyName} is now {Store.StatusNames[activeStatus]}.");
        })).Staff();

        admin.MapGet("/AssignApplication", (int companyId, Store store, ClaimsPrincipal user) => OnCompany(store, companyId, c =>
        {
            var me = store.UserOf(user);
            store.ApplicationOf(c.Id).AssignedUserId = me?.Id;
            store.Record(c.Id, me, $"Application assigned to {me?.FullName}");
            return Results.Ok($"{c.CompanyName} has been assigned to you.");
        })).Staff();

        admin.MapGet("/DeleteCompany", (int id, Store store, ClaimsPrincipal user) => OnCompany(store, id, c =>
        {
            store.Companies.Remove(c);
            store.Certificates.RemoveAll(x => x.CompanyDto?.Id == c.Id);
            store.Shareholders.RemoveAll(x => x.CompanyId == c.Id);
            store.TeamMembers.RemoveAll(x => x.CompanyId == c.Id);
            store.JobHistories.RemoveAll(x => x.CompanyId == c.Id);
            store.Attachments.RemoveAll(x => x.CompanyId == c.Id);
            store.Remarks.RemoveAll(x => x.CompanyId == c.Id);
            store.Applications.Remove(c.Id);
            store.Record(c.Id, store.UserOf(user), $"Company {c.CompanyName} deleted");
            return Results.Ok($"{c.CompanyName} has been deleted.");
        })).RequireAuthorization(p => p.RequireRole("Super-Admin", "Admin"));

        admin.MapGet("/VerifyAttachment", (int id, Store store, ClaimsPrincipal user) =>
        {
            lock (store.Lock)
            {
                var attachment = store.Attachments.FirstOrDefault(a => a.Id == id);
                if (attachment == null)
                    return ApiError.NotFound("No such document.");
                attachment.IsVerified = true;
                store.Record(attachment.CompanyId, store.UserOf(user), $"Document {attachment.DocumentType} verified");
                return Results.Ok($"{attachment.DocumentType} has been verified.");
            }
        }).Staff();

        // A certificate file uploaded by hand stands for an issued certificate.
        admin.MapPost("/UploadCertificateByAdmin", async (HttpRequest request, Store store, ClaimsPrincipal user) =>
        {
            var form = await request.ReadFormAsync();
            if (!int.TryParse(form["CompanyId"], out var companyId))
                return ApiError.Invalid("CompanyId", "CompanyId is required.");
            if (form.Files.Count == 0)
                return ApiError.Invalid("Attachment", "Choose a file to upload.");
            var file = await store.SaveUpload(form);
            return OnCompany(store, companyId, c =>
            {
                var type = string.IsNullOrWhiteSpace(form["DocumentType"]) ? "Registration Certificate" : form["DocumentType"].ToString();
                var certificate = store.IssueCertificate(c, store.NextDocumentId(), DateTime.Today, DateTime.Today.AddYears(Store.CertificateExpiryYears));
                certificate.DocumentType = type;
                certificate.FileName = file.FileName;
                certificate.FileUri = file.Url;
                var me = store.UserOf(user);
                store.Record(c.Id, me, $"{type} {certificate.DocumentId} uploaded");
                if (type != "Other" && c.ActiveStatus != 6)
                    store.ChangeStatus(c, 6, me);
                return Results.Ok($"{type} uploaded for {c.CompanyName}.");
            });
        }).RequireAuthorization(p => p.RequireRole("Super-Admin", "Admin", "Approver", "Validator"));

        admin.MapMethods("/RemoveCertificateByAdmin", new[] { "GET", "DELETE" }, (int id, Store store, ClaimsPrincipal user) =>
        {
            lock (store.Lock)
                return CertificateLifecycleEndpoints.Remove(store, id, store.UserOf(user));
        }).Staff();
    }
}
