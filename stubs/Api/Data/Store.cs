/*
 * The stand-in's data, held in memory for as long as it runs and seeded at start: companies in each
 * application status, their certificates (one valid, one expired, the rest none) and the contact
 * messages sent from the landing page, a user of each role and a Company user of each company (password Passw0rd!).
 */
using System.Security.Claims;
using Taltelor.Application.Shared.Certificate;
using Taltelor.Application.Shared.Company;
using Taltelor.Application.Shared.Home;

namespace Taltelor.Api.Data;

public partial class Store
{
    public object Lock { get; } = new();
    public List<CompanyDto> Companies { get; } = new();
    public List<CertificateDto> Certificates { get; } = new();
    public List<ContactUs> Messages { get; } = new();
    public List<User> Users { get; } = new();
    public HashSet<string> EndedSessions { get; } = new();

    public Store()
    {
        var seed = new (string Name, int Status, string State, string Category)[]
        {
            ("Apex Logistics Ltd", 1, "Lagos", "Logistics"),
            ("Bluewater Engineering Ltd", 2, "Rivers", "Engineering"),
            ("Crestline Foods Ltd", 3, "Kano", "Catering"),
            ("Delta Power Services Ltd", 4, "Delta", "Power"),
            ("Evergreen Agro Ltd", 5, "Oyo", "Agriculture"),
            ("Falcon Offshore Services Ltd", 6, "Rivers", "Offshore"),
            ("Granite Construction Ltd", 7, "Abuja", "Construction"),
            ("Harbor Marine Ltd", 6, "Lagos", "Marine"),
        };
        foreach (var (name, status, state, category) in seed)
        {
            var id = Companies.Count + 1;
            var slug = name.Split(' ')[0].ToLowerInvariant();
            Companies.Add(new CompanyDto
            {
                Id = id,
                UId = Guid.NewGuid().ToString(),
                CompanyName = name,
                Email = $"info@{slug}.com.ng",
                RCNo = $"RC{100000 + id}",
                WebsiteAddress = $"https://www.{slug}.com.ng",
                TelephoneNo = $"0803000000{id}",
                ServiceCatgory = category,
                BusinessType = "Services",
                State = state,
                ActiveStatus = status,
                FormStatus = 7,
                ContactPerson = $"Contact of {name}",
                CEOName = $"CEO of {name}",
            });
        }
        foreach (var role in new[] { "Super-Admin", "Admin", "Validator", "Approver", "Company", "FPIs" })
        {
            var name = role.Replace("-", "").ToLowerInvariant();
            Users.Add(new User
            {
                Id = Users.Count + 1, Email = $"{name}@portal.test", Password = "Passw0rd!", FullName = $"{role} User",
                Role = role, CompanyId = role == "Company" ? 1 : null, EmailConfirmed = true,
            });
        }
        // Each other seeded company has its own Company user too: company2@portal.test .. company8@portal.test.
        foreach (var company in Companies.Skip(1))
            Users.Add(new User { Id = Users.Count + 1, Email = $"company{company.Id}@portal.test", Password = "Passw0rd!", FullName = company.ContactPerson, Role = "Company", CompanyId = company.Id, EmailConfirmed = true });
        AddCertificate(Companies[5], "OBM-2026-0001", DateTime.Today.AddMonths(-2), DateTime.Today.AddMonths(10));
        AddCertificate(Companies[7], "OBM-2024-0007", DateTime.Today.AddYears(-2), DateTime.Today.AddDays(-30));
    }

    public CertificateDto AddCertificate(CompanyDto company, string documentId, DateTime issueDate, DateTime expiryDate)
    {
        var certificate = new CertificateDto
        {
            Id = Certificates.Count + 1,
            UId = Guid.NewGuid().ToString(),
            DocumentId = documentId,
            DocumentType = "Certificate",
            CompanyName = company.CompanyName,
            CompanyDto = company,
            IssueDate = issueDate,
            ExpiryDate = expiryDate,
            CreatedDate = issueDate,
        };
        Certificates.Add(certificate);
        return certificate;
    }

    /// <summary>
    /// The signed-in user of a request, from the id in its token.
    /// </summary>
    public User UserOf(ClaimsPrincipal principal)
    {
        var id = principal.FindFirst(ClaimTypes.NameIdentifier)?.Value;
        return Users.FirstOrDefault(u => u.Id.ToString() == id);
    }

    /// <summary>
    /// The company of the signed-in Company user, on whose behalf the company routes act.
    /// </summary>
    public CompanyDto CompanyOf(ClaimsPrincipal principal)
    {
        var user = UserOf(principal);
        return Companies.FirstOrDefault(c => c.Id == user?.CompanyId);
    }

    /// <summary>
    /// A certificate's status and expiry follow from its dates on the day it is read: Active (3)
    /// until its expiry date, Expired (5) from then on.
    /// </summary>
    public static CertificateDto WithStatus(CertificateDto certificate)
    {
        certificate.IsExpired = certificate.ExpiryDate <= DateTime.Now;
        certificate.Status = certificate.IsExpired == true ? 5 : 3;
        return certificate;
    }
}

public class User
{
    public int Id { get; set; }
    public string Email { get; set; }
    public string Password { get; set; }
    public string FullName { get; set; }
    public string Role { get; set; }
    public int? CompanyId { get; set; }
    public bool EmailConfirmed { get; set; }
}
