/*
 * The company's application form: its six steps as CreateApplication joins them (general details,
 * logo, shareholders, management, job history, documents), the review and its submission, the step
 * the form opens at, the steps' validators and the API's refusal shown on the form. Each test but the
 * first (company 1) and the review (company 2) works on a company of its own, made in the store.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Taltelor.Api.Data;
using Taltelor.Application.Shared.Company;
using Taltelor.Application.Shared.Countries;
using Taltelor.Application.Shared.JobHistory;
using Taltelor.Application.Shared.ShareHolder;
using Taltelor.Application.Shared.Team;
using Taltelor.EnterpriseBlazor.Pages.Components;
using Taltelor.EnterpriseBlazor.Pages.Customer.ApplicationForm;
using Taltelor.EnterpriseBlazor.Pages.Customer.ApplicationForm.Components;
using Taltelor.EnterpriseBlazor.Shared;

namespace Taltelor.EnterpriseBlazor.Tests;

/// <summary>
/// Each test renders CreateApplication, or one of its steps, for a signed-in company, then checks
/// both the page and what the API stored in Api.Store; FormStatus on the company record decides
/// which step the form opens at.
/// </summary>
public class ApplicationFormTests : PortalTestContext
{
    public ApplicationFormTests(ApiFactory api) : base(api)
    {
    }

    /// <summary>
    /// Both countries are used for their ThreeLetterIsoCode, which decides whether the shareholder
    /// fields are the Nigerian ones (see Shareholder).
    /// </summary>
    private static readonly CountryDto Nigeria = new() { Id = 1, Name = "Nigeria", ThreeLetterIsoCode = "NGA" };
    private static readonly CountryDto Ghana = new() { Id = 2, Name = "Ghana", ThreeLetterIsoCode = "GHA" };
    private static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");
    /// <summary>
    /// Bytes that begin like a PDF file, uploaded wherever a document or letter is expected.
    /// </summary>
    private static readonly byte[] Pdf = "%PDF-1.4 letter"u8.ToArray();


    /// <summary>Seeds the stand-in's application data, then makes a company with filled general details at the given step and signs its user in.</summary>
    private CompanyDto Fresh(int step)
    {
        // EnsureApplicationData takes a request, so a bare one with scheme and host set is built
        // for it.
        var request = new DefaultHttpContext().Request;
        request.Scheme = "http"; request.Host = new HostString("localhost");
        Api.Store.EnsureApplicationData(request);
        CompanyDto company;
        // The new id is the highest one plus one, and it is added under the store's lock so no
        // other code taking that lock can claim the same id in between; with 7 as the highest id
        // the company gets 8, "Newco 8 Ltd" and RC900008.
        lock (Api.Store.Lock)
        {
            var id = Api.Store.Companies.Max(c => c.Id) + 1;
            company = new CompanyDto
            {
                Id = id, UId = Guid.NewGuid().ToString(), CompanyName = $"Newco {id} Ltd", Email = $"newco{id}@portal.test", RCNo = $"RC{900000 + id}",
                WebsiteAddress = "https://newco.ng", BusinessType = "Services", ServiceCatgory = "Logistics", State = "Lagos", CountryDto = Nigeria,
                ContactPerson = "Ada Obi", CEOName = "Ada Obi", CEOEmail = "ceo@newco.ng", CEOMobileNo = "08050000000", PrimaryContactPerson = "Ada Obi",
                PrimaryContactMobileNo = "08060000000", ActiveStatus = 1, FormStatus = step,
            };
            Api.Store.Companies.Add(company);
            // The user is linked to the company by CompanyId and gets the Company role.
            Api.Store.Users.Add(new User { Id = Api.Store.Users.Max(u => u.Id) + 1, Email = company.Email, Password = "Passw0rd!", FullName = "Ada Obi", Role = "Company", CompanyId = id, EmailConfirmed = true });
        }
        SignInAs(company.Email);
        return company;
    }

    /// <summary>The form as it opens, once it shows the step the company's saved form status names.</summary>
    private IRenderedComponent<CreateApplication> Form<TStep>() where TStep : IComponent
    {
        var page = Render<CreateApplication>();
        // The wait ends once exactly one component of the step type is rendered, so it also covers
        // the page's asynchronous load.
        page.WaitForAssertion(() => Assert.Single(page.FindComponents<TStep>()));
        return page;
    }

    /// <summary>
    /// Reads the value of the first string text field with that label; First throws if none is
    /// rendered.
    /// </summary>
    private static string Value(IRenderedComponent<IComponent> page, string label) =>
        page.FindComponents<MudTextField<string>>().First(f => f.Instance.Label == label).Instance.Value;

    /// <summary>Waits for the row of a saved entry and for the form to be emptied for the next one.</summary>
    private static void Listed(IRenderedComponent<IComponent> page, string name, string field) => page.WaitForAssertion(() =>
    {
        Assert.Contains(page.FindAll("tr"), r => r.TextContent.Contains(name));
        // An emptied field shows that the form was reset for the next entry after the save.
        Assert.True(string.IsNullOrEmpty(Value(page, field)));
    });

    /// <summary>
    /// Whether the button with exactly this trimmed text is disabled; a missing button throws.
    /// </summary>
    private static bool Disabled(IRenderedComponent<IComponent> page, string text) =>
        page.FindAll("button").First(b => b.TextContent.Trim() == text).HasAttribute("disabled");

    private static void Type<TValue>(IRenderedComponent<IComponent> page, string label, string value, int nth = 0) =>
        page.WaitForAssertion(() => page.FindComponents<MudTextField<TValue>>().Where(f => f.Instance.Label == label).ElementAt(nth).Find("input").Change(value));

    private static void Type(IRenderedComponent<IComponent> page, string label, string value, int nth = 0) => Type<string>(page, label, value, nth);

    /// <summary>
    /// Sets a select by invoking its ValueChanged callback instead of opening the dropdown; the
    /// call is not awaited.
    /// </summary>
    private static void Pick<TValue>(IRenderedComponent<IComponent> page, string label, TValue value)
    {
        var select = page.FindComponents<MudSelect<TValue>>().First(s => s.Instance.Label == label);
        select.InvokeAsync(() => select.Instance.ValueChanged.InvokeAsync(value));
    }

    private static void Country(IRenderedComponent<IComponent> page, CountryDto country)
    {
        var selector = page.FindComponent<CountrySelector>();
        // Unlike Pick, this blocks until the selector's Changed has finished.
        selector.InvokeAsync(() => selector.Instance.Changed(country)).Wait();
    }

    private static void Upload(IRenderedComponent<InputFile> input, byte[] bytes, string name, string type) =>
        input.UploadFiles(InputFileContent.CreateFromBinary(bytes, name, contentType: type));

    /// <summary>
    /// Deleting a row opens a confirmation dialog, which this confirms.
    /// </summary>
    private void ConfirmDelete() => Click(Dialogs, ".mud-dialog button", "Delete");

    [Fact]
    public void General_details_are_checked_saved_with_the_states_of_the_chosen_country_and_the_form_moves_to_the_logo()
    {
        SignInAs("company@portal.test");
        var page = Render<CreateApplication>();
        // Company 1's saved name must be loaded before it is edited.
        page.WaitForAssertion(() => Assert.Equal("Apex Logistics Ltd", Value(page, "Company Name *")));

        Type(page, "Company Name *", "");
        Click(page, "button", "Save & Continue");
        page.WaitForAssertion(() => Assert.Contains("Company name must not be empty", page.Markup));
        // The empty name is refused in the form, so the stored step stays 1.
        Assert.Equal(1, Api.Store.Companies[0].FormStatus);

        Type(page, "Company Name *", "Apex Logistics Nigeria Ltd");
        var country = page.FindComponents<MudAutocomplete<CountryDto>>().Single();
        country.InvokeAsync(() => country.Instance.ValueChanged.InvokeAsync(Ghana));
        var states = page.FindComponents<MudSelect<string>>().First(s => s.Instance.Label == "State *");
        // Choosing Ghana reloads the State options with its states; Distinct counts each value
        // once.
        page.WaitForAssertion(() => Assert.Equal(new[] { "Ashanti", "Greater Accra", "Western" }, states.FindComponents<MudSelectItem<string>>().Select(i => i.Instance.Value).Distinct()));
        Pick(page, "State *", "Ashanti");
        Pick(page, "Services *", "Services");
        Pick(page, "Categories *", "Logistics");
        Type(page, "Full Name *", "Ada Obi", 0); Type(page, "Mobile Number *", "08060000001", 0);
        Type(page, "Full Name *", "Bayo Ade", 1); Type(page, "Mobile Number *", "08050000001", 1); Type(page, "Email *", "ceo@apex.ng");
        Click(page, "button", "Save & Continue");

        page.WaitForAssertion(() => Assert.Single(page.FindComponents<Pages.Customer.Settings.CustomerLogo>()));
        var company = Api.Store.Companies[0];
        // Name, state, country and CEO e-mail are stored, and the step advances to 2.
        Assert.Equal(("Apex Logistics Nigeria Ltd", "Ashanti", "Ghana", "ceo@apex.ng", 2), (company.CompanyName, company.State, company.CountryDto.Name, company.CEOEmail, company.FormStatus));
    }

    [Fact]
    public void The_logo_step_goes_back_to_general_details_and_saves_an_uploaded_image()
    {
        // A company saved at step 2 opens at the logo step.
        var company = Fresh(2);
        // A logo saved before: its link shows when the step has loaded, which would otherwise undo a quicker upload.
        var profile = Api.Store.ProfileOf(Api.Store.Users.Single(u => u.CompanyId == company.Id));
        (profile.Avatar, profile.AvatarName, profile.AvatarContentType) = (new byte[] { 1 }, "old.png", "image/png");
        var page = Form<Pages.Customer.Settings.CustomerLogo>();
        // Back shows the general details; a fresh render must open at the logo step again.
        Click(page, "button", "Back");
        page.WaitForAssertion(() => Assert.Single(page.FindComponents<GeneralDetail>()));

        page = Form<Pages.Customer.Settings.CustomerLogo>();
        page.WaitForAssertion(() => Assert.Contains("/api/files/avatars/", page.Markup));
        Upload(page.FindComponent<InputFile>(), Png, "logo.png", "image/png");
        page.WaitForAssertion(() => Assert.Contains("data:image/png;base64", page.Markup));
        // Save & Continue submits the step's EditForm, which sits inside the page's MudForm: the test DOM drops a
        // form nested in a form, so the submit is sent to the EditForm itself.
        var save = page.FindComponent<EditForm>();
        save.InvokeAsync(() => save.Instance.OnValidSubmit.InvokeAsync(save.Instance.EditContext));

        page.WaitForAssertion(() => Assert.Single(page.FindComponents<ShareHolding>()));
        Assert.Equal(Png, profile.Avatar);
        // The saved step advances to 3 along with the avatar.
        Assert.Equal(3, company.FormStatus);
    }

    private static void Shareholder(IRenderedComponent<IComponent> page, string name, string share, CountryDto country, string id1, string id2)
    {
        Type(page, "Shareholder Name *", name);
        Type<decimal>(page, "Percentage (%) of Shares Held *", share);
        Type(page, "Full Address *", "1 Marina Road, Lagos");
        Country(page, country);
        // A country with the code NGA asks for phone and national identification numbers; any
        // other asks for residence permit and passport numbers.
        var nigerian = country.ThreeLetterIsoCode == "NGA";
        Type(page, nigerian ? "Phone No *" : "Residence Permit No *", id1);
        Type(page, nigerian ? "National Identification Number *" : "Passport No *", id2);
    }

    [Fact]
    public void Shareholders_are_added_edited_and_deleted_and_only_a_total_of_100_percent_continues()
    {
        var company = Fresh(3);
        var page = Form<ShareHolding>();
        // Reads the company's stored shareholders as name to percentage; ToDictionary throws if
        // two share a name.
        var shares = () => Api.Store.Shareholders.Where(s => s.CompanyId == company.Id).ToDictionary(s => s.FullName, s => s.SharePercentage);

        Shareholder(page, "Ada Obi", "60", Nigeria, "08060000001", "12345678901");
        Click(page, "button", "Add");
        Listed(page, "Ada Obi", "Shareholder Name *");
        Shareholder(page, "Kwame Mensah", "30", Ghana, "GH-RP-1", "G1234567");
        Click(page, "button", "Add");
        Listed(page, "Kwame Mensah", "Shareholder Name *");
        Assert.Equal(new Dictionary<string, decimal> { ["Ada Obi"] = 60, ["Kwame Mensah"] = 30 }, shares());
        // 60 plus 30 is 90, short of 100, so Save & Continue stays disabled.
        Assert.True(Disabled(page, "Save & Continue"));

        Button(page.FindAll("tr").First(r => r.TextContent.Contains("Ada Obi")), "Delete");
        ConfirmDelete();
        page.WaitForAssertion(() => Assert.DoesNotContain(page.FindAll("tr"), r => r.TextContent.Contains("Ada Obi")));

        page.FindAll("tr").First(r => r.TextContent.Contains("Kwame Mensah")).Click(); // the row opens its shareholder
        page.WaitForAssertion(() => Assert.Equal("G1234567", Value(page, "Passport No *")));
        // With one holder left at 30, raising it to 100 brings the total to 100.
        Type<decimal>(page, "Percentage (%) of Shares Held *", "100");
        Click(page, "button", "Update");
        page.WaitForAssertion(() => Assert.Equal(new Dictionary<string, decimal> { ["Kwame Mensah"] = 100 }, shares()));

        // Only once the total is 100 does Save & Continue become enabled.
        page.WaitForAssertion(() => Assert.False(Disabled(page, "Save & Continue")));
        Click(page, "button", "Save & Continue");
        page.WaitForAssertion(() => Assert.Single(page.FindComponents<Management>()));
    }

    [Fact]
    public void A_management_member_is_added_with_designation_and_skills_edited_and_deleted()
    {
        var company = Fresh(4);
        var page = Form<Management>();
        // The designations load asynchronously, so the test waits for their items before picking
        // one.
        page.WaitForAssertion(() => Assert.NotEmpty(page.FindComponents<MudSelect<string>>().First(s => s.Instance.Label == "Designation *").FindComponents<MudSelectItem<string>>()));
        // SingleOrDefault gives null once the member is deleted, which the last check relies on.
        var member = () => Api.Store.TeamMembers.SingleOrDefault(t => t.CompanyId == company.Id);

        Type(page, "Full Name *", "Chinedu Eze");
        Type(page, "Phone Number *", "08070000001");
        // Several specializations are picked as one comma-separated value, stored as
        // TechnicalSkills.
        Pick(page, "Area of Specialization *", "Logistics, Finance");
        Pick(page, "Designation *", "Engineer");
        Type(page, "Street Address *", "2 Broad Street, Lagos");
        Country(page, Nigeria);
        Type(page, "Years of experience *", "7");
        Click(page, "button", "Add");
        Listed(page, "Chinedu Eze", "Full Name *");
        Assert.Equal(("Engineer", "Logistics, Finance", "7"), (member().Designation, member().TechnicalSkills, member().Experience));

        page.WaitForAssertion(() => Button(page.FindAll("tr").First(r => r.TextContent.Contains("Chinedu Eze")), "Edit"));
        page.WaitForAssertion(() => Assert.Equal("7", Value(page, "Years of experience *")));
        // Picking "Others" shows the Other Designation field; both values are stored and the row
        // shows the free text.
        Pick(page, "Designation *", "Others");
        Type(page, "Other Designation", "Site Lead");
        Click(page, "button", "Update");
        page.WaitForAssertion(() => Assert.Equal(("Others", "Site Lead"), (member()?.Designation, member()?.OtherDesignation)));
        page.WaitForAssertion(() => Assert.Contains("Site Lead", page.FindAll("tr").First(r => r.TextContent.Contains("Chinedu Eze")).TextContent));

        Button(page.FindAll("tr").First(r => r.TextContent.Contains("Chinedu Eze")), "Delete");
        ConfirmDelete();
        page.WaitForAssertion(() => Assert.Null(member()));
    }

    [Fact]
    public void A_team_member_removed_meanwhile_is_refused_and_the_form_keeps_the_entries()
    {
        var company = Fresh(4);
        // A member already saved, so the step lists it and Edit can open it.
        var member = new CompanyTeamMember { CompanyId = company.Id, Id = Api.Store.NextId(), FullName = "Chinedu Eze", Designation = "Engineer", TechnicalSkills = "Finance", PhoneNo = "08070000001", StreetAddress = "2 Broad Street, Lagos", Experience = "7", CountryId = 1, CountryDto = Nigeria };
        Api.Store.TeamMembers.Add(member);
        var page = Form<Management>();
        page.WaitForAssertion(() => Button(page.FindAll("tr").First(r => r.TextContent.Contains("Chinedu Eze")), "Edit"));
        page.WaitForAssertion(() => Assert.Equal("7", Value(page, "Years of experience *")));
        Api.Store.TeamMembers.Remove(member); // by the company's other session

        Click(page, "button", "Update");
        // The API refuses the update, and its message is shown in the alert.
        page.WaitForAssertion(() => Assert.Contains("No such team member.", page.Find(".mud-alert").TextContent));
        // The entries stay in the form after the refusal.
        Assert.Equal("Chinedu Eze", Value(page, "Full Name *"));
    }

    /// <summary>The job history step with a completed job entered and its letter chosen; its year only when one is given.</summary>
    private IRenderedComponent<CreateApplication> JobEntered(int? year)
    {
        var page = Form<JobHistory>();
        // The year options load asynchronously and must be present before a year is picked.
        page.WaitForAssertion(() => Assert.NotEmpty(page.FindComponents<MudSelect<int?>>().Single().FindComponents<MudSelectItem<int?>>()));
        Type(page, "Name of Organization *", "Nigerian Ports Authority");
        Type(page, "Title *", "Quay crane logistics");
        Type<decimal?>(page, "Amount (NGN) *", "2500000");
        if (year != null)
            Pick(page, "Year *", year);
        Pick(page, "Status", "Completed");
        // The Completed status is what brings up the upload for the completion letter.
        page.WaitForAssertion(() => Assert.Contains("Upload completion letter", page.Markup));
        Upload(page.FindComponent<BpUploadFile>().FindComponent<InputFile>(), Pdf, "award.pdf", "application/pdf");
        return page;
    }

    [Fact]
    public void A_job_is_added_with_its_award_letter_and_the_form_moves_to_the_documents()
    {
        var company = Fresh(5);
        var page = JobEntered(DateTime.Today.Year - 1);
        Click(page, "button", "Add");

        Listed(page, "Quay crane logistics", "Title *");
        var job = Api.Store.JobHistories.Single(j => j.CompanyId == company.Id);
        // Amount, status and year are stored as entered.
        Assert.Equal((2500000m, "Completed", DateTime.Today.Year - 1), (job.JobAmount, job.Status, job.JobYear));
        // The job's AttachmentId is the Url of the stored file, which holds the uploaded bytes.
        Assert.Equal(Pdf, Api.Store.Files.Values.Single(f => f.Url == job.AttachmentId).Bytes);
        Click(page, "button", "Save & Continue");
        page.WaitForAssertion(() => Assert.Single(page.FindComponents<Documents>()));
    }

    [Fact]
    public void A_refused_job_keeps_its_fields_and_its_letter_for_the_next_try()
    {
        var company = Fresh(5);
        var page = JobEntered(null);

        // No year: the API refuses the job, through either button, and the form keeps what was entered.
        foreach (var button in new[] { "Save & Continue", "Add" })
        {
            Click(page, "button", button);
            page.WaitForAssertion(() => Assert.Contains("Choose the year of the job.", page.Find(".mud-alert").TextContent));
            page.WaitForAssertion(() => Assert.Equal("Quay crane logistics", Value(page, "Title *")));
            // Closing the alert means the next round's check waits for a new refusal rather than
            // the one already shown.
            page.Find(".mud-alert button").Click();
        }
        // The type argument is given because the year here is an int, and Pick finds selects by
        // their exact value type, MudSelect<int?>.
        Pick<int?>(page, "Year *", DateTime.Today.Year - 1);
        Click(page, "button", "Save & Continue");

        page.WaitForAssertion(() => Assert.Single(page.FindComponents<Documents>()));
        // The letter chosen before the refusals is the one stored with the job.
        Assert.Equal(Pdf, Api.Store.Files.Values.Single(f => f.Url == Api.Store.JobHistories.Single(j => j.CompanyId == company.Id).AttachmentId).Bytes);
    }

    [Fact]
    public void A_new_company_sends_its_introduction_letter_and_CAC_certificate_instead_of_jobs()
    {
        var company = Fresh(5);
        var page = Form<JobHistory>();
        // The New Company tab replaces the job list with two document uploads.
        page.WaitForAssertion(() => page.FindAll(".mud-tab").First(t => t.TextContent.Contains("New Company")).Click());

        page.WaitForAssertion(() => Assert.Equal(2, page.FindComponents<CpUploadDocument>().Count));
        // The first upload takes the introduction letter; once it shows its download link, the
        // second takes the CAC certificate.
        Upload(page.FindComponents<CpUploadDocument>()[0].FindComponent<InputFile>(), Pdf, "letter.pdf", "application/pdf");
        page.WaitForAssertion(() => Assert.Contains("Download Letter", page.Markup));
        Upload(page.FindComponents<CpUploadDocument>()[1].FindComponent<InputFile>(), Pdf, "cac.pdf", "application/pdf");

        // The second upload alone moves the form to the documents step, with no button pressed.
        page.WaitForAssertion(() => Assert.Single(page.FindComponents<Documents>()));
        Assert.NotNull(company.NewCompanyLetter);
        Assert.NotNull(Api.Store.ApplicationOf(company.Id).CacCertificate);
    }

    [Fact]
    public void Each_mandatory_document_is_uploaded_with_the_CPN_checked_first_and_Finish_waits_for_all_of_them()
    {
        var company = Fresh(6);
        var page = Form<Documents>();
        page.WaitForAssertion(() => Assert.NotEmpty(page.FindComponents<MudSelectItem<string>>()));
        // Reads the document types the API has stored for this company.
        var stored = () => Api.Store.Attachments.Where(a => a.CompanyId == company.Id).Select(a => a.DocumentType).ToList();
        void UploadAs(string type)
        {
            Pick(page, "Select Document Type *", type);
            Upload(page.FindComponent<CpUploadDocument>().FindComponent<InputFile>(), Pdf, $"{type}.pdf", "application/pdf");
        }

        Pick(page, "Select Document Type *", "CPN");
        // A CPN number of "12" fails verification, so the upload is refused and nothing is stored.
        Type(page, "CPN Registration No.", "12");
        UploadAs("CPN");
        page.WaitForAssertion(() => Assert.Contains("Document Verfication failed", Snackbars));
        Assert.Empty(stored());
        Type(page, "CPN Registration No.", "CPN-12345");
        UploadAs("CPN");
        page.WaitForAssertion(() => Assert.Equal(new[] { "CPN" }, stored()));

        // For each remaining required type, Finish stays disabled until that type is uploaded too.
        foreach (var type in Api.Store.RequiredDocumentTypes().Where(t => t != "CPN"))
        {
            Assert.True(Disabled(page, "Finish"));
            UploadAs(type);
            page.WaitForAssertion(() => Assert.Contains(type, stored()));
        }
        page.WaitForAssertion(() => Assert.False(Disabled(page, "Finish")));

        // The first button in the Company Profile row deletes it; with a required type gone,
        // Finish is disabled again.
        page.FindAll("tr").First(r => r.TextContent.Contains("Company Profile")).QuerySelector("button").Click();
        ConfirmDelete();
        page.WaitForAssertion(() => Assert.DoesNotContain("Company Profile", stored()));
        page.WaitForAssertion(() => Assert.True(Disabled(page, "Finish")));

        UploadAs("Company Profile");
        page.WaitForAssertion(() => Assert.False(Disabled(page, "Finish")));
        Click(page, "button", "Finish");
        // Finish leads to the review page.
        Assert.EndsWith("/cs/application/review", Navigation.Uri);
    }

    [Fact]
    public void The_review_shows_the_sections_edits_one_at_its_step_and_submits_the_application_to_await_review()
    {
        SignInAs("company2@portal.test");
        var page = Render<Review>();
        page.WaitForAssertion(() => Assert.Contains("Bluewater Engineering Ltd", page.Markup));
        var company = Api.Store.Companies[1];
        // The step is set to 6 after the review has loaded, so the Edit below is seen to move it
        // back.
        company.FormStatus = 6;
        // Each stored shareholder and team member of company 2, and its job's organization, must
        // be named on the review.
        foreach (var shown in Api.Store.Shareholders.Where(s => s.CompanyId == 2).Select(s => s.FullName)
            .Concat(Api.Store.TeamMembers.Where(t => t.CompanyId == 2).Select(t => t.FullName)).Append("Nigerian Ports Authority"))
            Assert.Contains(shown, page.Markup);

        Button(page.FindAll(".mud-card-header").First(c => c.TextContent.Contains("Shareholders")), "Edit");
        page.WaitForAssertion(() => Assert.EndsWith("/cs/application/create", Navigation.Uri));
        // Editing the Shareholders section sets the saved step to 3, and the form opens there.
        Assert.Equal(3, company.FormStatus);
        Form<ShareHolding>();

        (company.TelephoneNo, company.AnnualRevenue) = (null, null); // fields the form leaves optional
        page = Render<Review>();
        Click(page, "button", "Submit");
        page.WaitForAssertion(() => Assert.EndsWith("/cs/application/view", Navigation.Uri));
        // Submitting sets the company active and the step to 7, and leads to the view page.
        Assert.Equal((1, 7), (company.ActiveStatus, company.FormStatus));
    }

    [Fact]
    public void Edit_on_an_empty_shareholders_or_team_section_opens_its_step()
    {
        var company = Fresh(6);
        // A fresh company has no shareholders or team members, so each section is empty.
        foreach (var (section, step) in new[] { ("Shareholders", 3), ("Management", 4) })
        {
            // Going back to the review first lets the check on the URI ending in create show this
            // round's Edit, not the previous one's.
            Navigation.NavigateTo("/cs/application/review");
            var page = Render<Review>();
            page.WaitForAssertion(() => Button(page.FindAll(".mud-card-header").First(c => c.TextContent.Contains(section)), "Edit"));
            page.WaitForAssertion(() => Assert.EndsWith("/cs/application/create", Navigation.Uri));
            Assert.Equal(step, company.FormStatus);
        }
    }

    [Fact]
    public void General_details_that_cannot_load_show_the_API_refusal() => Refused<GeneralDetail>();

    [Theory]
    [InlineData(2, "Business Logo")]
    [InlineData(4, "Management")]
    [InlineData(6, "Upload Documents")]
    public void The_form_opens_at_the_step_its_saved_form_status_names(int step, string heading)
    {
        Fresh(step);
        var page = Render<CreateApplication>();
        // The step's heading is looked for among the texts in the card content.
        page.WaitForAssertion(() => Assert.Contains(heading, page.FindAll(".mud-card-content .mud-typography").Select(t => t.TextContent.Trim())));
    }

    [Fact]
    public void The_step_validators_require_their_fields_and_a_positive_whole_experience()
    {
        var general = new GeneralDetail.GeneralDetailFluentValidator();
        Assert.Contains("Company name must not be empty", general.Validate(new CreateCompanyDto()).Errors.Select(e => e.ErrorMessage));
        // ValidateValue checks a single property and returns only that property's messages.
        Assert.Equal(new[] { "State must not be empty" }, general.ValidateValue(new CreateCompanyDto(), "State").Result);

        var shares = new ShareHolding.ShareHolderFluentValidator();
        var holder = new CreateOrEditShareHolderDto { FullName = "Ada", SharePercentage = 50, StreetAddress = "1 Road", CountryDto = Ghana };
        // A holder from Ghana without IsNigeria set must give residence and passport numbers.
        Assert.Equal(new[] { "ResidenceNumber", "PassportNumber" }, shares.Validate(holder).Errors.Select(e => e.PropertyName).Distinct());
        holder.IsNigeria = true;
        // With IsNigeria set, the same holder passes, although it has no phone or identification
        // number.
        Assert.True(shares.Validate(holder).IsValid);

        var team = new Management.TeamsFluentValidator();
        CreateOrEditTeamDto Member(string experience) => new() { FullName = "Ada", PhoneNo = "0806", TechnicalSkills = "Finance", Designation = "Engineer", StreetAddress = "1 Road", CountryDto = Nigeria, Experience = experience };
        Assert.True(team.Validate(Member("5")).IsValid);
        // Experience is a string: "0" is refused as zero and "five" as not a number.
        Assert.Contains("Experience can't be zero", team.Validate(Member("0")).Errors.Select(e => e.ErrorMessage));
        Assert.Contains("Experience must be a number", team.Validate(Member("five")).Errors.Select(e => e.ErrorMessage));

        // An empty job entry fails on these four properties, each listed once in this order.
        Assert.Equal(new[] { "OrganizationName", "JobAmount", "Status", "JobTitle" },
            new JobHistory.JobsHistoryFluentValidator().Validate(new CreateOrEditJobHistoryDto()).Errors.Select(e => e.PropertyName).Distinct());
    }

    [Fact]
    public void The_API_refusing_a_taken_RC_number_shows_its_message_and_the_step_stays()
    {
        var company = Fresh(1);
        var page = Render<CreateApplication>();
        page.WaitForAssertion(() => Assert.Equal(company.CompanyName, Value(page, "Company Name *")));
        // This RC number is already held by another company in the store.
        Type(page, "R.C No *", "RC100002");
        Click(page, "button", "Save & Continue");

        page.WaitForAssertion(() => Assert.Contains("Another company is registered with this RC number.", page.Find(".mud-alert").TextContent));
        Assert.Single(page.FindComponents<GeneralDetail>());
        // After the refusal the step and the stored RC number are unchanged.
        Assert.Equal((1, $"RC{900000 + company.Id}"), (company.FormStatus, company.RCNo));
    }
}
