/*
 * Requests and replies of the GetHeadlines call.
 */
namespace Taltelor.EnterpriseBlazor.Features.Dashboard.Queries.GetHeadlines
{
    public class HeadlinesResponse
    {
    }
}
