/*
 * Master data and announcements, signed in as Admin: countries, states, designations, areas of
 * specialization, field values, remarks and announcements through their pages and dialogs.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Taltelor.Application.Shared.Countries;
using Taltelor.EnterpriseBlazor.Pages.Customer;
using Taltelor.EnterpriseBlazor.Pages.FieldValue;
using Taltelor.EnterpriseBlazor.Pages.POC.Announcements;
using Taltelor.EnterpriseBlazor.Pages.POC.Countries;
using Taltelor.EnterpriseBlazor.Pages.POC.Designation;
using Taltelor.EnterpriseBlazor.Pages.POC.Remarks.Component;
using Taltelor.EnterpriseBlazor.Pages.POC.State;
using Taltelor.EnterpriseBlazor.Pages.POC.TechnicalSkill;
using Taltelor.EnterpriseBlazor.Services;

namespace Taltelor.EnterpriseBlazor.Tests;

public class MasterDataTests : PortalTestContext
{
    public MasterDataTests(ApiFactory api) : base(api) => SignInAs("admin@portal.test");

    /// <summary>
    /// AddThroughToolbar clicks the first toolbar button and waits for the dialog's inputs. It then
    /// fills inputs and textareas by position in document order and submits. Values must follow the
    /// form's field order, and passing more values than fields throws.
    /// </summary>
    private void AddThroughToolbar<T>(IRenderedComponent<T> page, params string[] values) where T : Microsoft.AspNetCore.Components.IComponent
    {
        page.WaitForAssertion(() => page.Find(".mud-table-toolbar button").Click());
        Dialogs.WaitForAssertion(() => Assert.NotEmpty(Dialogs.FindAll("form input")));
        for (var i = 0; i < values.Length; i++)
            Dialogs.FindAll("form input, form textarea")[i].Change(values[i]);
        Dialogs.Find("form").Submit();
    }

    /// <summary>
    /// EditAndDelete takes a named row through edit, a refused empty name, a rename, and then
    /// delete. The two predicates poll the store, so the page and the store are checked separately.
    /// </summary>
    private void EditAndDelete<T>(IRenderedComponent<T> page, string name, string renamed, Func<bool> renamedIn, Func<bool> goneFrom) where T : Microsoft.AspNetCore.Components.IComponent
    {
        page.WaitForAssertion(() => Button(page.FindAll("tr").First(r => r.TextContent.Contains(name)), "Edit"));
        // The edit dialog must open already filled with the current name before it is cleared.
        Dialogs.WaitForAssertion(() => Assert.Equal(name, Dialogs.Find("form input").GetAttribute("value")));
        Dialogs.Find("form input").Change("");
        Dialogs.Find("form").Submit();
        // An empty name keeps the dialog open with the required-field message, and the rename is
        // submitted in that same dialog.
        Dialogs.WaitForAssertion(() => Assert.Contains("Name is required.", Dialogs.Find(".mud-dialog").TextContent));
        Dialogs.Find("form input").Change(renamed);
        Dialogs.Find("form").Submit();
        page.WaitForAssertion(() => Assert.True(renamedIn()));
        page.WaitForAssertion(() => Button(page.FindAll("tr").First(r => r.TextContent.Contains(renamed)), "Delete"));
        // Deleting asks for confirmation first, and the Delete inside the dialog carries it out.
        Dialogs.WaitForAssertion(() => Button(Dialogs.Find(".mud-dialog"), "Delete"));
        page.WaitForAssertion(() => Assert.True(goneFrom()));
    }

    [Fact]
    public void A_country_added_as_active_lists_active_and_a_duplicate_or_empty_name_is_refused()
    {
        var page = Render<AddCountry>();
        var inputs = page.FindAll("form input");
        // The inputs are filled by position in the form's order. The checkbox is set separately so
        // the country is saved as active.
        inputs[0].Change("Atlantis"); inputs[1].Change("AT"); inputs[2].Change("ATL"); inputs[3].Change("901");
        page.Find("form input[type=checkbox]").Change(true);
        page.Find("form").Submit();
        page.WaitForAssertion(() => Assert.True(Api.Store.Countries.Single(c => c.Name == "Atlantis").Active));

        var list = Render<CountriesList>();
        list.WaitForAssertion(() => Assert.Contains("Active", list.FindAll("tr").First(r => r.TextContent.Contains("Atlantis")).TextContent));

        // A differently cased duplicate and an empty name must each produce a field error. The
        // fourth input gets a new value each time.
        foreach (var name in new[] { "atlantis", "" })
        {
            var again = Render<AddCountry>();
            again.FindAll("form input")[0].Change(name); again.FindAll("form input")[3].Change("902");
            again.Find("form").Submit();
            again.WaitForAssertion(() => Assert.NotEmpty(again.FindAll(".mud-input-error")));
        }
        // A case-insensitive count of exactly one shows that neither refused attempt reached the
        // store.
        Assert.Single(Api.Store.Countries, c => c.Name.Equals("Atlantis", StringComparison.OrdinalIgnoreCase));
    }

    [Fact]
    public void A_country_is_edited_after_a_refused_name_shows_beside_its_field_and_its_breadcrumb_leads_back_to_the_list()
    {
        var country = Api.Store.Countries.Single(c => c.Name == "Kenya");
        var page = Render<EditCountry>(p => p.Add(e => e.CountryId, country.Id));
        page.WaitForAssertion(() => Assert.Equal("Kenya", page.Find("form input").GetAttribute("value")));
        page.Find("form input").Change("Ghana");
        page.Find("form").Submit();
        // Saving an edit asks for a Yes confirmation. The server's refusal of an existing name
        // then appears beside the name field.
        Dialogs.WaitForAssertion(() => Button(Dialogs.Find(".mud-dialog"), "Yes"));
        page.WaitForAssertion(() => Assert.Contains("A country named Ghana already exists.", page.Find(".mud-input-error").TextContent));
        page.Find("form input").Change("Kenya Republic");
        page.Find("form").Submit();
        Dialogs.WaitForAssertion(() => Button(Dialogs.Find(".mud-dialog"), "Yes"));

        page.WaitForAssertion(() => Assert.Equal("Kenya Republic", country.Name));
        // The breadcrumb service must offer a Countries item linking back to the list.
        Assert.Contains(Services.GetRequiredService<IBreadcrumbService>().BreadcrumbItems, b => b.Text == "Countries" && b.Href == "/admin/countries");
    }

    [Fact]
    public void A_state_of_a_country_is_added_edited_after_a_refusal_and_deleted()
    {
        var ghana = Api.Store.Countries.Single(c => c.Name == "Ghana");
        var page = Render<StateIndex>();
        page.WaitForAssertion(() => page.Find(".mud-table-toolbar button").Click());
        Dialogs.WaitForAssertion(() => Dialogs.Find("form input").Change("Volta"));
        var country = Dialogs.FindComponent<MudAutocomplete<CountryDto>>();
        // ValueChanged is invoked directly with a CountryDto carrying Ghana's id and name,
        // bypassing the autocomplete's search. The state must then be saved under that country id.
        country.InvokeAsync(() => country.Instance.ValueChanged.InvokeAsync(new CountryDto { Id = ghana.Id, Name = ghana.Name }));
        Dialogs.Find("form").Submit();
        page.WaitForAssertion(() => Assert.Contains(Api.Store.States, s => s.Name == "Volta" && s.CountryId == ghana.Id));

        EditAndDelete(page, "Volta", "Volta East", () => Api.Store.States.Any(s => s.Name == "Volta East"), () => Api.Store.States.All(s => !s.Name.StartsWith("Volta")));
    }

    [Fact]
    public void A_designation_is_added_edited_after_a_refusal_and_deleted()
    {
        var page = Render<DesignationsIndex>();
        AddThroughToolbar(page, "Quartermaster");
        page.WaitForAssertion(() => Assert.Contains(Api.Store.Designations, d => d.Name == "Quartermaster"));

        EditAndDelete(page, "Quartermaster", "Chief Quartermaster", () => Api.Store.Designations.Any(d => d.Name == "Chief Quartermaster"), () => Api.Store.Designations.All(d => !d.Name.Contains("Quartermaster")));
    }

    [Fact]
    public void An_area_of_specialization_is_added_edited_after_a_refusal_and_deleted()
    {
        var page = Render<TechnicalSkillIndex>();
        AddThroughToolbar(page, "Subsea Welding");
        page.WaitForAssertion(() => Assert.Contains(Api.Store.TechnicalSkills, s => s.Name == "Subsea Welding"));

        EditAndDelete(page, "Subsea Welding", "Deep Subsea Welding", () => Api.Store.TechnicalSkills.Any(s => s.Name == "Deep Subsea Welding"), () => Api.Store.TechnicalSkills.All(s => !s.Name.Contains("Subsea")));
    }

    [Fact]
    public void A_value_of_set_2_gets_a_business_type_parent_and_is_edited_after_a_refusal_and_deleted()
    {
        var works = Api.Store.FieldValues.Single(v => v.FieldSetId == 1 && v.Name == "Works");
        var page = Render<FieldSetIndex>();
        // Without an Id the page shows its empty table and not the unknown-set message.
        page.WaitForAssertion(() => Assert.Contains("No Record", page.Markup));
        Assert.DoesNotContain("No such field set.", page.Markup);
        // Re-rendering with Id 2 switches the page to that set without creating a new component.
        page.Render(p => p.Add(f => f.Id, 2));
        page.WaitForAssertion(() => page.Find(".mud-table-toolbar button").Click());
        Dialogs.WaitForAssertion(() => Dialogs.Find("form input").Change("Drone Survey"));
        var parent = Dialogs.FindComponent<MudSelect<int?>>();
        // The parent select takes an int?, set here to the id of Works from set 1, which the saved
        // value must keep as ParentId.
        parent.InvokeAsync(() => parent.Instance.ValueChanged.InvokeAsync(works.Id));
        Dialogs.Find("form").Submit();
        page.WaitForAssertion(() => Assert.Contains(Api.Store.FieldValues, v => v.Name == "Drone Survey" && v.FieldSetId == 2 && v.ParentId == works.Id));

        // Searching narrows the table so that the row lookups in EditAndDelete find the new value
        // on the current page.
        page.WaitForAssertion(() => page.Find("input[placeholder=Search]").Change("drone"));
        EditAndDelete(page, "Drone Survey", "Drone Surveying", () => Api.Store.FieldValues.Any(v => v.Name == "Drone Surveying"), () => Api.Store.FieldValues.All(v => !v.Name.StartsWith("Drone")));
    }

    [Fact]
    public async Task A_remark_the_server_refuses_stays_in_its_dialog_with_the_error_until_it_is_written()
    {
        var company = Api.Store.Companies.First();
        // The dialog is shown through IDialogService inside Dialogs.InvokeAsync, so it renders
        // into the dialog provider on the renderer's thread.
        await Dialogs.InvokeAsync(() => Services.GetRequiredService<IDialogService>().ShowAsync<CreateRemarkDialog>("Remark", new DialogParameters { { "companyId", company.Id } }));
        Dialogs.WaitForAssertion(() => Dialogs.Find("form").Submit());
        Dialogs.WaitForAssertion(() => Assert.Contains("Write the remark.", Dialogs.Find(".mud-input-error").TextContent));

        Dialogs.Find("form input").Change("Attach the tax clearance.");
        Dialogs.Find("form").Submit();
        // A successful submit closes the dialog, and the remark is then stored against the
        // company.
        Dialogs.WaitForAssertion(() => Assert.Empty(Dialogs.FindAll(".mud-dialog")));
        Assert.Contains(Api.Store.Remarks, r => r.CompanyId == company.Id && r.Message == "Attach the tax clearance.");
    }

    [Fact]
    public void An_announcement_within_its_dates_reaches_the_company_until_deleted()
    {
        var page = Render<CreateAnnouncement>();
        page.FindAll("form input")[0].Change("Stand-in holiday");
        var dates = page.FindComponents<MudDatePicker>();
        // Starting yesterday and ending in five days puts today inside the window, so the
        // announcement reaches the company's view.
        dates[0].InvokeAsync(() => dates[0].Instance.DateChanged.InvokeAsync(DateTime.Today.AddDays(-1)));
        dates[1].InvokeAsync(() => dates[1].Instance.DateChanged.InvokeAsync(DateTime.Today.AddDays(5)));
        page.Find("form textarea").Change("Offices close on Friday.");
        page.Find("form").Submit();
        page.WaitForAssertion(() => Assert.Contains(Api.Store.Announcements, a => a.Title == "Stand-in holiday" && a.IsActive));

        var shown = Render<ApplicantAnnouncements>();
        shown.WaitForAssertion(() => Assert.Contains("Stand-in holiday", shown.Markup));

        var list = Render<AnnouncementIndex>();
        list.WaitForAssertion(() => Button(list.FindAll("tr").First(r => r.TextContent.Contains("Stand-in holiday")), "Delete"));
        Dialogs.WaitForAssertion(() => Button(Dialogs.Find(".mud-dialog"), "Delete"));
        list.WaitForAssertion(() => Assert.DoesNotContain(Api.Store.Announcements, a => a.Title == "Stand-in holiday"));
    }
}
