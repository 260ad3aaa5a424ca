/*
 * Renders a company-logo card with an Edit button, building the markup through RenderTreeBuilder
 * calls instead of Razor syntax. The avatar shows CompanyDetail.AvatarUri, or a placeholder image
 * path when that value is null. Clicking Edit sends the company id and a form status through
 * ICompanyClient, and only a successful response moves the user to the application creation page.
 * CompanyDetail comes from the parent and is read both while rendering and when the button is
 * clicked.
 */
using Taltelor.Application.Shared.Company;
using Taltelor.EnterpriseBlazor.Interfaces;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Pages.Customer.ApplicationForm.Components
{
    [Authorize(Roles = "Company")]
    public class ReviewBusinessLogo : ComponentBase
    {

        #region Layout

        /// <summary>
        /// Each Open/Add call takes a constant sequence number that Blazor's diff uses to match
        /// frames between renders. Gaps such as the missing 38 are allowed, and numbers restart
        /// inside each nested RenderFragment.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudCard>(0);
            builder.AddAttribute(1, "Outlined", true);
            builder.AddAttribute(2, "Elevation", 1);
            builder.AddAttribute(3, "Class", "border-left");
            // Each RenderFragment lambda receives its own builder, so the card's header and body
            // are written into that nested builder rather than the outer one.
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudCardHeader>(5);
                card.AddAttribute(6, "Style", "border-bottom:1px solid #dadfe8;");
                card.AddAttribute(7, "CardHeaderContent", (RenderFragment)(headerContent =>
                {
                    headerContent.OpenComponent<MudText>(8);
                    headerContent.AddAttribute(9, "Typo", Typo.h6);
                    headerContent.AddAttribute(10, "Class", "poppins-bolder");
                    headerContent.AddAttribute(11, "ChildContent", (RenderFragment)(title =>
                    {
                        title.OpenComponent<MudIcon>(12);
                        title.AddAttribute(13, "Icon", Icons.Material.Filled.ArrowForwardIos);
                        title.AddAttribute(14, "Size", Size.Small);
                        title.CloseComponent();
                        title.AddContent(15, " Company Logo");
                    }));
                    headerContent.CloseComponent();
                }));
                card.AddAttribute(16, "CardHeaderActions", (RenderFragment)(headerActions =>
                {
                    headerActions.OpenComponent<MudButton>(17);
                    headerActions.AddAttribute(18, "Variant", Variant.Text);
                    headerActions.AddAttribute(19, "Color", Color.Primary);
                    // Passing this as the receiver makes Blazor re-render this component after the
                    // async handler finishes.
                    headerActions.AddAttribute(20, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ClickOnEdit));
                    headerActions.AddAttribute(21, "ChildContent", (RenderFragment)(buttonContent =>
                    {
                        buttonContent.AddContent(22, "Edit");
                    }));
                    headerActions.CloseComponent();
                }));
                card.CloseComponent();
                // This adds literal whitespace between the header and the content components.
                card.AddMarkupContent(23, "\r\n    ");
                card.OpenComponent<MudCardContent>(24);
                card.AddAttribute(25, "Class", "px-11 py-8");
                card.AddAttribute(26, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<MudGrid>(27);
                    content.AddAttribute(28, "Spacing", 2);
                    content.AddAttribute(29, "ChildContent", (RenderFragment)(grid =>
                    {
                        // The three items span md 3, 6 and 3, which totals the grid's 12 columns.
                        // The empty side items leave the logo in the centred middle half.
                        grid.OpenComponent<MudItem>(30);
                        grid.AddAttribute(31, "md", 3);
                        grid.CloseComponent();
                        grid.AddMarkupContent(32, "\r\n            ");
                        grid.OpenComponent<MudItem>(33);
                        grid.AddAttribute(34, "md", 6);
                        grid.AddAttribute(35, "Style", "display: flex; justify-content: center;");
                        grid.AddAttribute(36, "ChildContent", (RenderFragment)(item =>
                        {
                            item.OpenComponent<MudAvatar>(37);
                            item.AddAttribute(39, "Style", "height: 200px; width: 200px;");
                            item.AddAttribute(40, "ChildContent", (RenderFragment)(avatar =>
                            {
                                // There is no null check on CompanyDetail, so the parent must
                                // supply it before the first render or this line throws. A null
                                // AvatarUri falls back to the placeholder image.
                                avatar.OpenComponent<MudImage>(0); avatar.AddAttribute(1, "Src", CompanyDetail.AvatarUri ?? "/images/logo-placeholder.jpg"); avatar.CloseComponent();
                                avatar.OpenComponent<MudIcon>(41);
                                avatar.AddAttribute(42, "Size", Size.Large);
                                avatar.CloseComponent();
                            }));
                            item.CloseComponent();
                        }));
                        grid.CloseComponent();
                        grid.AddMarkupContent(43, "\r\n            ");
                        grid.OpenComponent<MudItem>(44);
                        grid.AddAttribute(45, "md", 3);
                        grid.CloseComponent();
                    }));
                    content.CloseComponent();
                }));
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        #endregion

        #region Method

        /// <summary>
        /// The parent sets this value. The Edit handler tolerates a null value through ?., but
        /// rendering does not.
        /// </summary>
        [Parameter] public CompanyDto CompanyDetail { get; set; }

		[Inject] private ICompanyClient CompanyClient { get; set; }

		[Inject] private NavigationManager NavigationManager { get; set; }

		private async Task ClickOnEdit()
		{
			// Because of the null-conditional operator, id is null instead of throwing when no
			// CompanyDetail is set.
			var id = CompanyDetail?.Id;
			// The status is sent as a literal string form value.
			var FormStatus = "2";
			// The collection initializer calls Add(content, name) for each entry, so the body
			// carries two form fields named Id and FormStatus.
			var formStatusData = new MultipartFormDataContent
				{
				{ new StringContent(id.ToString()), "Id" },
				{ new StringContent(FormStatus), "FormStatus" }
				};
			// Navigation depends only on the Success flag. On failure the handler returns silently
			// and the card stays as it is.
			var clientResponse = await CompanyClient.UpdateCompanyFormStatus(formStatusData);
			if (clientResponse.Success)
			{
				// Without forceLoad, this is a client-side navigation within the app.
				NavigationManager.NavigateTo("/cs/application/create");
			}
		}

		#endregion

	}
}
