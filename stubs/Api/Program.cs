/*
 * Stand-in of the portal's backend API, which is not part of this project. It serves the routes
 * the portal's clients call under /api, from data held in memory and seeded at start (Data/Store),
 * with the JSON wire format the portal's HttpService reads: a 2xx body is the reply itself, any
 * other carries { status, message, validationErrors }.
 */
using Taltelor.Api.Data;
using Taltelor.Api.Endpoints;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddSingleton<Store>();
builder.AddStandInAuthentication();
builder.AddDataExportHub();
builder.Services.AddCors(options => options.AddDefaultPolicy(policy =>
    policy.WithOrigins(builder.Configuration.GetSection("AllowedOrigins").Get<string[]>() ?? Array.Empty<string>())
        .AllowAnyHeader().AllowAnyMethod()));

var app = builder.Build();
app.UseCors();
app.UseAuthentication();
app.UseAuthorization();

var api = app.MapGroup("/api");
api.MapHomeEndpoints();
api.MapFpiEndpoints();
api.MapCertificateEndpoints();
api.MapAccountEndpoints();
api.MapManageEndpoints();
api.MapCommonEndpoints();
api.MapMasterDataEndpoints();
api.MapAnnouncementEndpoints();
api.MapRoleEndpoints();
api.MapCompanyEndpoints();
api.MapAdminEndpoints();
api.MapCertificateLifecycleEndpoints();
api.MapDashboardEndpoints();
api.MapRemarkEndpoints();
api.MapAppNotificationEndpoints();
app.MapStoredFiles();
app.MapDataExportHub();

app.Run();
