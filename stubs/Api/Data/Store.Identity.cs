/*
 * The stand-in's identity data beside the users: each user's profile (the fields of the settings
 * pages and the uploaded avatar), the e-mail confirmation codes of new accounts, the one-time codes
 * sent to mobile numbers, and the roles with their permissions.
 */
using System.Security.Cryptography;

namespace Taltelor.Api.Data;

public partial class Store
{
    public Dictionary<int, UserProfile> Profiles { get; } = new();
    public Dictionary<int, string> EmailCodes { get; } = new();
    public Dictionary<string, MobileCode> MobileCodes { get; } = new();

    public List<Role> Roles { get; } = new()
    {
        new Role("Super-Admin", true, false, "Users", "Roles", "Settings", "MasterData", "Announcements", "Companies", "Certificates", "Reports"),
        new Role("Admin", true, false, "MasterData", "Announcements", "Companies", "Certificates", "Reports"),
        new Role("Validator", true, false, "Companies", "Certificates"),
        new Role("Approver", true, false, "Companies", "Certificates"),
        new Role("Company", true, true, "Application", "Certificates"),
        new Role("FPIs", true, false, "VerifyCertificates"),
    };

    /// <summary>
    /// The profile of a user, made on first use from what the account already holds.
    /// </summary>
    public UserProfile ProfileOf(User user)
    {
        if (!Profiles.TryGetValue(user.Id, out var profile))
        {
            var space = user.FullName?.LastIndexOf(' ') ?? -1;
            var company = Companies.FirstOrDefault(c => c.Id == user.CompanyId);
            profile = new UserProfile
            {
                Name = space > 0 ? user.FullName[..space] : user.FullName,
                Surname = space > 0 ? user.FullName[(space + 1)..] : "",
                JobTitle = user.Role,
                PhoneNumber = company?.TelephoneNo,
            };
            Profiles[user.Id] = profile;
        }
        return profile;
    }

    public static string NewCode(int bytes = 16) => Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes)).ToLowerInvariant();
}

public class UserProfile
{
    public string Name { get; set; }
    public string Surname { get; set; }
    public string JobTitle { get; set; }
    public string PhoneNumber { get; set; }
    public string MobileNumber { get; set; }
    public string MobileCountryCode { get; set; }
    public DateTime? DateOfBirth { get; set; }
    public string City { get; set; }
    public string ZipCode { get; set; }
    public string SupplierId { get; set; }
    public string StreetAddress { get; set; }
    public string OptionalAddress { get; set; }
    public string AvatarName { get; set; }
    public string AvatarContentType { get; set; }
    public byte[] Avatar { get; set; }
}

public record MobileCode(string MobileNumber, string Code, DateTime ExpiresAt);

public record Role(string Name, bool IsStatic, bool IsDefault, params string[] Permissions);
