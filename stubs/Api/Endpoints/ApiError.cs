/*
 * The stand-in's error replies, in the shape of the portal's ExceptionResult.
 */
namespace Taltelor.Api.Endpoints;

public static class ApiError
{
    public static IResult Create(int status, string message, Dictionary<string, List<string>> validationErrors = null) =>
        Results.Json(new { status, message, validationErrors = validationErrors ?? new() }, statusCode: status);

    public static IResult NotFound(string message) => Create(StatusCodes.Status404NotFound, message);

    public static IResult Invalid(string field, string message) =>
        Create(StatusCodes.Status400BadRequest, message, new() { [field] = new() { message } });
}
