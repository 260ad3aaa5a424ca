/*
 * Account and settings: registering a company with its mobile and e-mail confirmed, the staff
 * profile, the security settings (password and authenticator), the customer's profile and logo.
 */
using System.Net.Http.Json;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Taltelor.Application.Shared.Countries;
using Taltelor.EnterpriseBlazor.Features.Identity.Manage.Queries.GetUser;
using Taltelor.EnterpriseBlazor.Pages.Account;
using Taltelor.EnterpriseBlazor.Pages.Account.Manage;
using Taltelor.EnterpriseBlazor.Pages.Components;
using Taltelor.EnterpriseBlazor.Pages.Customer.Settings;
using Taltelor.EnterpriseBlazor.Pages.POC.Settings;
using Taltelor.EnterpriseBlazor.Validators.Identity;

namespace Taltelor.EnterpriseBlazor.Tests;

/// <summary>
/// Each test drives an account or settings page through bUnit and checks the effect on the records
/// in Api.Store, which the tests also read directly (codes, users, profiles) and change directly to
/// set up a case.
/// </summary>
public class AccountTests : PortalTestContext
{
    public AccountTests(ApiFactory api) : base(api)
    {
    }

    /// <summary>
    /// Clicks the first element whose trimmed text equals the given text, ignoring case; First
    /// throws when nothing matches, so inside WaitForAssertion a button that has not rendered yet
    /// only makes the wait retry.
    /// </summary>
    private static void Button(IEnumerable<AngleSharp.Dom.IElement> buttons, string text) =>
        buttons.First(b => b.TextContent.Trim().Equals(text, StringComparison.OrdinalIgnoreCase)).Click();

    /// <summary>
    /// Types a one-time code into the open dialog and presses Verify; the registration test calls
    /// it first with a wrong code and then with the right one.
    /// </summary>
    private void Verify(string code)
    {
        Dialogs.Find(".mud-dialog input").Input(code);
        // The form tells its validity after a short delay, and the dialog verifies only a valid form.
        Dialogs.WaitForAssertion(() => Assert.True(Dialogs.FindComponent<MudForm>().Instance.IsValid));
        Button(Dialogs.FindAll(".mud-dialog button"), "Verify");
    }

    [Fact]
    public void A_company_registers_with_its_mobile_and_email_confirmed_and_signs_in_as_Company()
    {
        var page = Render<Register>();
        var inputs = page.FindAll("form input");
        // Fields are found by position: the first three take company name, e-mail and password, so
        // a change to the form's field order breaks these indexes.
        inputs[0].Change("Newco Ltd"); inputs[1].Change("newco@portal.test"); inputs[2].Change("Passw0rd!");
        page.FindAll("form input")[4].Change("8031234567");
        // The dial code comes from the selector's Changed, so 234 joined to 8031234567 gives the
        // +2348031234567 the dialog and the store are checked for below.
        page.InvokeAsync(() => page.FindComponent<CountryDailCodeSelector>().Instance.Changed(new CountryDto { NumaricIsoCode = 234 }));
        Button(page.FindAll("form button"), "Register");

        Dialogs.WaitForAssertion(() => Assert.Contains("+2348031234567", Dialogs.Markup));
        Dialogs.WaitForAssertion(() => Assert.Contains(Api.Store.MobileCodes.Values, c => c.MobileNumber == "+2348031234567"));
        Verify("000000");
        Dialogs.WaitForAssertion(() => Assert.Contains("Invalid Code", Snackbars), TimeSpan.FromSeconds(15));
        // A wrong code leaves no account behind: the user record is created only after the mobile
        // number is verified.
        Assert.DoesNotContain(Api.Store.Users, u => u.Email == "newco@portal.test");

        Verify(Api.Store.MobileCodes.Values.Single(c => c.MobileNumber == "+2348031234567").Code);
        // The right code lets registration go on; the user now exists but its e-mail stays
        // unconfirmed until the link is followed.
        page.WaitForAssertion(() => Assert.Contains("confirmation link sent to newco@portal.test", page.Markup), TimeSpan.FromSeconds(15));
        var user = Api.Store.Users.Single(u => u.Email == "newco@portal.test");
        Assert.False(user.EmailConfirmed);

        // The link is built from the user id and the e-mail code the API recorded, the same two
        // values a mailed link would carry.
        var link = $"account/ConfirmEmail?userId={user.Id}&code={Api.Store.EmailCodes[user.Id]}";
        // ConfirmEmail reads its query from the navigation URI, so the URI is set before the page
        // is rendered.
        Navigation.NavigateTo(link);
        var confirm = Render<ConfirmEmail>();
        confirm.WaitForAssertion(() => Assert.EndsWith("account/emailConfirmed", Navigation.Uri));
        Assert.True(user.EmailConfirmed);

        // The same link is followed again: a code that has already been used must be refused with
        // a snackbar message.
        Navigation.NavigateTo(link);
        confirm = Render<ConfirmEmail>();
        confirm.WaitForAssertion(() => Assert.Contains("This confirmation link is not valid or has already been used.", Snackbars));

        SignInAs("newco@portal.test");
        var state = Services.GetRequiredService<AuthenticationStateProvider>().GetAuthenticationStateAsync().Result;
        Assert.True(state.User.IsInRole("Company"));
    }

    [Fact]
    public void The_email_confirmed_page_leads_to_sign_in()
    {
        var page = Render<EmailChangeConfirmed>();
        Assert.Contains("confirming your email", page.Markup);
        page.FindAll("a").First(a => a.TextContent == "here").Click();
        Assert.EndsWith("account/login", Navigation.Uri);
    }

    [Fact]
    public void Staff_save_a_changed_name_and_an_empty_one_is_refused()
    {
        SignInAs("validator@portal.test");
        var page = Render<Profile>();
        // The second form input holds the name; the wait covers the profile's load from the API.
        page.WaitForAssertion(() => Assert.Equal("Validator", page.FindAll("form input")[1].GetAttribute("value")));

        page.FindAll("form input")[1].Change("");
        page.Find("form").Submit();
        page.WaitForAssertion(() => Assert.Contains("'Name' must not be empty.", page.Markup));
        // The refused save must not reach the API, so the stored name is unchanged.
        Assert.Equal("Validator", Api.Store.ProfileOf(Api.Store.Users.Single(u => u.Email == "validator@portal.test")).Name);

        page.FindAll("form input")[1].Change("Valerie");
        page.Find("form").Submit();
        page.WaitForAssertion(() => Assert.Contains("Your profile is updated.", Snackbars));
        // A second render loads the profile afresh, proving the new name was stored and not only
        // kept on the page.
        var again = Render<Profile>();
        again.WaitForAssertion(() => Assert.Equal("Valerie", again.FindAll("form input")[1].GetAttribute("value")));
    }

    /// <summary>
    /// Waits for the three password fields, then fills the current password followed by the new one
    /// twice (new and repeated), and submits the form.
    /// </summary>
    private void ChangePassword<T>(IRenderedComponent<T> page, string current, string next) where T : IComponent
    {
        page.WaitForAssertion(() => Assert.Equal(3, page.FindAll("input[type=password]").Count));
        var inputs = page.FindAll("input[type=password]");
        inputs[0].Change(current); inputs[1].Change(next); inputs[2].Change(next);
        page.Find("form").Submit();
    }

    [Fact]
    public void Staff_change_their_password_a_wrong_current_one_is_refused_and_the_new_one_signs_in()
    {
        SignInAs("approver@portal.test");
        var page = Render<UserSecuritySetting>();
        ChangePassword(page, "Wrong0ne!", "NewPassw0rd!");
        page.WaitForAssertion(() => Assert.Contains("The current password is not correct.", page.Markup));
        // After the refusal the stored password is still the old one.
        Assert.Equal("Passw0rd!", Api.Store.Users.Single(u => u.Email == "approver@portal.test").Password);

        ChangePassword(page, "Passw0rd!", "NewPassw0rd!");
        page.WaitForAssertion(() => Assert.Contains("Your password is changed.", Snackbars));
        // A successful change also clears the earlier error from the page.
        page.WaitForAssertion(() => Assert.DoesNotContain("The current password is not correct.", page.Markup));

        var login = Render<Login>();
        login.FindAll("input")[0].Change("approver@portal.test");
        login.FindAll("input")[1].Change("NewPassw0rd!");
        login.Find("form").Submit();
        // The new password is proved by the login succeeding: the wait holds until
        // sessionStorage.setItem has been invoked exactly twice with the access-token key in this
        // test's context.
        login.WaitForAssertion(() => Assert.Equal(2, JSInterop.Invocations["sessionStorage.setItem"].Count(i => (string)i.Arguments[0] == Models.TokenType.AccessToken)));
    }

    [Fact]
    public void A_company_resets_its_authenticator_and_is_signed_in_again_with_new_tokens()
    {
        SignInAs("company3@portal.test");
        var page = Render<CustomerSecuritySettings>();
        // The page's reset button opens a confirmation dialog whose confirming button carries the
        // same resource text.
        page.WaitForAssertion(() => Button(page.FindAll("button"), Taltelor.FrontendResources.Resource.Reset_Authenticator_App));
        Dialogs.WaitForAssertion(() => Button(Dialogs.FindAll(".mud-dialog button"), Taltelor.FrontendResources.Resource.Reset_Authenticator_App));

        Dialogs.WaitForAssertion(() => Assert.NotEmpty(JSInterop.Invocations["localStorage.setItem"]));
        // The token first written to sessionStorage is compared with the access token later
        // written to localStorage; they must differ, so the reset signed the company in again with
        // a new token.
        var first = JSInterop.Invocations["sessionStorage.setItem"].First(i => (string)i.Arguments[0] == Models.TokenType.AccessToken).Arguments[1];
        var renewed = JSInterop.Invocations["localStorage.setItem"].First(i => (string)i.Arguments[0] == Models.TokenType.AccessToken).Arguments[1];
        Assert.NotEqual(first, renewed);
        Assert.Empty(Dialogs.FindAll(".mud-dialog"));
    }

    [Fact]
    public void The_company_settings_pages_show_the_API_refusal()
    {
        Refused<ProfileSetting>();
        Refused<CustomerSecuritySettings>();
    }

    [Fact]
    public void A_company_saves_its_profile_and_address_and_they_come_back_on_reload()
    {
        SignInAs("company7@portal.test");
        // The profile is edited before rendering so the page loads it in this state.
        Api.Store.ProfileOf(Api.Store.Users.Single(u => u.Email == "company7@portal.test")).Surname = ""; // as registration leaves it
        var page = Render<ProfileSetting>();
        // The first expansion panel holds the profile; its Edit button shows up only after the
        // load, hence the wait.
        page.WaitForAssertion(() => Button(page.FindAll(".mud-expand-panel")[0].QuerySelectorAll("button"), "Edit"));
        // The fourth input of the profile form is the job title, which the store is later searched
        // by.
        page.FindAll("form input")[3].Change("Managing Director");
        page.Find("form").Submit();
        page.WaitForAssertion(() => Assert.Contains("Your profile is updated.", Snackbars));

        page.WaitForAssertion(() => Button(page.FindAll(".mud-expand-panel")[1].QuerySelectorAll("button"), "Edit"));
        // The address form appears only after the second panel's Edit re-renders the page, so
        // filling its first input is retried.
        page.WaitForAssertion(() => page.FindAll("form input")[0].Change("12 Marina Road"));
        page.FindAll("form input")[2].Change("Lagos");
        page.Find("form").Submit();

        // SingleOrDefault with ?. yields null until the save lands, so the wait simply retries; a
        // second profile with that job title would make it throw instead.
        page.WaitForAssertion(() => Assert.Equal("Lagos", Api.Store.Profiles.Values.SingleOrDefault(p => p.JobTitle == "Managing Director")?.City));
        var again = Render<ProfileSetting>();
        again.WaitForAssertion(() => Assert.Contains("Managing Director", again.Markup));
        Assert.Contains("12 Marina Road", again.Markup);
        Assert.Contains("Lagos", again.Markup);
    }

    [Fact]
    public void A_company_uploads_its_logo_sees_it_and_removes_it()
    {
        SignInAs("company5@portal.test");
        // A logo saved before: its link shows once the page has loaded, which would otherwise undo a quicker upload.
        var profile = Api.Store.ProfileOf(Api.Store.Users.Single(u => u.Email == "company5@portal.test"));
        (profile.Avatar, profile.AvatarName, profile.AvatarContentType) = (new byte[] { 1 }, "old.png", "image/png");
        var page = Render<CustomerLogo>();
        // The old logo's link must be shown before uploading, or the page's late load would
        // replace the new upload.
        page.WaitForAssertion(() => Assert.Contains("/api/files/avatars/", page.Markup));
        var png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");
        page.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromBinary(png, "logo.png", contentType: "image/png"));
        // The uploaded image is previewed as a data URL before anything is saved.
        page.WaitForAssertion(() => Assert.Contains("data:image/png;base64", page.Markup));
        Button(page.FindAll("form button"), "Save & Continue");
        // Saving stores exactly the uploaded bytes on the profile.
        page.WaitForAssertion(() => Assert.Equal(png, profile.Avatar));

        var again = Render<CustomerLogo>();
        again.WaitForAssertion(() => Assert.Contains("/api/files/avatars/", again.Markup));
        // The floating action button removes the logo, after which its link is gone from the page.
        again.Find(".mud-fab").Click();
        again.WaitForAssertion(() => Assert.DoesNotContain("/api/files/avatars/", again.Markup));
    }

    [Fact]
    public async Task A_one_time_code_confirms_only_its_own_number_once()
    {
        var api = Api.CreateApiClient();
        // Asks the API for a code for a number; the response's "secret" is the key under which the
        // store keeps that code.
        var sent = await api.PostAsJsonAsync("Accounts/ResendMobileConfirmation", new { MobileNumber = "+2348039999999" });
        var key = (await sent.Content.ReadFromJsonAsync<System.Text.Json.JsonElement>()).GetProperty("secret").GetString();
        var code = Api.Store.MobileCodes[key].Code;

        // A wrong code and an unknown key are both refused; the right pair succeeds once and is
        // refused on its second use.
        Assert.False(await api.GetFromJsonAsync<bool>($"Common/VerifyOtp?key={key}&otp=000000"));
        Assert.False(await api.GetFromJsonAsync<bool>($"Common/VerifyOtp?key=unknown&otp={code}"));
        Assert.True(await api.GetFromJsonAsync<bool>($"Common/VerifyOtp?key={key}&otp={code}"));
        Assert.False(await api.GetFromJsonAsync<bool>($"Common/VerifyOtp?key={key}&otp={code}"));
    }

    [Fact]
    public void The_profile_rules_require_name_and_surname_and_keep_to_the_stored_lengths()
    {
        var rules = new CurrentUserForEditValidator();
        Assert.True(rules.Validate(new CurrentUserForEdit { Name = "Ada", Surname = "Obi" }).IsValid);
        // Surname is missing, a 65-character job title and a 21-character phone number are over
        // their limits, and the errors come back in this order of property names.
        Assert.Equal(new[] { "Surname", "JobTitle", "PhoneNumber" },
            rules.Validate(new CurrentUserForEdit { Name = "Ada", JobTitle = new string('x', 65), PhoneNumber = new string('1', 21) }).Errors.Select(e => e.PropertyName));
    }

    [Fact]
    public void A_code_sent_to_an_invalid_number_shows_the_api_message_in_the_dialog()
    {
        var page = Render<Register>();
        var inputs = page.FindAll("form input");
        inputs[0].Change("Shortco Ltd"); inputs[1].Change("shortco@portal.test"); inputs[2].Change("Passw0rd!");
        // No dial code is chosen and the number is only two digits; the API's message about the
        // number must show in the dialog.
        page.FindAll("form input")[4].Change("12");
        Button(page.FindAll("form button"), "Register");

        Dialogs.WaitForAssertion(() => Assert.Contains("A valid mobile number is required.", Dialogs.Markup));
    }
}
