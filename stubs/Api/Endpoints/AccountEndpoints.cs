/*
 * Sign-in and the end of a session. A signed-in user gets a JWT whose claims carry the user's id,
 * e-mail, name and role under the claim types the portal reads; a session that was ended is refused
 * from then on, even while its token has not expired.
 */
using System.Security.Claims;
using System.Text;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using Taltelor.Api.Data;

namespace Taltelor.Api.Endpoints;

public static class AccountEndpoints
{
    public record LoginRequest(string Email, string Password, bool RememberMe);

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
        accounts.MapPost("/Login", (LoginRequest request, Store store, IConfiguration configuration) =>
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
            var token = new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
            {
                Issuer = configuration["Jwt:Issuer"],
                Expires = DateTime.UtcNow.AddHours(request.RememberMe ? 72 : 8),
                SigningCredentials = new SigningCredentials(SigningKey(configuration), SecurityAlgorithms.HmacSha256),
                Claims = new Dictionary<string, object>
                {
                    [ClaimTypes.NameIdentifier] = user.Id.ToString(),
                    [ClaimTypes.Email] = user.Email,
                    [ClaimTypes.Role] = user.Role,
                    ["FullName"] = user.FullName,
                    ["AvatarUri"] = "/images/default-avatar.jpg",
                    ["JobTitle"] = user.Role,
                },
            });
            return Results.Ok(new { accessToken = token, refreshToken = Guid.NewGuid().ToString("N") });
        });
        accounts.MapGet("/LogoutSession", (string accessToken, Store store) =>
        {
            lock (store.Lock)
                store.EndedSessions.Add(accessToken);
            return Results.Ok("Signed out.");
        }).RequireAuthorization();
    }
}
