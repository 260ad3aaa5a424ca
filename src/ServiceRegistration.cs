/*
 * Every service the portal's pages and components inject, in one place, so the app and its tests
 * register exactly the same classes. The HttpClient is shared: the sign-in sets its bearer header.
 */
using Append.Blazor.Printing;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor.Services;
using Taltelor.EnterpriseBlazor.Consumers;
using Taltelor.EnterpriseBlazor.Interfaces;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Interfaces.Providers;
using Taltelor.EnterpriseBlazor.Interfaces.Services;
using Taltelor.EnterpriseBlazor.Providers;
using Taltelor.EnterpriseBlazor.Services;

namespace Taltelor.EnterpriseBlazor
{
    /// <summary>
    /// Registers the HttpClient, MudBlazor, local storage and the authorization policies first,
    /// then each API client, then the app's own services. Every registration is scoped, and in a
    /// WebAssembly app a scoped service lives as long as the app. So every client, HttpService and
    /// AuthStateProvider share one HttpClient and its default headers.
    /// </summary>
    public static class ServiceRegistration
    {
        /// <summary>
        /// apiBaseAddress becomes the HttpClient's BaseAddress, so relative request URLs resolve
        /// against it. It must therefore be an absolute Uri. The method returns the same
        /// collection, so calls can be chained.
        /// </summary>
        public static IServiceCollection AddPortalServices(this IServiceCollection services, Uri apiBaseAddress)
        {
            // A factory sets the base address once. AuthStateProvider later sets
            // DefaultRequestHeaders.Authorization on this same instance, and HttpService sends
            // every request through it.
            services.AddScoped(_ => new HttpClient { BaseAddress = apiBaseAddress });
            services.AddMudServices();
            services.AddBlazoredLocalStorage();
            services.AddAuthorizationCore(options =>
            {
                // The application lists by status, for the roles whose menu links to them.
                options.AddPolicy("AwaitingPolicy", policy => policy.RequireRole("Super-Admin", "Admin"));
                // RequireRole with several names passes when the user holds any one of them, so
                // Super-Admin alone satisfies every policy here. The names are checked against
                // claims of type ClaimTypes.Role, because AuthStateProvider sets that as the
                // identity's role claim type.
                options.AddPolicy("ConfirmedPolicy", policy => policy.RequireRole("Super-Admin", "Admin", "Approver"));
                // Approved and Certified are the only policies that also admit Validator. Awaiting
                // is the only one closed to Approver.
                options.AddPolicy("ApprovedPolicy", policy => policy.RequireRole("Super-Admin", "Admin", "Approver", "Validator"));
                options.AddPolicy("RejectedPolicy", policy => policy.RequireRole("Super-Admin", "Admin", "Approver"));
                options.AddPolicy("CertifiedPolicy", policy => policy.RequireRole("Super-Admin", "Admin", "Approver", "Validator"));
            });

            // Each interface maps to one implementation. If the same interface were added twice,
            // the later registration would be the one injected.
            services.AddScoped<IHttpService, HttpService>();
            services.AddScoped<IAccountsClient, AccountsClient>();
            services.AddScoped<IAdminClient, AdminClient>();
            services.AddScoped<IAnnouncementClient, AnnouncementClient>();
            services.AddScoped<IAppNotificationClient, AppNotificationClient>();
            services.AddScoped<ICertificateClient, CertificateClient>();
            services.AddScoped<ICommonClient, CommonClient>();
            services.AddScoped<ICompanyClient, CompanyClient>();
            services.AddScoped<ICountryClient, CountryClient>();
            services.AddScoped<IDashboardClient, DashboardClient>();
            services.AddScoped<IDesignationClient, DesignationClient>();
            services.AddScoped<IFieldValueClient, FieldValueClient>();
            services.AddScoped<IFpiClient, FpiClient>();
            services.AddScoped<IHomeClient, HomeClient>();
            services.AddScoped<IManageClient, ManageClient>();
            services.AddScoped<IPermissionsClient, PermissionsClient>();
            services.AddScoped<IRemarksClient, RemarksClient>();
            services.AddScoped<IRolesClient, RolesClient>();
            services.AddScoped<IStateClient, StateClient>();
            services.AddScoped<ITechnicalSkillClient, TechnicalSkillClient>();

            services.AddScoped<IBreadcrumbService, BreadcrumbService>();
            services.AddScoped<IAppStateManager, AppStateManager>();
            services.AddScoped<ISessionStorageService, SessionStorageService>();
            // AccessTokenProvider reads both local storage and the ISessionStorageService
            // registered above, and AuthStateProvider gets its token from it.
            services.AddScoped<IAccessTokenProvider, AccessTokenProvider>();
            // AuthenticationStateProvider resolves to this same instance. Code that injects
            // AuthStateProvider to call NotifyUserAuthentication or NotifyUserLogout therefore
            // raises the event that Blazor's authorization components listen to. Two separate
            // registrations would create two instances, and those notifications would not reach
            // the components.
            services.AddScoped<AuthStateProvider>();
            services.AddScoped<AuthenticationStateProvider>(sp => sp.GetRequiredService<AuthStateProvider>());
            services.AddScoped<IAuthenticationService, AuthenticationService>();
            services.AddScoped<IApiUrlProvider, ApiUrlProvider>();
            services.AddScoped<ILocalizationService, LocalizationService>();
            services.AddScoped<INavigationService, NavigationService>();
            services.AddScoped<IPrintingService, PrintingService>();
            return services;
        }
    }
}
