/*
 * The stand-in's master data, seeded at start: countries (Nigeria first; NumaricIsoCode holds the
 * dial code, which is what the app's dial-code picker shows, and Nigeria's three-letter code is
 * "NGA", which the app's shareholder form tests for), states (all of Nigeria's, a few of Ghana's),
 * designations, technical skills, and the field sets with their values: 1 Service Category (each
 * value's ParentId is its Business Type), 2 Business Type, 3 Document Type, 4 Annual Revenue.
 */
using Taltelor.Application.Shared.FieldSet;
using Taltelor.Application.Shared.TechnicalSkill;

namespace Taltelor.Api.Data;

public partial class Store
{
    // Set 2 is the one whose values have a Business Type parent (CreateFieldValues offers the parent for set 2).
    public const int BusinessTypeSet = 1, ServiceCategorySet = 2, DocumentTypeSet = 3, AnnualRevenueSet = 4;

    public List<Country> Countries { get; } = new[]
    {
        ("Nigeria", "NG", "NGA", 234), ("Ghana", "GH", "GHA", 233), ("South Africa", "ZA", "ZAF", 27),
        ("Kenya", "KE", "KEN", 254), ("Egypt", "EG", "EGY", 20), ("Cameroon", "CM", "CMR", 237),
        ("United Kingdom", "GB", "GBR", 44), ("United States", "US", "USA", 1), ("France", "FR", "FRA", 33),
        ("Germany", "DE", "DEU", 49), ("Netherlands", "NL", "NLD", 31), ("Norway", "NO", "NOR", 47),
        ("India", "IN", "IND", 91), ("China", "CN", "CHN", 86), ("United Arab Emirates", "AE", "ARE", 971),
    }.Select((c, i) => new Country
    {
        Id = i + 1, Name = c.Item1, TwoLetterIsoCode = c.Item2, ThreeLetterIsoCode = c.Item3, NumaricIsoCode = c.Item4,
        DisplayOrder = i + 1, Active = true,
    }).ToList();

    public List<CountryState> States { get; } = new[]
    {
        "Lagos", "Abuja", "Rivers", "Kano", "Delta", "Oyo", "Abia", "Adamawa", "Akwa Ibom", "Anambra", "Bauchi",
        "Bayelsa", "Benue", "Borno", "Cross River", "Ebonyi", "Edo", "Ekiti", "Enugu", "Gombe", "Imo", "Jigawa",
        "Kaduna", "Katsina", "Kebbi", "Kogi", "Kwara", "Nasarawa", "Niger", "Ogun", "Ondo", "Osun", "Plateau",
        "Sokoto", "Taraba", "Yobe", "Zamfara",
    }.Select(name => (CountryId: 1, Name: name))
        .Concat(new[] { "Greater Accra", "Ashanti", "Western" }.Select(name => (CountryId: 2, Name: name)))
        .Select((s, i) => new CountryState
        {
            Id = i + 1, CountryId = s.CountryId, Name = s.Name, IsActive = true,
            Description = s.CountryId == 2 ? $"{s.Name} Region" : s.Name == "Abuja" ? "Federal Capital Territory" : $"{s.Name} State",
        }).ToList();

    public List<Designation> Designations { get; } = new[]
    {
        ("Chief Executive Officer", "CEO"), ("Managing Director", "MD"), ("Chief Financial Officer", "CFO"),
        ("Chief Operating Officer", "COO"), ("Technical Director", "TD"), ("Project Manager", "PM"),
        ("Engineer", "ENG"), ("HSE Officer", "HSE"), ("Accountant", "ACC"), ("Others", "OTH"),
    }.Select((d, i) => new Designation { Id = i + 1, Name = d.Item1, Alias = d.Item2, Description = $"{d.Item1} of the company" }).ToList();

    public List<TechnicalSkillDto> TechnicalSkills { get; } = new[]
    {
        "Civil Engineering", "Mechanical Engineering", "Electrical Engineering", "Marine Operations", "Logistics",
        "Health Safety and Environment", "Project Management", "Information Technology", "Finance", "Others",
    }.Select((s, i) => new TechnicalSkillDto { Id = i + 1, Name = s, Description = $"Specialization in {s}", IsActive = true }).ToList();

    public List<FieldSetDto> FieldSets { get; } = new()
    {
        new() { Id = BusinessTypeSet, Name = "Business Type" },
        new() { Id = ServiceCategorySet, Name = "Service Category" },
        new() { Id = DocumentTypeSet, Name = "Document Type" },
        new() { Id = AnnualRevenueSet, Name = "Annual Revenue" },
    };

    public List<FieldValue> FieldValues { get; } = SeedFieldValues();

    private static List<FieldValue> SeedFieldValues()
    {
        var values = new List<FieldValue>();
        FieldValue Add(int set, string name, string description, int? parentId = null)
        {
            var value = new FieldValue { Id = values.Count + 1, FieldSetId = set, Name = name, Description = description, ParentId = parentId };
            values.Add(value);
            return value;
        }
        var categories = new (string Type, string[] Categories)[]
        {
            ("Services", new[] { "Logistics", "Engineering", "Catering", "Power", "Agriculture", "Offshore", "Construction", "Marine" }),
            ("Works", new[] { "Civil Works", "Fabrication" }),
            ("Supplies", new[] { "Equipment Supply", "Chemicals" }),
            ("Consultancy", new[] { "Engineering Design", "Environmental Consultancy" }),
            ("Others", new[] { "Others" }),
        };
        foreach (var (type, names) in categories)
        {
            var parent = Add(BusinessTypeSet, type, type == "Others" ? "Any other type of business" : $"Companies providing {type.ToLowerInvariant()}");
            foreach (var name in names)
                Add(ServiceCategorySet, name, $"{name} ({type})", parent.Id);
        }
        foreach (var name in new[] { "CAC Certificate", "Tax Clearance Certificate", "CPN", "Memorandum and Articles of Association", "Company Profile", "Other" })
            Add(DocumentTypeSet, name, name == "Other" ? "Any other document (optional)" : $"{name} (required)");
        foreach (var name in new[] { "Below N10 million", "N10 million to N100 million", "N100 million to N1 billion", "Above N1 billion" })
            Add(AnnualRevenueSet, name, $"Annual revenue {name.ToLowerInvariant()}");
        return values;
    }

    /// <summary>Nigeria, the portal's home country: the country whose three-letter code is "NGA", as the app tests for.</summary>
    public Country Nigeria => Countries.FirstOrDefault(c => c.ThreeLetterIsoCode == "NGA");

    /// <summary>The document types an application must have: every Document Type value but "Other".</summary>
    public List<string> RequiredDocumentTypes() =>
        FieldValues.Where(v => v.FieldSetId == DocumentTypeSet && !v.Name.Equals("Other", StringComparison.OrdinalIgnoreCase)).Select(v => v.Name).ToList();

    public static int NextId(IEnumerable<int> ids) => ids.DefaultIfEmpty().Max() + 1;
}

public class Country
{
    public int Id { get; set; }
    public string Name { get; set; }
    public string TwoLetterIsoCode { get; set; }
    public string ThreeLetterIsoCode { get; set; }
    public int NumaricIsoCode { get; set; }
    public int DisplayOrder { get; set; }
    public bool Active { get; set; }
}

public class CountryState
{
    public int Id { get; set; }
    public int CountryId { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public bool IsActive { get; set; }
}

public class Designation
{
    public int Id { get; set; }
    public string Name { get; set; }
    public string Alias { get; set; }
    public string Description { get; set; }
}

public class FieldValue
{
    public int Id { get; set; }
    public int FieldSetId { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public int? ParentId { get; set; }
}
