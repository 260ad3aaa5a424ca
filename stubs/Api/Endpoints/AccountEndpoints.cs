/*
 * Sign-in and the end of a session. A signed-in user gets a JWT whose claims carry the user's id,
 * e-mail, name and role under the claim types the portal reads; a session that was ended is refused
 * from then on, even while its token has not expired. A company registers an account, confirms its
 * e-mail from the link written to the log (no e-mail is sent) and confirms a mobile number with a
 * one-time code, also written to the log in place of an SMS; until its e-mail is confirmed it
 * cannot sign in.
 */
using System.Net.Mail;
using System.Security.Claims;
using System.Text;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using Taltelor.Api.Data;
using Taltelor.Application.Shared.Company;

namespace Taltelor.Api.Endpoints;

public static class AccountEndpoints
{
    public record LoginRequest(string Email, string Password, bool RememberMe);
    public record RegisterRequest(string CompanyName, string Email, string Password, string MobileNumber, string MobileCountryCode, DateTime? DateOfBirth);
    public record ConfirmEmailCommand(string UserId, string Code);
    public record ResendMobileConfirmationCommand(string MobileNumber);
    public record AuthResponse(string AccessToken, string RefreshToken);

    public static SymmetricSecurityKey SigningKey(IConfiguration configuration) =>
        new(Encoding.UTF8.GetBytes(configuration["Jwt:Key"]));

    public static void AddStandInAuthentication(this WebApplicationBuilder builder)
    {
        builder.Services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme).AddJwtBearer(options =>
        {
            options.MapInboundClaims = false;
            options.TokenValidationParameters = new TokenValidationParameters
            {
                ValidIssuer = builder.Configuration["Jwt:Issuer"],
                ValidateAudience = false,
                IssuerSigningKey = SigningKey(builder.Configuration),
                RoleClaimType = ClaimTypes.Role,
                NameClaimType = "FullName",
            };
            options.Events = new JwtBearerEvents
            {
                OnTokenValidated = context =>
                {
                    var store = context.HttpContext.RequestServices.GetRequiredService<Store>();
                    var token = context.Request.Headers.Authorization.ToString().Split(' ').Last();
                    lock (store.Lock)
                        if (store.EndedSessions.Contains(token))
                            context.Fail("This session has ended.");
                    return Task.CompletedTask;
                },
            };
        });
        builder.Services.AddAuthorization();
    }

    public static void MapAccountEndpoints(this RouteGroupBuilder api)
    {
        var accounts = api.MapGroup("/Accounts");
        accounts.MapPost("/Login", (LoginRequest request, Store store, IConfiguration configuration, HttpContext http) =>
        {
            if (string.IsNullOrWhiteSpace(request.Email))
                return ApiError.Invalid("Email", "E-mail is required.");
            if (string.IsNullOrWhiteSpace(request.Password))
                return ApiError.Invalid("Password", "Password is required.");
            User user;
            lock (store.Lock)
                user = store.Users.FirstOrDefault(u => string.Equals(u.Email, request.Email.Trim(), StringComparison.OrdinalIgnoreCase) && u.Password == request.Password);
            if (user == null)
                return ApiError.Create(StatusCodes.Status400BadRequest, "Invalid e-mail or password.");
            if (!user.EmailConfirmed)
                return ApiError.Create(StatusCodes.Status400BadRequest, "Your e-mail address is not confirmed yet: open the confirmation link sent to it, then sign in.");
            lock (store.Lock)
                return Results.Ok(IssueTokens(user, store, configuration, http.Request, request.RememberMe));
        });
        accounts.MapGet("/LogoutSession", (string accessToken, Store store) =>
        {
            lock (store.Lock)
                store.EndedSessions.Add(accessToken);
            return Results.Ok("Signed out.");
        }).RequireAuthorization();

        accounts.MapPost("/Register", (RegisterRequest request, Store store, ILoggerFactory loggers, IConfiguration configuration) =>
        {
            if (string.IsNullOrWhiteSpace(request.CompanyName))
                return ApiError.Invalid("CompanyName", "Company name is required.");
            if (string.IsNullOrWhiteSpace(request.Email) || !MailAddress.TryCreate(request.Email.Trim(), out _))
                return ApiError.Invalid("Email", "A valid e-mail address is required.");
            if (string.IsNullOrEmpty(request.Password) || request.Password.Length < 8 || !request.Password.Any(char.IsDigit))
                return ApiError.Invalid("Password", "The password needs at least 8 characters, one of them a digit.");
            var mobile = MobileNumberOf(request.MobileNumber);
            if (mobile == null)
                return ApiError.Invalid("MobileNumber", "A valid mobile number is required.");
            if (request.DateOfBirth > DateTime.Today)
                return ApiError.Invalid("DateOfBirth", "The date of birth cannot be in the future.");
            var email = request.Email.Trim();
            User user;
            string code;
            lock (store.Lock)
            {
                if (store.Users.Any(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase)))
                    return ApiError.Invalid("Email", "An account with this e-mail address already exists.");
                var company = new CompanyDto
                {
                    Id = Store.NextId(store.Companies.Select(c => c.Id)),
                    UId = Guid.NewGuid().ToString(),
                    ActiveStatus = 1,
                    FormStatus = 1,
                    CompanyName = request.CompanyName.Trim(),
                    Email = email,
                };
                store.Companies.Add(company);
                user = new User
                {
                    Id = Store.NextId(store.Users.Select(u => u.Id)), Email = email, Password = request.Password,
                    FullName = company.CompanyName, Role = "Company", CompanyId = company.Id, EmailConfirmed = false,
                };
                store.Users.Add(user);
                store.Profiles[user.Id] = new UserProfile
                {
                    Name = company.CompanyName, Surname = "", JobTitle = "Company", MobileNumber = mobile,
                    MobileCountryCode = request.MobileCountryCode?.Trim().TrimStart('+'), DateOfBirth = request.DateOfBirth,
                };
                code = Store.NewCode(24);
                store.EmailCodes[user.Id] = code;
            }
            loggers.CreateLogger("Taltelor.Api.Mail").LogWarning(
                "E-mail not sent (stand-in). To {Email}: confirm your account at {App}/account/ConfirmEmail?userId={UserId}&code={Code}",
                user.Email, configuration.GetSection("AllowedOrigins").Get<string[]>()?.FirstOrDefault() ?? "http://127.0.0.1:5000", user.Id, code);
            return Results.Ok($"Your account is registered. Open the confirmation link sent to {user.Email} to activate it.");
        });

        accounts.MapPost("/ConfirmEmail", (ConfirmEmailCommand request, Store store) =>
        {
            lock (store.Lock)
            {
                var user = store.Users.FirstOrDefault(u => u.Id.ToString() == request.UserId?.Trim());
                if (user == null || string.IsNullOrEmpty(request.Code) || !store.EmailCodes.TryGetValue(user.Id, out var code) || code != request.Code.Trim())
                    return ApiError.Create(StatusCodes.Status400BadRequest, "This confirmation link is not valid or has already been used.");
                store.EmailCodes.Remove(user.Id);
                user.EmailConfirmed = true;
                return Results.Ok($"Thank you, {user.Email} is confirmed. You can sign in now.");
            }
        });

        accounts.MapPost("/ResendMobileConfirmation", (ResendMobileConfirmationCommand request, Store store, ILoggerFactory loggers) =>
        {
            var mobile = MobileNumberOf(request.MobileNumber);
            if (mobile == null)
                return ApiError.Invalid("MobileNumber", "A valid mobile number is required.");
            return CommonEndpoints.SendCode(mobile, store, loggers);
        });
    }

    /// <summary>
    /// A mobile number with its spaces, dashes and brackets taken out: 7 to 15 digits, with or
    /// without a leading +; null if it is not one.
    /// </summary>
    public static string MobileNumberOf(string text)
    {
        var number = new string((text ?? "").Where(c => !" -()".Contains(c)).ToArray());
        var digits = number.StartsWith('+') ? number[1..] : number;
        return digits.Length is >= 7 and <= 15 && digits.All(char.IsAsciiDigit) ? number : null;
    }

    /// <summary>
    /// A new token pair for a user, as sign-in issues it. Call inside the store's lock.
    /// </summary>
    public static AuthResponse IssueTokens(User user, Store store, IConfiguration configuration, HttpRequest request, bool rememberMe)
    {
        var profile = store.ProfileOf(user);
        var token = new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
        {
            Issuer = configuration["Jwt:Issuer"],
            Expires = DateTime.UtcNow.AddHours(rememberMe ? 72 : 8),
            SigningCredentials = new SigningCredentials(SigningKey(configuration), SecurityAlgorithms.HmacSha256),
            Claims = new Dictionary<string, object>
            {
                [ClaimTypes.NameIdentifier] = user.Id.ToString(),
                [ClaimTypes.Email] = user.Email,
                [ClaimTypes.Role] = user.Role,
                ["FullName"] = user.FullName,
                ["AvatarUri"] = ManageEndpoints.AvatarUriOf(request, user, profile) ?? "/images/default-avatar.jpg",
                ["JobTitle"] = string.IsNullOrWhiteSpace(profile.JobTitle) ? user.Role : profile.JobTitle,
                // Two tokens issued in the same second for the same user would otherwise be equal,
                // and ending the session of one would end the other.
                ["jti"] = Guid.NewGuid().ToString("N"),
            },
        });
        return new AuthResponse(token, Guid.NewGuid().ToString("N"));
    }
}
