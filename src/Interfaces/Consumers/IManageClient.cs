/*
 * Calls on the signed-in user's own account: profile, address, avatar, password and authenticator.
 */
using Taltelor.EnterpriseBlazor.Features.Identity.Manage.Commands.ChangeUserPassword;
using Taltelor.EnterpriseBlazor.Features.Identity.Manage.Commands.UpdateUserProfile;
using Taltelor.EnterpriseBlazor.Models;
using System.Net.Http;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Interfaces.Consumers
{
    /// <summary>
    /// Apart from UpdateUserAvatarFormData, which takes a multipart body the caller has already
    /// built, each call takes either nothing or a command object. Every call returns
    /// HttpResponseWrapper&lt;object&gt;.
    /// </summary>
    public interface IManageClient
    {
        Task<HttpResponseWrapper<object>> GetUser();

        Task<HttpResponseWrapper<object>> GetUserProfile();

        Task<HttpResponseWrapper<object>> GetUserAvatar();

        Task<HttpResponseWrapper<object>> UpdateUserProfile(UpdateUserProfileCommand request);

        /// <summary>
        /// Takes the same UpdateUserProfileCommand type as UpdateUserProfile.
        /// </summary>
        Task<HttpResponseWrapper<object>> UpdateUserAddress(UpdateUserProfileCommand request);

        Task<HttpResponseWrapper<object>> UpdateUserAvatarFormData(MultipartFormDataContent request);

        Task<HttpResponseWrapper<object>> ResetAuthenticator();

        Task<HttpResponseWrapper<object>> ChangePassword(ChangeUserPasswordCommand request);
    }
}
