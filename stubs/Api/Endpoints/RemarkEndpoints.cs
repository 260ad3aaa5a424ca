/*
 * Remarks on an application (Remark/*, RemarksClient): the staff write, edit and delete them; the
 * staff read any company's and a company reads its own. A new remark is recorded in the audit trail
 * and notified to the company's users.
 */
using System.Security.Claims;
using Taltelor.Api.Data;
using Taltelor.Application.Shared.Common;
using Taltelor.Application.Shared.Remark;

namespace Taltelor.Api.Endpoints;

public static class RemarkEndpoints
{
    /// <summary>CreateorEditRemarkDto with the remark's Id, which that DTO lacks (0 or absent: a new remark).</summary>
    public record RemarkInput(int Id, int CompanyId, string Message);

    public static void MapRemarkEndpoints(this RouteGroupBuilder api)
    {
        var remarks = api.ApplicationGroup("/Remark");

        remarks.MapPost("/GetAll", (GetAllRecordInput input, Store store, ClaimsPrincipal user) =>
        {
            lock (store.Lock)
            {
                var companyId = user.IsInRole("Company") ? store.CompanyOf(user)?.Id ?? -1 : input.CompanyId;
                return Results.Ok(store.Remarks.Where(r => r.CompanyId == companyId && ApplicationSupport.Matches(input.SearchText, r.Message))
                    .OrderByDescending(r => r.LastUpdated)
                    .Select(r => new RemarkDto { Message = r.Message, LastUpdated = r.LastUpdated }).ToList());
            }
        }).RequireAuthorization();

        remarks.MapPost("/CreateOrEdit", (RemarkInput input, Store store, ClaimsPrincipal user) =>
        {
            if (string.IsNullOrWhiteSpace(input.Message))
                return ApiError.Invalid("Message", "Write the remark.");
            lock (store.Lock)
            {
                var me = store.UserOf(user);
                if (input.Id != 0)
                {
                    var remark = store.Remarks.FirstOrDefault(r => r.Id == input.Id);
                    if (remark == null)
                        return ApiError.NotFound("No such remark.");
                    remark.Message = input.Message.Trim();
                    remark.LastUpdated = DateTime.Now;
                    store.Record(remark.CompanyId, me, $"Remark changed: {remark.Message}");
                    return Results.Ok("Remark updated.");
                }
                var company = store.Companies.FirstOrDefault(c => c.Id == input.CompanyId);
                if (company == null)
                    return ApiError.NotFound("No such company.");
                store.AddRemark(company, input.Message.Trim(), me);
                return Results.Ok("Remark saved.");
            }
        }).Staff();

        remarks.MapGet("/GetForEdit", (int id, Store store) =>
        {
            lock (store.Lock)
            {
                var remark = store.Remarks.FirstOrDefault(r => r.Id == id);
                return remark == null ? ApiError.NotFound("No such remark.") : Results.Ok(new RemarkInput(remark.Id, remark.CompanyId, remark.Message));
            }
        }).Staff();

        remarks.MapDelete("/Delete", (int id, Store store, ClaimsPrincipal user) =>
        {
            lock (store.Lock)
            {
                var remark = store.Remarks.FirstOrDefault(r => r.Id == id);
                if (remark == null)
                    return ApiError.NotFound("No such remark.");
                store.Remarks.Remove(remark);
                store.Record(remark.CompanyId, store.UserOf(user), $"Remark deleted: {remark.Message}");
                return Results.Ok("Remark deleted.");
            }
        }).Staff();
    }
}
