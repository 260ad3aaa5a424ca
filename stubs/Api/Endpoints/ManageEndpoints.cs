/*
 * The signed-in user's own account (Manage): the profile and address fields of the settings pages,
 * the avatar (for a Company user also its company's logo), kept in memory and served under
 * /api/files/avatars, a fresh token pair in place of an authenticator reset, and the password.
 */
using System.Security.Claims;
using Taltelor.Api.Data;

namespace Taltelor.Api.Endpoints;

public static class ManageEndpoints
{
    public record UpdateUserProfileCommand(string Name, string Surname, string JobTitle, string PhoneNumber, string MobileNumber,
        string MobileCountryCode, string City, string ZipCode, string SupplierId, string StreetAddress, string OptionalAddress);
    public record ChangePasswordCommand(string CurrentPassword, string NewPassword, string ConfirmNewPassword);

    private static readonly Dictionary<string, string> ImageTypes = new(StringComparer.OrdinalIgnoreCase)
    {
        [".png"] = "image/png", [".jpg"] = "image/jpeg", [".jpeg"] = "image/jpeg", [".gif"] = "image/gif", [".webp"] = "image/webp",
    };

    /// <summary>
    /// The address the browser loads a user's avatar from, on the API's own host; null without one.
    /// </summary>
    public static string AvatarUriOf(HttpRequest request, User user, UserProfile profile) =>
        profile.Avatar == null ? null : $"{request.Scheme}://{request.Host}/api/files/avatars/{user.Id}/{profile.AvatarName}";

    public static void MapManageEndpoints(this RouteGroupBuilder api)
    {
        var manage = api.MapGroup("/Manage").RequireAuthorization();
        manage.MapGet("/GetUser", (ClaimsPrincipal principal, Store store) =>
        {
            lock (store.Lock)
            {
                var user = store.UserOf(principal);
                var profile = store.ProfileOf(user);
                return Results.Ok(new { profile.Name, profile.Surname, user.Email, profile.JobTitle, profile.PhoneNumber });
            }
        });
        manage.MapGet("/GetUserProfile", (ClaimsPrincipal principal, Store store) =>
        {
            lock (store.Lock)
            {
                var user = store.UserOf(principal);
                var p = store.ProfileOf(user);
                var country = store.Countries.FirstOrDefault(c => c.NumaricIsoCode.ToString() == p.MobileCountryCode);
                return Results.Ok(new
                {
                    p.Name, p.Surname, user.Email, p.JobTitle, p.PhoneNumber, p.MobileNumber, p.MobileCountryCode, p.City, p.ZipCode,
                    p.SupplierId, p.StreetAddress, p.OptionalAddress, CountryName = country?.Name,
                });
            }
        });
        manage.MapGet("/GetUserAvatar", (ClaimsPrincipal principal, Store store, HttpRequest request) =>
        {
            lock (store.Lock)
            {
                var user = store.UserOf(principal);
                var avatarUri = AvatarUriOf(request, user, store.ProfileOf(user));
                return Results.Ok(new { avatarUri, isAvatarAdded = avatarUri != null });
            }
        });
        manage.MapPut("/UpdateUserProfile", (UpdateUserProfileCommand command, ClaimsPrincipal principal, Store store) =>
        {
            if (string.IsNullOrWhiteSpace(command.Name))
                return ApiError.Invalid("Name", "Name is required.");
            if (!string.IsNullOrWhiteSpace(command.PhoneNumber) && AccountEndpoints.MobileNumberOf(command.PhoneNumber) == null)
                return ApiError.Invalid("PhoneNumber", "The phone number is not valid.");
            lock (store.Lock)
            {
                var user = store.UserOf(principal);
                var profile = store.ProfileOf(user);
                profile.Name = command.Name.Trim();
                profile.Surname = command.Surname?.Trim();
                profile.JobTitle = command.JobTitle?.Trim();
                profile.PhoneNumber = command.PhoneNumber?.Trim();
                user.FullName = $"{profile.Name} {profile.Surname}".Trim();
            }
            return Results.Ok("Your profile is updated.");
        });
        manage.MapPut("/UpdateUserAddress", (UpdateUserProfileCommand command, ClaimsPrincipal principal, Store store) =>
        {
            var mobile = string.IsNullOrWhiteSpace(command.MobileNumber) ? null : AccountEndpoints.MobileNumberOf(command.MobileNumber);
            if (!string.IsNullOrWhiteSpace(command.MobileNumber) && mobile == null)
                return ApiError.Invalid("MobileNumber", "The mobile number is not valid.");
            var dialCode = command.MobileCountryCode?.Trim().TrimStart('+');
            lock (store.Lock)
            {
                if (!string.IsNullOrEmpty(dialCode) && !store.Countries.Any(c => c.NumaricIsoCode.ToString() == dialCode))
                    return ApiError.Invalid("MobileCountryCode", "Pick a country code from the list.");
                var profile = store.ProfileOf(store.UserOf(principal));
                profile.MobileNumber = mobile;
                profile.MobileCountryCode = dialCode;
                profile.City = command.City?.Trim();
                profile.ZipCode = command.ZipCode?.Trim();
                profile.SupplierId = command.SupplierId?.Trim();
                profile.StreetAddress = command.StreetAddress?.Trim();
                profile.OptionalAddress = command.OptionalAddress?.Trim();
            }
            return Results.Ok("Your address is updated.");
        });
        // The app's settings page posts the form to UpdateUserAvatarFormData; both names are served.
        foreach (var route in new[] { "/UpdateUserAvatar", "/UpdateUserAvatarFormData" })
            manage.MapPost(route, UpdateUserAvatar).DisableAntiforgery();
        manage.MapPost("/ResetAuthenticator", (ClaimsPrincipal principal, Store store, IConfiguration configuration, HttpRequest request) =>
        {
            lock (store.Lock)
                return Results.Ok(new
                {
                    authResponse = AccountEndpoints.IssueTokens(store.UserOf(principal), store, configuration, request, false),
                    statusMessage = "Your authenticator app key has been reset; you are signed in again with new tokens.",
                });
        });
        manage.MapPost("/ChangePassword", (ChangePasswordCommand command, ClaimsPrincipal principal, Store store) =>
        {
            if (string.IsNullOrEmpty(command.CurrentPassword))
                return ApiError.Invalid("CurrentPassword", "The current password is required.");
            if (string.IsNullOrEmpty(command.NewPassword) || command.NewPassword.Length < 8 || !command.NewPassword.Any(char.IsDigit))
                return ApiError.Invalid("NewPassword", "The new password needs at least 8 characters, one of them a digit.");
            if (command.NewPassword != command.ConfirmNewPassword)
                return ApiError.Invalid("ConfirmNewPassword", "The new password and its confirmation do not match.");
            lock (store.Lock)
            {
                var user = store.UserOf(principal);
                if (user.Password != command.CurrentPassword)
                    return ApiError.Invalid("CurrentPassword", "The current password is not correct.");
                user.Password = command.NewPassword;
            }
            return Results.Ok("Your password is changed.");
        });

        api.MapGet("/files/avatars/{userId:int}/{name}", (int userId, string name, Store store) =>
        {
            lock (store.Lock)
                return store.Profiles.TryGetValue(userId, out var profile) && profile.Avatar != null && profile.AvatarName == name
                    ? Results.File(profile.Avatar, profile.AvatarContentType)
                    : ApiError.NotFound("No such avatar.");
        });
    }

    private static async Task<IResult> UpdateUserAvatar(HttpRequest request, ClaimsPrincipal principal, Store store)
    {
        if (!request.HasFormContentType)
            return ApiError.Create(StatusCodes.Status400BadRequest, "Send the avatar as a multipart form.");
        var form = await request.ReadFormAsync();
        var added = bool.TryParse(form["IsAvatarAdded"], out var value) && value;
        var file = form.Files.GetFile("Avatar") ?? form.Files.FirstOrDefault();
        byte[] bytes = null;
        string contentType = null;
        if (added && file != null)
        {
            var extension = Path.GetExtension(file.FileName ?? "");
            if (!ImageTypes.TryGetValue(extension, out contentType))
                return ApiError.Invalid("Avatar", "The avatar must be a PNG, JPEG, GIF or WebP image.");
            if (file.Length == 0 || file.Length > 2 * 1024 * 1024)
                return ApiError.Invalid("Avatar", "The avatar must be an image of at most 2 MB.");
            using var stream = new MemoryStream();
            await file.CopyToAsync(stream);
            bytes = stream.ToArray();
        }
        lock (store.Lock)
        {
            var user = store.UserOf(principal);
            var profile = store.ProfileOf(user);
            if (added && bytes == null && profile.Avatar == null)
                return ApiError.Invalid("Avatar", "Choose an image to upload.");
            if (!added)
                (profile.Avatar, profile.AvatarName, profile.AvatarContentType) = (null, null, null);
            else if (bytes != null)
                (profile.Avatar, profile.AvatarName, profile.AvatarContentType) = (bytes, $"{Store.NewCode(4)}{Path.GetExtension(file.FileName).ToLowerInvariant()}", contentType);
            var company = store.CompanyOf(principal);
            if (company != null)
                company.AvatarUri = AvatarUriOf(request, user, profile);
            if (company?.FormStatus == 2 && added) // the logo is the application form's step 2
                company.FormStatus = 3;
            return Results.Ok(!added ? "Your avatar is removed." : bytes != null ? "Your avatar is saved." : "Your avatar is unchanged.");
        }
    }
}
