/*
 * The shared lists and checks (Common): the active countries for the country and dial-code pickers,
 * with a flag the stand-in draws itself (an SVG badge with the two-letter code, served under
 * /api/files/flags), and the one-time codes sent to a mobile number: GetOtp sends one to the
 * signed-in user's number, VerifyOtp checks a code against the secret it was sent under.
 */
using System.Security.Claims;
using Taltelor.Api.Data;
using Taltelor.Application.Shared.Countries;

namespace Taltelor.Api.Endpoints;

public static class CommonEndpoints
{
    public static string FlagUriOf(HttpRequest request, Country country) =>
        $"{request.Scheme}://{request.Host}/api/files/flags/{country.TwoLetterIsoCode.ToLowerInvariant()}.svg";

    /// <summary>A country as the pickers (and every CountryDto the stand-in hands out) show it.</summary>
    public static CountryDto CountryDtoOf(HttpRequest request, Country c) => new()
    {
        Id = c.Id, Name = c.Name, NumaricIsoCode = c.NumaricIsoCode, ThreeLetterIsoCode = c.ThreeLetterIsoCode,
        CountryFlag = FlagUriOf(request, c),
    };

    public static void MapCommonEndpoints(this RouteGroupBuilder api)
    {
        var common = api.MapGroup("/Common");
        common.MapGet("/GetCountriesSelecList", (Store store, HttpRequest request) =>
        {
            lock (store.Lock)
                return Results.Ok(store.Countries.Where(c => c.Active).OrderBy(c => c.DisplayOrder).ThenBy(c => c.Name)
                    .Select(c => CountryDtoOf(request, c)).ToList());
        });
        common.MapGet("/GetOtp", (ClaimsPrincipal principal, Store store, ILoggerFactory loggers) =>
        {
            string mobile;
            lock (store.Lock)
            {
                var profile = store.ProfileOf(store.UserOf(principal));
                mobile = string.IsNullOrEmpty(profile.MobileNumber) ? null : $"+{profile.MobileCountryCode}{profile.MobileNumber.TrimStart('+')}";
            }
            if (mobile == null)
                return ApiError.Invalid("MobileNumber", "Add a mobile number to your profile first.");
            return SendCode(mobile, store, loggers);
        }).RequireAuthorization();
        common.MapGet("/VerifyOtp", (string key, string otp, Store store) =>
        {
            if (string.IsNullOrWhiteSpace(key) || string.IsNullOrWhiteSpace(otp))
                return ApiError.Invalid("otp", "The code and its key are required.");
            lock (store.Lock)
            {
                // A right code is used up; a wrong or expired one is answered false, as the app expects.
                if (!store.MobileCodes.TryGetValue(key.Trim(), out var sent) || sent.ExpiresAt < DateTime.UtcNow || sent.Code != otp.Trim())
                    return Results.Ok(false);
                store.MobileCodes.Remove(key.Trim());
                return Results.Ok(true);
            }
        });

        api.MapGet("/files/flags/{code}.svg", (string code, Store store) =>
        {
            Country country;
            lock (store.Lock)
                country = store.Countries.FirstOrDefault(c => string.Equals(c.TwoLetterIsoCode, code, StringComparison.OrdinalIgnoreCase));
            if (country == null)
                return ApiError.NotFound("No such flag.");
            var hue = country.TwoLetterIsoCode.ToUpperInvariant().Aggregate(0, (h, c) => h * 31 + c) % 360;
            return Results.Text(
                $"<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"30\" height=\"20\" viewBox=\"0 0 30 20\"><rect width=\"30\" height=\"20\" fill=\"hsl({hue},55%,45%)\"/>" +
                $"<text x=\"15\" y=\"14\" font-family=\"sans-serif\" font-size=\"10\" fill=\"#fff\" text-anchor=\"middle\">{country.TwoLetterIsoCode.ToUpperInvariant()}</text></svg>",
                "image/svg+xml");
        });
    }

    /// <summary>
    /// Sends a new 6-digit code to a number (written to the log in place of an SMS), replacing any
    /// code sent to it before, and answers the secret it is kept under.
    /// </summary>
    public static IResult SendCode(string mobile, Store store, ILoggerFactory loggers)
    {
        var code = System.Security.Cryptography.RandomNumberGenerator.GetInt32(0, 1_000_000).ToString("D6");
        var secret = Store.NewCode();
        lock (store.Lock)
        {
            foreach (var stale in store.MobileCodes.Where(m => m.Value.MobileNumber == mobile || m.Value.ExpiresAt < DateTime.UtcNow).Select(m => m.Key).ToList())
                store.MobileCodes.Remove(stale);
            store.MobileCodes[secret] = new MobileCode(mobile, code, DateTime.UtcNow.AddMinutes(10));
        }
        loggers.CreateLogger("Taltelor.Api.Sms").LogWarning("SMS not sent (stand-in). To {Mobile}: your confirmation code is {Code}", mobile, code);
        return Results.Ok(new { secret });
    }
}
