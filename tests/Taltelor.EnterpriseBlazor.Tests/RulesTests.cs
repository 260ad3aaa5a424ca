/*
 * The rules the public jobs rest on: the contact form's validator and the HTTP layer's error paths.
 */
using Taltelor.Application.Shared.Home;
using Taltelor.EnterpriseBlazor.Enums;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Services;

namespace Taltelor.EnterpriseBlazor.Tests;

/// <summary>
/// These tests call the validator, an enum extension and HttpService directly, without rendering.
/// The fixture only supplies a client to the in-process API.
/// </summary>
public class RulesTests : IClassFixture<ApiFactory>
{
    private readonly ApiFactory _api;

    public RulesTests(ApiFactory api)
    {
        _api = api;
    }

    /// <summary>
    /// This message passes every rule, and each test spoils only the fields it checks.
    /// </summary>
    private static ContactUs ValidMessage() => new()
    {
        OrganizationName = "Acme Ltd", Website = "acme.com.ng", CompanyEmail = "info@acme.com.ng",
        PhoneNumber = "08031112222", Message = "Please call us.",
    };

    [Fact]
    public async Task Contact_validator_checks_each_field_and_wants_a_ng_address()
    {
        var validator = new Pages.Index.ContactusFluentValidator();
        var message = ValidMessage();
        // ValidateValue checks one named property and returns its messages, which are empty when
        // the value is valid.
        Assert.Empty(await validator.ValidateValue(message, nameof(ContactUs.CompanyEmail)));

        // A nineteen-digit phone number is refused. A .com address yields exactly the .ng message,
        // and the website stays valid.
        message.PhoneNumber = "0803111222233334444";
        message.CompanyEmail = "info@acme.com";
        Assert.NotEmpty(await validator.ValidateValue(message, nameof(ContactUs.PhoneNumber)));
        Assert.Equal(new[] { "Invalid email. Email must be .ng" }, await validator.ValidateValue(message, nameof(ContactUs.CompanyEmail)));
        Assert.Empty(await validator.ValidateValue(message, nameof(ContactUs.Website)));

        // This address ends in .ng, so whatever else the rules report, the .ng message must not be
        // among them.
        message.CompanyEmail = "not an address.ng";
        Assert.DoesNotContain("Invalid email. Email must be .ng", await validator.ValidateValue(message, nameof(ContactUs.CompanyEmail)));
    }

    [Fact]
    public void A_status_value_with_no_member_has_no_display_name()
    {
        // Zero matches no CompanyStatus member, and GetDisplayName returns null for it rather than
        // a name.
        Assert.Null(((CompanyStatus)0).GetDisplayName());
    }

    [Fact]
    public async Task A_refused_request_carries_the_api_message_and_field_errors()
    {
        var http = new HttpService(_api.CreateApiClient());
        var message = ValidMessage();
        // An empty message makes the API answer 400 with field errors.
        message.Message = "";

        // Post does not throw on the refusal. It returns a failed reply whose Response is an
        // ExceptionResult holding the status and the errors keyed by field name.
        var reply = await http.Post<ContactUs, bool>("Home/SendMessage", message);

        Assert.False(reply.Success);
        var error = Assert.IsType<ExceptionResult>(reply.Response);
        Assert.Equal(400, error.Status);
        Assert.Equal("Message is required.", Assert.Single(error.ValidationErrors["Message"]));
    }

    [Fact]
    public async Task An_unreachable_api_gives_an_exception_result()
    {
        // The client aims at a loopback port the test treats as unreachable. The failed connection
        // must come back as a failed reply carrying a message, not as an exception.
        var http = new HttpService(new HttpClient { BaseAddress = new Uri("http://127.0.0.1:9/api/") });

        var reply = await http.Get<HomeInsightDto>("Home/GetHomeInsight");

        Assert.False(reply.Success);
        Assert.False(string.IsNullOrEmpty(Assert.IsType<ExceptionResult>(reply.Response).Message));
    }
}
