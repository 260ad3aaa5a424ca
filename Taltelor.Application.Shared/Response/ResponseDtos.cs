/*
 * Data shared by the portal and its API: Response.
 */
namespace Taltelor.Application.Shared.Response
{
    /// <summary>
    /// Eight string fields plus IsExpired, a nullable bool that may be true, false or null. Every
    /// field is null until set.
    /// </summary>
    public class ResponseHelper
    {
        public string BackButtonText { get; set; }

        public string BackButtonUrl { get; set; }

        public string Body1 { get; set; }

        public string Body2 { get; set; }

        public string Footer { get; set; }

        public string Heading { get; set; }

        public string Icon { get; set; }

        public bool? IsExpired { get; set; }

        public string Title { get; set; }
    }
}
