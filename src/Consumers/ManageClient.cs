/*
 * Forwards the profile, avatar, password and authenticator calls to the API, one IHttpService call
 * per method on a fixed route under Manage/. The three reads use GET with no arguments, the
 * profile and address updates use PUT, and the avatar, authenticator and password calls use POST.
 * The injected service is the only state, so the methods can be called in any order. Every method
 * returns the service's HttpResponseWrapper<object> as is, whatever reply type it names.
 */
using Taltelor.EnterpriseBlazor.Features.Identity.Manage.Commands.ChangeUserPassword;
using Taltelor.EnterpriseBlazor.Features.Identity.Manage.Commands.ResetAuthenticator;
using Taltelor.EnterpriseBlazor.Features.Identity.Manage.Commands.UpdateUserProfile;
using Taltelor.EnterpriseBlazor.Features.Identity.Manage.Queries.GetUser;
using Taltelor.EnterpriseBlazor.Features.Identity.Manage.Queries.GetUserAvatar;
using Taltelor.EnterpriseBlazor.Features.Identity.Manage.Queries.GetUserProfile;
using Taltelor.EnterpriseBlazor.Interfaces;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using System.Net.Http;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Consumers
{
    public class ManageClient : IManageClient
    {
        private readonly IHttpService _httpService;

        public ManageClient(IHttpService httpService)
        {
            _httpService = httpService;
        }

        public async Task<HttpResponseWrapper<object>> GetUser()
        {
            return await _httpService.Get<CurrentUserForEdit>("Manage/GetUser");
        }

        public async Task<HttpResponseWrapper<object>> GetUserProfile()
        {
            return await _httpService.Get<CurrentUserProfileForEdit>("Manage/GetUserProfile");
        }

        public async Task<HttpResponseWrapper<object>> GetUserAvatar()
        {
            return await _httpService.Get<UserAvatarForEdit>("Manage/GetUserAvatar");
        }

        public async Task<HttpResponseWrapper<object>> UpdateUserProfile(UpdateUserProfileCommand request)
        {
            return await _httpService.Put<UpdateUserProfileCommand, string>("Manage/UpdateUserProfile", request);
        }

        /// <summary>
        /// Sends the same UpdateUserProfileCommand as UpdateUserProfile, only to a different route,
        /// so both calls share one request shape.
        /// </summary>
        public async Task<HttpResponseWrapper<object>> UpdateUserAddress(UpdateUserProfileCommand request)
        {
            return await _httpService.Put<UpdateUserProfileCommand, string>("Manage/UpdateUserAddress", request);
        }

        public async Task<HttpResponseWrapper<object>> UpdateUserAvatarFormData(MultipartFormDataContent request)
        {
            // The caller builds the multipart body. It goes as is to PostFormData rather than to
            // Post, on the route Manage/UpdateUserAvatar.
            return await _httpService.PostFormData<MultipartFormDataContent, string>("Manage/UpdateUserAvatar", request);
        }

        public async Task<HttpResponseWrapper<object>> ResetAuthenticator()
        {
            // Passes no request object; only the reply type ResetAuthenticatorResponse is named.
            return await _httpService.Post<ResetAuthenticatorResponse>("Manage/ResetAuthenticator");
        }

        public async Task<HttpResponseWrapper<object>> ChangePassword(ChangeUserPasswordCommand request)
        {
            return await _httpService.Post<ChangeUserPasswordCommand, string>("Manage/ChangePassword", request);
        }
    }
}
