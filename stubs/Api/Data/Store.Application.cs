/*
 * The stand-in's application data: what each company filled in (shareholders, team, job history,
 * documents), the files uploaded or generated (served back at /files/{id}/{fileName}), remarks,
 * notifications and the audit trail, and the status changes that record both. Seeded on the first
 * request, when the address that file links need is known.
 */
using System.Text;
using Taltelor.Application.Shared.AppNotification;
using Taltelor.Application.Shared.Certificate;
using Taltelor.Application.Shared.Company;
using Taltelor.Application.Shared.ShareHolder;
using Taltelor.Application.Shared.Team;
using Taltelor.Application.Shared.JobHistory;
using Taltelor.Api.Endpoints;

namespace Taltelor.Api.Data;

public partial class Store
{
    public static readonly string[] StatusNames = { "", "Awaiting", "Pending", "Rejected", "Approved", "In Progress", "Certified", "Confirmed" };
    public const int CertificateExpiryYears = 1;

    public Dictionary<int, CompanyApplication> Applications { get; } = new();
    public List<CompanyShareholder> Shareholders { get; } = new();
    public List<CompanyTeamMember> TeamMembers { get; } = new();
    public List<CompanyJob> JobHistories { get; } = new();
    public List<CompanyAttachment> Attachments { get; } = new();
    public Dictionary<string, StoredFile> Files { get; } = new();
    public List<CompanyRemark> Remarks { get; } = new();
    public List<UserNotification> AppNotifications { get; } = new();
    public List<AuditEntry> AuditTrail { get; } = new();
    public HashSet<int> ReissueRequested { get; } = new();
    public string FileBase { get; private set; }
    private int nextId = 1;

    public int NextId() => nextId++;

    public CompanyApplication ApplicationOf(int companyId)
    {
        if (!Applications.TryGetValue(companyId, out var application))
            Applications[companyId] = application = new CompanyApplication { CreatedOn = DateTime.Now };
        return application;
    }

    public StoredFile SaveFile(string fileName, string contentType, byte[] bytes)
    {
        fileName = Path.GetFileName(string.IsNullOrWhiteSpace(fileName) ? "file" : fileName);
        var file = new StoredFile { Id = Guid.NewGuid().ToString("N"), FileName = fileName, ContentType = contentType ?? "application/octet-stream", Bytes = bytes };
        file.Url = $"{FileBase}/files/{file.Id}/{Uri.EscapeDataString(fileName)}";
        Files[file.Id] = file;
        return file;
    }

    public StoredFile SaveText(string fileName, string text, string contentType = "text/plain") =>
        SaveFile(fileName, contentType + "; charset=utf-8", Encoding.UTF8.GetBytes(text));

    /// <summary>A certificate as the portal shows it: Initiated (6) while a renewal is asked for, else by its dates.</summary>
    public CertificateDto Shown(CertificateDto certificate)
    {
        if (certificate == null) return null;
        WithStatus(certificate);
        if (ReissueRequested.Contains(certificate.Id)) certificate.Status = 6;
        return certificate;
    }

    public CertificateDto LatestCertificateOf(int companyId) =>
        Shown(Certificates.Where(c => c.CompanyDto?.Id == companyId).OrderByDescending(c => c.IssueDate).ThenByDescending(c => c.Id).FirstOrDefault());

    public CertificateDto IssueCertificate(CompanyDto company, string documentId, DateTime issueDate, DateTime expiryDate)
    {
        var certificate = new CertificateDto
        {
            Id = Certificates.Count == 0 ? 1 : Certificates.Max(c => c.Id) + 1,
            UId = Guid.NewGuid().ToString(), DocumentType = "Certificate", CompanyName = company.CompanyName, CompanyDto = company,
        };
        Certificates.Add(certificate);
        WriteCertificate(certificate, documentId, issueDate, expiryDate);
        return certificate;
    }

    /// <summary>Sets a certificate's number and dates and generates its document (plain text, in place of a PDF).</summary>
    public void WriteCertificate(CertificateDto certificate, string documentId, DateTime issueDate, DateTime expiryDate)
    {
        certificate.DocumentId = documentId;
        certificate.IssueDate = issueDate;
        certificate.ExpiryDate = expiryDate;
        certificate.CreatedDate = DateTime.Now;
        var company = certificate.CompanyDto;
        var file = SaveText($"{documentId}.txt",
            $"CERTIFICATE OF REGISTRATION\r\n\r\nCertificate number: {documentId}\r\nCompany: {company.CompanyName}\r\nRC number: {company.RCNo}\r\n" +
            $"Service category: {company.ServiceCatgory}\r\nState: {company.State}\r\nIssued: {issueDate:dd MMM yyyy}\r\nValid until: {expiryDate:dd MMM yyyy}\r\n");
        certificate.FileName = file.FileName;
        certificate.FileUri = file.Url;
        ReissueRequested.Remove(certificate.Id);
    }

    public string NextDocumentId()
    {
        for (var n = Certificates.Count + 1; ; n++)
        {
            var id = $"OBM-{DateTime.Today.Year}-{n:D4}";
            if (!Certificates.Any(c => c.DocumentId == id)) return id;
        }
    }

    /// <summary>Moves a company to a status, recording it in the audit trail and telling the company's users.</summary>
    public void ChangeStatus(CompanyDto company, int status, User by)
    {
        var from = company.ActiveStatus;
        company.ActiveStatus = status;
        Record(company.Id, by, $"Application status changed from {StatusNames[from]} to {StatusNames[status]}");
        Notify(company.Id, $"Your application status is now {StatusNames[status]}.");
    }

    public CompanyRemark AddRemark(CompanyDto company, string message, User by)
    {
        var remark = new CompanyRemark { Id = NextId(), CompanyId = company.Id, Message = message, CreatedOn = DateTime.Now, LastUpdated = DateTime.Now, UserId = by?.Id ?? 0 };
        Remarks.Add(remark);
        Record(company.Id, by, $"Remark added: {message}");
        Notify(company.Id, $"A new remark was added to your application: {message}");
        return remark;
    }

    public void Record(int companyId, User by, string what) =>
        AuditTrail.Add(new AuditEntry { Id = NextId(), CompanyId = companyId, CreateOn = DateTime.Now, Data = $"{what} by {by?.FullName ?? "the system"}" });

    public void Notify(int companyId, string text)
    {
        foreach (var user in Users.Where(u => u.CompanyId == companyId))
            NotifyUser(user.Id, text);
    }

    public void NotifyUser(int userId, string text) =>
        AppNotifications.Add(new UserNotification { UserId = userId, Id = NextId(), Data = text, CreateOn = DateTime.Now, State = 0 });

    /// <summary>Seeds the application data once, on the first request (which gives the file links their address).</summary>
    public void EnsureApplicationData(HttpRequest request)
    {
        lock (Lock)
        {
            if (FileBase != null) return;
            FileBase = $"{request.Scheme}://{request.Host}";
            FileFor("signature", SaveFile("signature.png", "image/png", Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAHgAAAAwCAAAAAD/BOEPAAAAxElEQVR42u3XWQ6DMAwE0DmE73/VVnxUjYKJ1wakjv9YMk9hi8HrpgJhwoT/GZaj9sPyqb2wjLUR/nppGVlX3/gtPEspGXU3J6PBTcnocDMyWtyEjB43LqPJDcvocqMy2tygDP+onjM0eD3MMx874gKW6nW0IhTYmLT3/i0TxmNwNRWBFWiRIIunWr/goZXvKmDaC/uc6FqvB4j9Ho8dTa65OQeI7wMiU9VaMj0A9shyNxj9ZJbaZjOAvzCECRMmTPh58BufQkxUJDOVdAAAAABJRU5ErkJggg==")));
            var staff = Users.FirstOrDefault(u => u.Role == "Admin");
            var names = new[] { "Adaeze Okafor", "Bello Musa", "Chinedu Eze", "Folake Adeyemi", "Ibrahim Sani", "Ngozi Obi" };
            var nigeria = Nigeria == null ? null : CommonEndpoints.CountryDtoOf(request, Nigeria);
            var nigeriaId = nigeria?.Id ?? 0;
            var revenue = FieldValues.Where(v => v.FieldSetId == AnnualRevenueSet).Select(v => v.Name).ToList();
            foreach (var company in Companies)
            {
                var id = company.Id;
                var application = ApplicationOf(id);
                application.CreatedOn = DateTime.Today.AddDays(-10 * id);
                if (id == 1)
                {
                    // The signed-in company's own application is only begun: the user fills it in.
                    company.FormStatus = 1;
                    application.CreatedOn = DateTime.Today;
                    continue;
                }
                company.CountryDto = nigeria;
                application.CountryId = nigeria?.Id;
                company.AnnualRevenue ??= revenue.ElementAtOrDefault(id % Math.Max(revenue.Count, 1));
                company.ContactMobileNo ??= company.TelephoneNo;
                company.ContactNationality ??= "Nigerian";
                company.CEOEmail ??= $"ceo@{company.Email.Split('@')[1]}";
                company.CEOMobileNo ??= $"0805000000{id}";
                company.PrimaryContactPerson ??= company.ContactPerson;
                company.PrimaryContactMobileNo ??= company.TelephoneNo;
                company.OfficeGeoLocation ??= $"{company.State}, Nigeria";
                company.OtherService ??= "";
                var a = names[id % names.Length];
                var b = names[(id + 2) % names.Length];
                Shareholders.Add(new CompanyShareholder { CompanyId = id, Id = NextId(), FullName = a, SharePercentage = 60, StreetAddress = $"{id} Marina Road, Lagos", CountryId = nigeriaId, CountryDto = nigeria, IsNigeria = true, NIN = $"1234567890{id}", PhoneNumber = $"0806000000{id}" });
                Shareholders.Add(new CompanyShareholder { CompanyId = id, Id = NextId(), FullName = b, SharePercentage = 40, StreetAddress = $"{id} Broad Street, Lagos", CountryId = nigeriaId, CountryDto = nigeria, IsNigeria = true, NIN = $"2234567890{id}", PhoneNumber = $"0807000000{id}" });
                TeamMembers.Add(new CompanyTeamMember { CompanyId = id, Id = NextId(), FullName = a, Designation = "Managing Director", TechnicalSkills = "Project Management,Logistics", OtherTechnicalSkills = "", OtherDesignation = "", PhoneNo = $"0806000000{id}", StreetAddress = $"{id} Marina Road, Lagos", Experience = "15", CountryId = nigeriaId, CountryDto = nigeria });
                TeamMembers.Add(new CompanyTeamMember { CompanyId = id, Id = NextId(), FullName = names[(id + 4) % names.Length], Designation = "Technical Director", TechnicalSkills = "Mechanical Engineering,Health Safety and Environment", OtherTechnicalSkills = "", OtherDesignation = "", PhoneNo = $"0808000000{id}", StreetAddress = $"{id} Aba Road, Port Harcourt", Experience = "10", CountryId = nigeriaId, CountryDto = nigeria });
                for (var j = 1; j <= 2; j++)
                {
                    var letter = SaveText($"award-letter-{j}.txt", $"Letter of award\r\n{company.CompanyName}\r\nContract {id}-{j}\r\n");
                    JobHistories.Add(new CompanyJob { CompanyId = id, Id = NextId(), OrganizationName = j == 1 ? "Nigerian Ports Authority" : "Lagos State Government", OrgDescription = "Public sector client", JobTitle = $"{company.ServiceCatgory} contract {j}", JobAmount = 25_000_000m * j, JobYear = DateTime.Today.Year - j, Status = j == 1 ? "Completed" : "Ongoing", AttachmentId = letter.Url, IsActive = true });
                }
                foreach (var type in RequiredDocumentTypes())
                {
                    var file = SaveText($"{type.Replace(' ', '-').ToLowerInvariant()}.txt", $"{type}\r\n{company.CompanyName}\r\n{company.RCNo}\r\n");
                    Attachments.Add(new CompanyAttachment { Id = NextId(), Guid = Guid.NewGuid(), CompanyId = id, DocumentType = type, DocumentNo = type == "CPN" ? $"CPN-{10000 + id}" : "", FileName = file.FileName, FileUri = file.Url, IsVerified = company.ActiveStatus is 4 or 6 or 7 });
                }
                var created = application.CreatedOn;
                AuditTrail.Add(new AuditEntry { Id = NextId(), CompanyId = id, CreateOn = created, Data = "Application submitted by " + company.ContactPerson });
                if (company.ActiveStatus != 1)
                    AuditTrail.Add(new AuditEntry { Id = NextId(), CompanyId = id, CreateOn = created.AddDays(2), Data = $"Application status changed from Awaiting to {StatusNames[company.ActiveStatus]} by {staff?.FullName}" });
                var remark = company.ActiveStatus switch
                {
                    3 => "The tax clearance certificate has expired; please upload a current one.",
                    2 => "Please add the CAC registration details of the second shareholder.",
                    _ => "Documents checked against the CAC register.",
                };
                Remarks.Add(new CompanyRemark { Id = NextId(), CompanyId = id, Message = remark, CreatedOn = created.AddDays(1), LastUpdated = created.AddDays(1), UserId = staff?.Id ?? 0 });
                AuditTrail.Add(new AuditEntry { Id = NextId(), CompanyId = id, CreateOn = created.AddDays(1), Data = $"Remark added: {remark} by {staff?.FullName}" });
            }
            foreach (var certificate in Certificates.Where(c => c.FileUri == null).ToList())
                WriteCertificate(certificate, certificate.DocumentId, certificate.IssueDate ?? DateTime.Today, certificate.ExpiryDate ?? DateTime.Today);
            var companyUser = Users.FirstOrDefault(u => u.CompanyId == 1);
            if (companyUser != null)
                NotifyUser(companyUser.Id, "Welcome! Fill in your application form and submit it for review.");
        }
    }

    private void FileFor(string id, StoredFile file)
    {
        Files.Remove(file.Id);
        file.Id = id;
        file.Url = $"{FileBase}/files/{id}/{Uri.EscapeDataString(file.FileName)}";
        Files[id] = file;
    }
}

public class CompanyApplication
{
    public DateTime CreatedOn { get; set; }
    public DateTime? SubmittedOn { get; set; }
    public int? CountryId { get; set; }
    public string CacCertificate { get; set; }
    public int? AssignedUserId { get; set; }
}

public class CompanyShareholder : CreateOrEditShareHolderDto { public int CompanyId { get; set; } }
public class CompanyTeamMember : CreateOrEditTeamDto { public int CompanyId { get; set; } }
public class CompanyJob : CreateOrEditJobHistoryDto { public int CompanyId { get; set; } }

public class CompanyAttachment
{
    public int Id { get; set; }
    public Guid Guid { get; set; }
    public int CompanyId { get; set; }
    public string DocumentType { get; set; }
    public string DocumentNo { get; set; }
    public string FileName { get; set; }
    public string FileUri { get; set; }
    public bool IsVerified { get; set; }
}

public class StoredFile
{
    public string Id { get; set; }
    public string FileName { get; set; }
    public string ContentType { get; set; }
    public byte[] Bytes { get; set; }
    public string Url { get; set; }
}

public class CompanyRemark
{
    public int Id { get; set; }
    public int CompanyId { get; set; }
    public string Message { get; set; }
    public DateTime CreatedOn { get; set; }
    public DateTime LastUpdated { get; set; }
    public int UserId { get; set; }
}

public class UserNotification : AppNotificationDto { public int UserId { get; set; } }

public class AuditEntry : AppNotificationDto { public int CompanyId { get; set; } }
