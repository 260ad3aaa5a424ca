/*
 * The signed-in company's application (Companies/*, CompanyClient): general details, shareholders,
 * management team, job history and documents with their uploads, the form's step, review and
 * submission, reapplying and renewal, the dashboard card, and the CPN number check. Each route acts
 * on the company of the signed-in Company user; the form can be changed until it is submitted.
 */
using System.Security.Claims;
using System.Text.RegularExpressions;
using Taltelor.Api.Data;
using Taltelor.Application.Shared.Common;
using Taltelor.Application.Shared.Company;
using Taltelor.Application.Shared.JobHistory;
using Taltelor.Application.Shared.ShareHolder;
using Taltelor.Application.Shared.State;
using Taltelor.Application.Shared.Team;
using Taltelor.Application.Shared.Designation;
using Taltelor.Application.Shared.TechnicalSkill;

namespace Taltelor.Api.Endpoints;

public static class CompanyEndpoints
{
    public record AttachmentItem(Guid Id, string FileName, string FileUri, string DocumentType);

    /// <summary>The active states of a country, by name, from the master data.</summary>
    public static List<StateDto> States(Store store, int? countryId) =>
        store.States.Where(s => s.CountryId == countryId && s.IsActive).OrderBy(s => s.Name)
            .Select(s => new StateDto { Id = s.Id, Name = s.Name, CountryName = store.Countries.FirstOrDefault(c => c.Id == s.CountryId)?.Name, IsActive = s.IsActive, Description = s.Description }).ToList();

    /// <summary>The lists of the application form, from the master data's field sets (a category's ParentId is its business type's Id).</summary>
    public static CreatePreRequisiteResponse PreRequisites(Store store, string email)
    {
        List<DropDownDTO> ValuesOf(int set) => store.FieldValues.Where(v => v.FieldSetId == set)
            .Select(v => new DropDownDTO { Id = v.Id, ParentId = v.ParentId, Text = v.Name, Value = v.Name }).ToList();
        return new CreatePreRequisiteResponse
        {
            Email = email,
            BusinessType = ValuesOf(Store.BusinessTypeSet),
            BusinessCategory = ValuesOf(Store.ServiceCategorySet),
            AnnualRevenue = ValuesOf(Store.AnnualRevenueSet),
            DocumentsType = ValuesOf(Store.DocumentTypeSet),
            States = States(store, store.Nigeria?.Id),
        };
    }

    public static CompanyViewDto ViewOf(Store store, CompanyDto company) => new()
    {
        CompanyDto = company,
        CertificateDto = store.LatestCertificateOf(company.Id),
        ShareHolders = store.Shareholders.Where(s => s.CompanyId == company.Id).Select(s => new ShareHolderDto { CompanyId = s.CompanyId, FullName = s.FullName, SharePercentage = s.SharePercentage, StreetAddress = s.StreetAddress, CountryDto = s.CountryDto }).ToList(),
        Teams = store.TeamMembers.Where(t => t.CompanyId == company.Id).Select(t => new TeamDto { CompanyId = t.CompanyId, FullName = t.FullName, Designation = t.Designation, OtherDesignation = t.OtherDesignation, TechnicalSkills = t.TechnicalSkills, OtherTechnicalSkills = t.OtherTechnicalSkills, PhoneNo = t.PhoneNo, StreetAddress = t.StreetAddress, CountryDto = t.CountryDto }).ToList(),
        JobHistories = store.JobHistories.Where(j => j.CompanyId == company.Id).Select(j => new JobHistoryDto { OrganizationName = j.OrganizationName, OrgDescription = j.OrgDescription, JobTitle = j.JobTitle, JobAmount = j.JobAmount, JobYear = j.JobYear, Status = j.Status, AttachmentId = j.AttachmentId }).ToList(),
        RemarksCount = store.Remarks.Count(r => r.CompanyId == company.Id),
    };

    static void Reach(CompanyDto company, int step) => company.FormStatus = Math.Max(company.FormStatus, step);

    static IResult Saved(string message) => Results.Ok(new CreateCompanyResponse { SuccessMessage = message });

    /// <summary>Runs an action on the signed-in user's company, refusing users without one and changes to a submitted application that is not Pending.</summary>
    static IResult OnCompany(Store store, ClaimsPrincipal user, Func<CompanyDto, User, IResult> action, bool editing = false)
    {
        lock (store.Lock)
        {
            var company = store.CompanyOf(user);
            if (company == null)
                return ApiError.NotFound("No company is registered for this user.");
            if (editing && company.FormStatus >= 7 && company.ActiveStatus != 2)
                return ApiError.Create(StatusCodes.Status400BadRequest, "The application has been submitted and can no longer be changed.");
            return action(company, store.UserOf(user));
        }
    }

    public static void MapCompanyEndpoints(this RouteGroupBuilder api)
    {
        var companies = api.ApplicationGroup("/Companies").RequireAuthorization();

        // A submitted application sent back as Pending opens at step 1 again, to be changed and submitted anew.
        companies.MapGet("/GetGeneralDetail", (Store store, ClaimsPrincipal user) => OnCompany(store, user, (c, _) =>
        {
            var a = store.ApplicationOf(c.Id);
            return Results.Ok(new CreateCompanyDto
            {
                AnnualRevenue = c.AnnualRevenue, AvatarUri = c.AvatarUri, BusinessType = c.BusinessType ?? "", CacCertificate = a.CacCertificate,
                CEOEmail = c.CEOEmail, CEOMobileNo = c.CEOMobileNo, CEOName = c.CEOName, CompanyName = c.CompanyName, ContactMobileNo = c.ContactMobileNo,
                ContactPerson = c.ContactPerson, CountryDto = c.CountryDto, CountryId = a.CountryId ?? c.CountryDto?.Id, Email = c.Email, FormStatus = c.FormStatus >= 7 && c.ActiveStatus == 2 ? 1 : c.FormStatus,
                NewCompanyLetter = c.NewCompanyLetter, OfficeGeoLocation = c.OfficeGeoLocation, Other = c.Other, OtherService = c.OtherService,
                PrimaryContactMobileNo = c.PrimaryContactMobileNo, PrimaryContactPerson = c.PrimaryContactPerson, RCNo = c.RCNo, ServiceCatgory = c.ServiceCatgory ?? "",
                State = c.State, TelephoneNo = c.TelephoneNo, WebsiteAddress = c.WebsiteAddress,
            });
        }));

        companies.MapPost("/AddGeneralDetail", (CreateCompanyDto d, Store store, ClaimsPrincipal user) => OnCompany(store, user, (c, _) =>
        {
            var missing = new (string Field, string Value)[] { (nameof(d.CompanyName), d.CompanyName), (nameof(d.Email), d.Email), (nameof(d.RCNo), d.RCNo) }
                .FirstOrDefault(f => string.IsNullOrWhiteSpace(f.Value));
            if (missing.Field != null)
                return ApiError.Invalid(missing.Field, $"{missing.Field} is required.");
            if (store.Companies.Any(o => o.Id != c.Id && string.Equals(o.RCNo, d.RCNo.Trim(), StringComparison.OrdinalIgnoreCase)))
                return ApiError.Invalid(nameof(d.RCNo), "Another company is registered with this RC number.");
            c.CompanyName = d.CompanyName.Trim(); c.Email = d.Email.Trim(); c.RCNo = d.RCNo.Trim();
            c.AnnualRevenue = d.AnnualRevenue; c.BusinessType = d.BusinessType; c.CEOEmail = d.CEOEmail; c.CEOMobileNo = d.CEOMobileNo; c.CEOName = d.CEOName;
            c.ContactMobileNo = d.ContactMobileNo; c.ContactPerson = d.ContactPerson; c.CountryDto = d.CountryDto ?? c.CountryDto; c.OfficeGeoLocation = d.OfficeGeoLocation;
            c.Other = d.Other; c.OtherService = d.OtherService; c.PrimaryContactMobileNo = d.PrimaryContactMobileNo; c.PrimaryContactPerson = d.PrimaryContactPerson;
            c.ServiceCatgory = d.ServiceCatgory; c.State = d.State; c.TelephoneNo = d.TelephoneNo; c.WebsiteAddress = d.WebsiteAddress;
            store.ApplicationOf(c.Id).CountryId = d.CountryId ?? d.CountryDto?.Id;
            foreach (var certificate in store.Certificates.Where(x => x.CompanyDto?.Id == c.Id))
                certificate.CompanyName = c.CompanyName;
            Reach(c, 2);
            return Saved("General details saved.");
        }, editing: true));

        companies.MapGet("/GetShareholdersDetail", (Store store, ClaimsPrincipal user) => OnCompany(store, user, (c, _) =>
            Results.Ok(store.Shareholders.Where(s => s.CompanyId == c.Id).Select((s, i) => { s.Index = i; return (CreateOrEditShareHolderDto)s; }).ToList())));

        companies.MapPost("/AddShareHolderDetail", (CreateOrEditShareHolderDto d, Store store, ClaimsPrincipal user) => OnCompany(store, user, (c, _) =>
        {
            if (string.IsNullOrWhiteSpace(d.FullName))
                return ApiError.Invalid(nameof(d.FullName), "Full name is required.");
            if (d.SharePercentage <= 0 || d.SharePercentage > 100)
                return ApiError.Invalid(nameof(d.SharePercentage), "Share percentage must be more than 0 and at most 100.");
            if (d.CountryDto == null)
                return ApiError.Invalid(nameof(d.CountryId), "Choose the shareholder's nationality.");
            var rows = store.Shareholders.Where(s => s.CompanyId == c.Id).ToList();
            var row = d.Id == 0 ? null : rows.FirstOrDefault(s => s.Id == d.Id);
            if (d.Id != 0 && row == null)
                return ApiError.NotFound("No such shareholder.");
            var total = rows.Where(s => s != row).Sum(s => s.SharePercentage) + d.SharePercentage;
            if (total > 100)
                return ApiError.Invalid(nameof(d.SharePercentage), $"The shares would total {total} %, more than 100 %.");
            if (row == null)
                store.Shareholders.Add(row = new CompanyShareholder { CompanyId = c.Id, Id = store.NextId() });
            row.FullName = d.FullName.Trim(); row.SharePercentage = d.SharePercentage; row.StreetAddress = d.StreetAddress; row.CountryId = d.CountryId == 0 ? d.CountryDto.Id : d.CountryId;
            row.CountryDto = d.CountryDto; row.IsNigeria = d.IsNigeria; row.NIN = d.NIN; row.PassportNumber = d.PassportNumber; row.PhoneNumber = d.PhoneNumber;
            row.ResidenceNumber = d.ResidenceNumber;
            Reach(c, total == 100 ? 4 : 3);
            return Saved(d.Id == 0 ? "Shareholder added." : "Shareholder updated.");
        }, editing: true));

        companies.MapDelete("/DeleteShareHolder", (int id, Store store, ClaimsPrincipal user) => OnCompany(store, user, (c, _) =>
            store.Shareholders.RemoveAll(s => s.CompanyId == c.Id && s.Id == id) == 0 ? ApiError.NotFound("No such shareholder.") : Results.Ok("Shareholder deleted."), editing: true));

        companies.MapGet("/GetTeamsDetail", (Store store, ClaimsPrincipal user) => OnCompany(store, user, (c, _) =>
            Results.Ok(store.TeamMembers.Where(t => t.CompanyId == c.Id).Select((t, i) => { t.Index = i; return (CreateOrEditTeamDto)t; }).ToList())));

        companies.MapPost("/AddEmployeeDetail", (CreateOrEditTeamDto d, Store store, ClaimsPrincipal user) => OnCompany(store, user, (c, _) =>
        {
            if (string.IsNullOrWhiteSpace(d.FullName))
                return ApiError.Invalid(nameof(d.FullName), "Full name is required.");
            if (string.IsNullOrWhiteSpace(d.Designation))
                return ApiError.Invalid(nameof(d.Designation), "Designation is required.");
            var row = d.Id == 0 ? null : store.TeamMembers.FirstOrDefault(t => t.CompanyId == c.Id && t.Id == d.Id);
            if (d.Id != 0 && row == null)
                return ApiError.NotFound("No such team member.");
            if (row == null)
                store.TeamMembers.Add(row = new CompanyTeamMember { CompanyId = c.Id, Id = store.NextId() });
            row.FullName = d.FullName.Trim(); row.Designation = d.Designation; row.OtherDesignation = d.OtherDesignation ?? ""; row.TechnicalSkills = d.TechnicalSkills ?? "";
            row.OtherTechnicalSkills = d.OtherTechnicalSkills ?? ""; row.PhoneNo = d.PhoneNo; row.StreetAddress = d.StreetAddress; row.CountryId = d.CountryId == 0 ? d.CountryDto?.Id ?? 0 : d.CountryId;
            row.CountryDto = d.CountryDto; row.Experience = d.Experience;
            Reach(c, 5);
            return Saved(d.Id == 0 ? "Team member added." : "Team member updated.");
        }, editing: true));

        companies.MapDelete("/DeleteEmployee", (int id, Store store, ClaimsPrincipal user) => OnCompany(store, user, (c, _) =>
            store.TeamMembers.RemoveAll(t => t.CompanyId == c.Id && t.Id == id) == 0 ? ApiError.NotFound("No such team member.") : Results.Ok("Team member deleted."), editing: true));

        companies.MapGet("/GetJobHistoryDetail", (Store store, ClaimsPrincipal user) => OnCompany(store, user, (c, _) =>
            Results.Ok(store.JobHistories.Where(j => j.CompanyId == c.Id).Select((j, i) => { j.Index = i; return (CreateOrEditJobHistoryDto)j; }).ToList())));

        companies.MapPost("/AddJobHistoryDetailFormData", async (HttpRequest request, Store store, ClaimsPrincipal user) =>
        {
            var form = await request.ReadFormAsync();
            var file = await store.SaveUpload(form);
            return OnCompany(store, user, (c, _) =>
            {
                if (string.IsNullOrWhiteSpace(form["OrganizationName"]))
                    return ApiError.Invalid("OrganizationName", "Organization name is required.");
                if (string.IsNullOrWhiteSpace(form["JobTitle"]))
                    return ApiError.Invalid("JobTitle", "Job title is required.");
                if (!int.TryParse(form["JobYear"], out var year))
                    return ApiError.Invalid("JobYear", "Choose the year of the job.");
                int.TryParse(form["Id"], out var id);
                var row = id == 0 ? null : store.JobHistories.FirstOrDefault(j => j.CompanyId == c.Id && j.Id == id);
                if (id != 0 && row == null)
                    return ApiError.NotFound("No such job.");
                if (row == null && file == null)
                    return ApiError.Invalid("Attachment", "Attach the award or completion letter of the job.");
                if (row == null)
                    store.JobHistories.Add(row = new CompanyJob { CompanyId = c.Id, Id = store.NextId() });
                row.OrganizationName = form["OrganizationName"]; row.OrgDescription = form["OrgDescription"]; row.JobTitle = form["JobTitle"];
                row.JobAmount = ApplicationSupport.ParseAmount(form["JobAmount"]); row.JobYear = year;
                row.Status = form["Status"]; row.IsActive = !string.Equals(form["IsActive"], "False", StringComparison.OrdinalIgnoreCase);
                if (file != null) row.AttachmentId = file.Url;
                Reach(c, 6);
                return Saved(id == 0 ? "Job added." : "Job updated.");
            }, editing: true);
        });

        companies.MapDelete("/DeleteJobHistory", (int id, Store store, ClaimsPrincipal user) => OnCompany(store, user, (c, _) =>
            store.JobHistories.RemoveAll(j => j.CompanyId == c.Id && j.Id == id) == 0 ? ApiError.NotFound("No such job.") : Results.Ok("Job deleted."), editing: true));

        // The two letters of a company too new to have a job history.
        companies.MapPost("/AddJobDetailForNewCompany", (HttpRequest request, Store store, ClaimsPrincipal user) =>
            NewCompanyLetter(request, store, user, (c, url) => c.NewCompanyLetter = url, 5, "Letter of introduction uploaded."));
        companies.MapPost("/AddJobDetailForNewCompanyCacCertificate", (HttpRequest request, Store store, ClaimsPrincipal user) =>
            NewCompanyLetter(request, store, user, (c, url) => store.ApplicationOf(c.Id).CacCertificate = url, 6, "CAC certificate uploaded."));

        companies.MapGet("/GetPreRequisites", (Store store, ClaimsPrincipal user) =>
        {
            lock (store.Lock)
                return Results.Ok(PreRequisites(store, store.CompanyOf(user)?.Email ?? store.UserOf(user)?.Email));
        });
        companies.MapGet("/GetPreRequisitesForTeam", (Store store) =>
        {
            lock (store.Lock)
                return Results.Ok(new AddTeamPreRequisiteResponse
                {
                    Designations = store.Designations.Select(d => new DesignationDto { Id = d.Id, Name = d.Name, Description = d.Description }).ToList(),
                    TechnicalSkills = store.TechnicalSkills.Where(s => s.IsActive).Select(s => new TechnicalSkillDto { Id = s.Id, Name = s.Name, Description = s.Description, IsActive = s.IsActive }).ToList(),
                });
        });
        companies.MapGet("/GetPreRequisitesForJobHistory", () => Results.Ok(new AddJobPreRequisiteResponse
        {
            JobYear = Enumerable.Range(0, 15).Select(i => DateTime.Today.Year - i).Select(y => new DropDownDTO { Id = y, NullableIntValue = y, Text = y.ToString(), Value = y.ToString() }).ToList(),
        }));
        companies.MapGet("/GetStatesByCountry", (int countryId, Store store) =>
        {
            lock (store.Lock)
                return Results.Ok(States(store, countryId));
        });

        companies.MapGet("/GetCompanyForReview", (Store store, ClaimsPrincipal user) => OnCompany(store, user, (c, _) => Results.Ok(ViewOf(store, c))));
        companies.MapGet("/GetCompanyDetailForDbCard", (Store store, ClaimsPrincipal user) => OnCompany(store, user, (c, _) => Results.Ok(ViewOf(store, c))));

        // Submitting the reviewed form: every section must be there; the application then awaits the staff.
        companies.MapGet("/ConfirmReview", (Store store, ClaimsPrincipal user) => OnCompany(store, user, (c, u) =>
        {
            var missing = MissingSections(store, c);
            if (missing.Count > 0)
                return ApiError.Create(StatusCodes.Status400BadRequest, "The application is not complete: " + string.Join(", ", missing) + ".",
                    missing.ToDictionary(m => m, m => new List<string> { $"{m} is not complete." }));
            c.FormStatus = 7;
            store.ApplicationOf(c.Id).SubmittedOn = DateTime.Now;
            store.Record(c.Id, u, "Application submitted");
            if (c.ActiveStatus != 1)
                store.ChangeStatus(c, 1, u);
            else
                store.Notify(c.Id, "Your application was submitted and awaits review.");
            return Saved("Your application has been submitted for review.");
        }, editing: true));

        companies.MapPost("/UploadDocument", async (HttpRequest request, Store store, ClaimsPrincipal user) =>
        {
            var form = await request.ReadFormAsync();
            var type = form["DocumentType"].ToString().Trim();
            if (type == "")
                return ApiError.Invalid("DocumentType", "Choose the document type.");
            if (form.Files.Count == 0)
                return ApiError.Invalid("Attachment", "Choose a file to upload.");
            lock (store.Lock)
            {
                var company = store.CompanyOf(user);
                if (company != null && store.Attachments.Any(a => a.CompanyId == company.Id && a.DocumentType.Equals(type, StringComparison.OrdinalIgnoreCase) && !type.Equals("Other", StringComparison.OrdinalIgnoreCase)))
                    return ApiError.Invalid("DocumentType", $"A document of type {type} has already been uploaded.");
            }
            var file = await store.SaveUpload(form);
            return OnCompany(store, user, (c, _) =>
            {
                store.Attachments.Add(new CompanyAttachment
                {
                    Id = store.NextId(), Guid = Guid.NewGuid(), CompanyId = c.Id, FileName = file.FileName, FileUri = file.Url,
                    DocumentType = type.Equals("Other", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrWhiteSpace(form["AdditionalDocumentType"]) ? $"Other: {form["AdditionalDocumentType"]}" : type,
                    DocumentNo = form["DocumentNo"],
                });
                Reach(c, 6);
                return Results.Ok($"{type} uploaded.");
            }, editing: true);
        });

        companies.MapGet("/GetCompanyAttachments", (Store store, ClaimsPrincipal user) => OnCompany(store, user, (c, _) =>
            Results.Ok(store.Attachments.Where(a => a.CompanyId == c.Id).Select(a => new AttachmentItem(a.Guid, a.FileName, a.FileUri, a.DocumentType)).ToList())));

        companies.MapGet("/DeleteDocument", (Guid id, Store store, ClaimsPrincipal user) => OnCompany(store, user, (c, _) =>
            store.Attachments.RemoveAll(a => a.CompanyId == c.Id && a.Guid == id) == 0 ? ApiError.NotFound("No such document.") : Results.Ok("Document deleted."), editing: true));

        // Renewal of an expired certificate: the company updates its information and applies again.
        companies.MapGet("/UpdateCompanyInformation", (Store store, ClaimsPrincipal user) => OnCompany(store, user, (c, u) =>
        {
            var certificate = store.LatestCertificateOf(c.Id);
            if (certificate == null || certificate.Status != 5)
                return ApiError.Create(StatusCodes.Status400BadRequest, "Only a company whose certificate has expired can apply for renewal.");
            c.FormStatus = 1;
            store.ChangeStatus(c, 2, u);
            return Results.Ok("Update your information and submit the application for renewal.");
        }));

        companies.MapGet("/ReapplyCompany", (int id, Store store, ClaimsPrincipal user) => OnCompany(store, user, (c, u) =>
        {
            if (id != c.Id)
                return ApiError.NotFound("No such application.");
            if (c.ActiveStatus != 3)
                return ApiError.Create(StatusCodes.Status400BadRequest, "Only a rejected application can be submitted again.");
            c.FormStatus = 1;
            store.ChangeStatus(c, 2, u);
            return Results.Ok("You can now change your application and submit it again.");
        }));

        // A review section's "Edit": the form opens at that step again.
        companies.MapPost("/UpdateCompanyFormStatus", async (HttpRequest request, Store store, ClaimsPrincipal user) =>
        {
            var form = await request.ReadFormAsync();
            if (!int.TryParse(form["FormStatus"], out var step) || step < 1 || step > 6)
                return ApiError.Invalid("FormStatus", "FormStatus must be a step from 1 to 6.");
            return OnCompany(store, user, (c, _) =>
            {
                if (!int.TryParse(form["Id"], out var id) || id != c.Id)
                    return ApiError.NotFound("No such application.");
                c.FormStatus = step;
                return Results.Ok($"The form opens at step {step}.");
            }, editing: true);
        });

        api.ApplicationGroup("/CPNVerification").MapGet("/verify", (string regno) =>
            Results.Ok(new CPNResponse { Status = Regex.IsMatch(regno ?? "", @"^(CPN)?[-/ ]?\d{4,}$", RegexOptions.IgnoreCase) ? 1 : 0 }))
            .RequireAuthorization();
    }

    static async Task<IResult> NewCompanyLetter(HttpRequest request, Store store, ClaimsPrincipal user, Action<CompanyDto, string> keep, int step, string message)
    {
        var form = await request.ReadFormAsync();
        if (form.Files.Count == 0)
            return ApiError.Invalid("Attachment", "Choose a file to upload.");
        var file = await store.SaveUpload(form);
        return OnCompany(store, user, (c, _) =>
        {
            keep(c, file.Url);
            Reach(c, step);
            return Results.Ok(message);
        }, editing: true);
    }

    /// <summary>The sections of the form that are not complete yet.</summary>
    public static List<string> MissingSections(Store store, CompanyDto c)
    {
        var missing = new List<string>();
        if (GeneralCompletion(c) < 1) missing.Add("General details");
        if (store.Shareholders.Where(s => s.CompanyId == c.Id).Sum(s => s.SharePercentage) != 100) missing.Add("Shareholders");
        if (!store.TeamMembers.Any(t => t.CompanyId == c.Id)) missing.Add("Management");
        if (!store.JobHistories.Any(j => j.CompanyId == c.Id) && (c.NewCompanyLetter == null || store.ApplicationOf(c.Id).CacCertificate == null)) missing.Add("Job history");
        if (DocumentCompletion(store, c) < 1) missing.Add("Documents");
        return missing;
    }

    public static double GeneralCompletion(CompanyDto c)
    {
        var fields = new[] { c.CompanyName, c.Email, c.RCNo, c.WebsiteAddress, c.BusinessType, c.ServiceCatgory, c.State, c.CEOName, c.CEOEmail, c.CEOMobileNo, c.ContactPerson, c.PrimaryContactPerson, c.PrimaryContactMobileNo };
        return (double)fields.Count(f => !string.IsNullOrWhiteSpace(f)) / fields.Length;
    }

    public static double DocumentCompletion(Store store, CompanyDto c)
    {
        var required = store.RequiredDocumentTypes();
        return required.Count == 0 ? 1 : (double)required.Count(t => store.Attachments.Any(a => a.CompanyId == c.Id && a.DocumentType == t)) / required.Count;
    }
}
