/*
 * Shows a signed-in company user the application it has already submitted, as a read-only tabbed
 * summary. On initialization the page sets its breadcrumb trail, then fetches the application once
 * through CompanyClient.GetCompanyForReview and stores it in CompanyViewDto. The hand-written
 * BuildRenderTree method shows skeleton placeholders while _loading is true, and afterwards a card
 * built from CompanyViewDto. Failed server calls are passed to the ServerSideValidator child,
 * whose reference is captured during rendering. Header buttons for reapplying, editing and viewing
 * remarks call Reapply, Edit and GetAllRemarsksByCompany; those either navigate to the create page
 * or open a dialog.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Taltelor.FrontendResources;
using Taltelor.Application.Shared.Company;
using Taltelor.EnterpriseBlazor.Enums;
using Taltelor.EnterpriseBlazor.Helpers;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Taltelor.EnterpriseBlazor.Pages.POC.Companies.Componenets;
using Taltelor.EnterpriseBlazor.Pages.Customer.ApplicationForm.Components;

namespace Taltelor.EnterpriseBlazor.Pages.Customer.ApplicationForm
{
    /// <summary>
    /// Only users in the "Company" role can reach this route, and the page renders inside
    /// CustomerLayout rather than the default layout.
    /// </summary>
    [Authorize(Roles = "Company")]
    [Route("/cs/application/view")]
    [Layout(typeof(CustomerLayout))]
    public class ViewApplication : ComponentBase
    {
        [Inject]
        NavigationManager NavigationManager { get; set; }
        [Inject]
        private ISnackbar Snackbar { get; set; }
        [Inject]
        ICompanyClient CompanyClient { get; set; }
        [Inject]
        ICommonClient commonClient { get; set; }
        [Inject]
        private IBreadcrumbService BreadcrumbService { get; set; }

        [Inject]
        private IDialogService DialogService { get; set; }

        /// <summary>
        /// Assigned through the component reference capture in BuildRenderTree, not through
        /// injection, so it holds a value only after the first render has created the
        /// ServerSideValidator child.
        /// </summary>
        private ServerSideValidator ServerSideValidator { get; set; }

        private EditContextServerSideValidator EditContextServerSideValidator { get; set; }


        /// <summary>
        /// Read by BuildRenderTree to choose between the skeleton placeholders and the real
        /// content; GetCompanyForReview sets it for the duration of the fetch.
        /// </summary>
        public bool _loading { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Sets the breadcrumb trail before the data request starts, so the trail is in place
            // while the page is still loading; the last item is marked as the active one and
            // points nowhere.
            BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>{
            new BreadcrumbItem(Resource.Home, href: "/", false),
            new BreadcrumbItem("View Application", href: "#", true)});

            // Awaiting here keeps Blazor's initialization pending until the fetch finishes; the
            // intermediate render in between shows the skeleton, because _loading is set before
            // the first await.
            await GetCompanyForReview();
        }


        /// <summary>
        /// Loads the application for review, saves it in CompanyViewDto and sends the user to the
        /// create page when the form is not far enough along; on failure the server's
        /// ExceptionResult is handed to the validator instead.
        /// </summary>
        private async Task GetCompanyForReview()
        {
            // Set before the await so that the render Blazor performs while the request is pending
            // takes the skeleton branch.
            _loading = true;

            var response = await CompanyClient.GetCompanyForReview();

            if (response.Success)
            {
                // The response is narrowed with a safe cast, so any response body other than
                // SuccessResult<CompanyViewDto> leaves CompanyViewDto null instead of throwing at
                // the cast.
                CompanyViewDto = (response.Response as SuccessResult<CompanyViewDto>)?.Result;

                // Redirects to the create page while FormStatus is below 7. For example, 6
                // navigates away, while 7 or more stays on this view.
                if (CompanyViewDto.CompanyDto.FormStatus < 7)
                {
                    NavigationManager.NavigateTo("/cs/application/create");
                }
            }
            else
            {
                // Failed responses carry an ExceptionResult, which the ServerSideValidator
                // component turns into displayed errors.
                var result = (response.Response as ExceptionResult);
                ServerSideValidator.Validate(result);
            }
            // Reset on both the success and the failure path, so the page leaves the skeleton once
            // the request has completed either way.
            _loading = false;

        }


        /// <summary>
        /// Opens the ViewRemarks dialog for the current company and waits until it is closed; both
        /// the badge and the button inside it in the card header use this handler.
        /// </summary>
        private async Task GetAllRemarsksByCompany()
        {

            // The key "companyId" has to match a parameter name on ViewRemarks, because
            // DialogParameters are matched to component parameters by name.
            var parameters = new DialogParameters {
                        { "companyId",CompanyViewDto.CompanyDto.Id}
            };

            // Medium maximum width with FullWidth makes the dialog fill that width; it opens at
            // the top centre and can be closed with Escape or the close button.
            var options = new DialogOptions
            {
                CloseOnEscapeKey = true,
                CloseButton = true,
                MaxWidth = MaxWidth.Medium,
                FullWidth = true,
                Position = DialogPosition.TopCenter
            };

            // Awaiting dialog.Result holds this handler open until the user closes the dialog; the
            // returned result is not read afterwards.
            var dialog = DialogService.Show<ViewRemarks>("Remarks", parameters, options);
            var result = await dialog.Result;

        }


        /// <summary>
        /// Starts as an empty instance rather than null, so the render guard only has to check
        /// CompanyDto until real data is assigned.
        /// </summary>
        public CompanyViewDto CompanyViewDto { get; set; } = new();

        /// <summary>
        /// Bound to the Edit button, which only appears while the company status is Pending; it
        /// opens the create page for further changes.
        /// </summary>
        private void Edit()
        {
            NavigationManager.NavigateTo("/cs/application/create");
        }

        /// <summary>
        /// Bound to the Reapply button, which only appears for a Rejected company; it asks the
        /// server to reopen the application with the given company Id.
        /// </summary>
        private async Task Reapply(int Id)
        {

            // No loading flag is set here, so the current view stays on screen while the request
            // runs.
            var result = await CompanyClient.ReapplyCompany(Id);

            if (result.Success)
            {
                // A successful reapply sends the user straight to the create page, where the
                // application can be filled in again.
                NavigationManager.NavigateTo("/cs/application/create");
            }
            else
            {
                // Errors go through the same ServerSideValidator path that GetCompanyForReview
                // uses.
                var results = (result.Response as ExceptionResult);
                ServerSideValidator.Validate(results);
            }
        }

        /// <summary>
        /// Builds the markup in code rather than Razor. Each sequence number is a fixed literal
        /// tied to its call site, which Blazor's diffing relies on to match frames between renders,
        /// so a number must not be computed or reused for a different element.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Rendered before the loading check so the validator exists in every state and its
            // captured reference stays valid across re-renders.
            builder.OpenComponent<ServerSideValidator>(23);
            builder.AddComponentReferenceCapture(24, value => ServerSideValidator = (ServerSideValidator)value);
            builder.CloseComponent();
            // While loading, a full-width paper with four skeleton bars is drawn and the method
            // returns, so none of the code below runs against incomplete data.
            if (_loading)
            {
                builder.OpenComponent<MudGrid>(0);
                builder.AddAttribute(1, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudItem>(2);
                    grid.AddAttribute(3, "xs", 12);
                    grid.AddAttribute(4, "sm", 12);
                    grid.AddAttribute(5, "md", 12);
                    grid.AddAttribute(6, "lg", 12);
                    grid.AddAttribute(7, "Class", "px-2");
                    grid.AddAttribute(8, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudPaper>(9);
                        item.AddAttribute(10, "Elevation", 0);
                        item.AddAttribute(11, "Class", "rounded-0 pa-5");
                        item.AddAttribute(12, "Style", "height:150px");
                        item.AddAttribute(13, "ChildContent", (RenderFragment)(paper =>
                        {
                            // The first bar is given an explicit height so it reads as a title
                            // line; the other three use the default skeleton height.
                            paper.OpenComponent<MudSkeleton>(14);
                            paper.AddAttribute(15, "Width", "100%");
                            paper.AddAttribute(16, "Height", "42px;");
                            paper.CloseComponent();

                            paper.OpenComponent<MudSkeleton>(17);
                            paper.AddAttribute(18, "Width", "100%");
                            paper.CloseComponent();

                            paper.OpenComponent<MudSkeleton>(19);
                            paper.AddAttribute(20, "Width", "100%");
                            paper.CloseComponent();

                            paper.OpenComponent<MudSkeleton>(21);
                            paper.AddAttribute(22, "Width", "100%");
                            paper.CloseComponent();
                        }));
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();
                }));
                builder.CloseComponent();
                return;
            }
            // Stops after the validator when no company was loaded, for example after a failed
            // request, leaving the page otherwise empty.
            if (CompanyViewDto?.CompanyDto == null)
                return;

            // The content is a MudForm holding a borderless card with a transparent background: a
            // header with the company name, status and actions, followed by a tab strip.
            builder.OpenComponent<MudForm>(30);
            builder.AddAttribute(31, "ChildContent", (RenderFragment)(form =>
            {
                form.OpenComponent<MudCard>(32);
                form.AddAttribute(33, "Elevation", 0);
                form.AddAttribute(34, "Outlined", false);
                form.AddAttribute(35, "Style", "background-color:transparent");
                form.AddAttribute(36, "ChildContent", (RenderFragment)(card =>
                {
                    card.OpenComponent<MudCardHeader>(37);
                    card.AddAttribute(38, "Class", "px-6");
                    card.AddAttribute(39, "CardHeaderContent", (RenderFragment)(header =>
                    {
                        header.OpenComponent<MudText>(40);
                        header.AddAttribute(41, "Typo", Typo.h6);
                        header.AddAttribute(42, "ChildContent", (RenderFragment)(text =>
                        {
                            // The header text is the company name, a space, and a status chip
                            // wrapped in a strong element.
                            text.AddContent(43, CompanyViewDto.CompanyDto.CompanyName);
                            text.AddContent(44, " ");
                            text.OpenElement(45, "strong");
                            text.OpenComponent<MudChip<string>>(46);
                            text.AddAttribute(47, "Size", Size.Medium);
                            text.AddAttribute(48, "Variant", Variant.Outlined);
                            // ActiveStatus is an int that EnumParser turns into both the chip
                            // colour and its label, so the two always come from the same status
                            // value.
                            text.AddAttribute(49, "Color", EnumParser.GetCompanyStatusColor(CompanyViewDto.CompanyDto.ActiveStatus));
                            text.AddAttribute(50, "ChildContent", (RenderFragment)(chip =>
                            {
                                chip.AddContent(51, EnumParser.GetCompanyStatusString(CompanyViewDto.CompanyDto.ActiveStatus));
                            }));
                            text.CloseComponent();
                            text.CloseElement();

                            // ActiveStatus is compared with the enum value cast to int, so this
                            // branch and the Pending branch below each match exactly one status.
                            if (CompanyViewDto.CompanyDto.ActiveStatus == (int)CompanyStatus.Rejected)
                            {
                                text.OpenComponent<MudButton>(52);
                                text.AddAttribute(53, "Variant", Variant.Filled);
                                text.AddAttribute(54, "Class", "mr-2");
                                text.AddAttribute(55, "Size", Size.Medium);
                                text.AddAttribute(56, "Color", Color.Primary);
                                // The lambda reads CompanyViewDto.CompanyDto.Id when it is
                                // clicked, not when it is rendered, so it uses the company loaded
                                // at that moment.
                                text.AddAttribute(57, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Reapply(CompanyViewDto.CompanyDto.Id)));
                                text.AddAttribute(58, "ChildContent", (RenderFragment)(button =>
                                {
                                    button.AddContent(59, "Reapply");
                                }));
                                text.CloseComponent();
                            }
                        }));
                        header.CloseComponent();
                    }));
                    // The actions slot always contains the remarks badge, and also contains an
                    // Edit button when the status is Pending.
                    card.AddAttribute(60, "CardHeaderActions", (RenderFragment)(actions =>
                    {
                        actions.OpenComponent<MudBadge>(61);
                        // The badge and the button inside it are wired to the same handler, so a
                        // click on either part opens the remarks dialog.
                        actions.AddAttribute(62, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GetAllRemarsksByCompany));
                        // The badge shows RemarksCount from the loaded DTO; it is only refreshed
                        // when GetCompanyForReview runs again, not when the dialog closes.
                        actions.AddAttribute(63, "Content", CompanyViewDto.RemarksCount);
                        actions.AddAttribute(64, "Color", Color.Error);
                        actions.AddAttribute(65, "Overlap", true);
                        actions.AddAttribute(66, "Class", "cursor-pointer mx-4 my-4");
                        actions.AddAttribute(67, "ChildContent", (RenderFragment)(badge =>
                        {
                            badge.OpenComponent<MudButton>(68);
                            badge.AddAttribute(69, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GetAllRemarsksByCompany));
                            badge.AddAttribute(70, "Color", Color.Default);
                            badge.AddAttribute(71, "Variant", Variant.Filled);
                            badge.AddAttribute(72, "DropShadow", false);
                            badge.AddAttribute(73, "ChildContent", (RenderFragment)(button =>
                            {
                                button.AddContent(74, "Exceptions");
                            }));
                            badge.CloseComponent();
                        }));
                        actions.CloseComponent();

                        // Editing is offered only for Pending applications; a Rejected one gets
                        // Reapply in the header instead.
                        if (CompanyViewDto.CompanyDto.ActiveStatus == (int)CompanyStatus.Pending)
                        {
                            actions.OpenComponent<MudButton>(75);
                            actions.AddAttribute(76, "Variant", Variant.Outlined);
                            actions.AddAttribute(77, "Class", "mr-2");
                            actions.AddAttribute(78, "Size", Size.Small);
                            actions.AddAttribute(79, "Color", Color.Primary);
                            actions.AddAttribute(80, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Edit()));
                            actions.AddAttribute(81, "ChildContent", (RenderFragment)(button =>
                            {
                                button.AddContent(82, "Edit");
                            }));
                            actions.CloseComponent();
                        }
                    }));
                    card.CloseComponent();

                    // The card body holds one full-width grid item containing the tab strip.
                    card.OpenComponent<MudCardContent>(83);
                    card.AddAttribute(84, "Class", "pt-0");
                    card.AddAttribute(85, "ChildContent", (RenderFragment)(content =>
                    {
                        content.OpenComponent<MudGrid>(86);
                        content.AddAttribute(87, "ChildContent", (RenderFragment)(grid =>
                        {
                            grid.OpenComponent<MudItem>(88);
                            grid.AddAttribute(89, "xs", 12);
                            grid.AddAttribute(90, "sm", 12);
                            grid.AddAttribute(91, "md", 12);
                            grid.AddAttribute(92, "lg", 12);
                            grid.AddAttribute(93, "Class", "px-2");
                            grid.AddAttribute(94, "ChildContent", (RenderFragment)(item =>
                            {
                                // The strip has six panels, each showing one slice of
                                // CompanyViewDto through its own view component.
                                item.OpenComponent<MudTabs>(95);
                                item.AddAttribute(96, "Class", "px-2");
                                // With KeepPanelsAlive false, MudTabs renders only the active
                                // panel's content, so each view component is created again when
                                // its tab is selected.
                                item.AddAttribute(97, "KeepPanelsAlive", false);
                                item.AddAttribute(98, "HideSlider", false);
                                item.AddAttribute(99, "Elevation", 0);
                                item.AddAttribute(100, "Outlined", true);
                                item.AddAttribute(101, "Color", Color.Default);
                                item.AddAttribute(102, "Rounded", true);
                                item.AddAttribute(103, "PanelClass", "mt-2");
                                item.AddAttribute(104, "ChildContent", (RenderFragment)(tabs =>
                                {
                                    tabs.OpenComponent<MudTabPanel>(105);
                                    tabs.AddAttribute(106, "Text", "General Information");
                                    tabs.AddAttribute(107, "Icon", Icons.Material.Filled.Person);
                                    tabs.AddAttribute(108, "ChildContent", (RenderFragment)(panel =>
                                    {
                                        panel.OpenComponent<ViewGeneralDetail>(109);
                                        // The general, logo and job-history panels all receive the
                                        // whole CompanyDto, each under the parameter name
                                        // CompanyDetail.
                                        panel.AddAttribute(110, "CompanyDetail", CompanyViewDto.CompanyDto);
                                        panel.CloseComponent();
                                    }));
                                    tabs.CloseComponent();

                                    tabs.OpenComponent<MudTabPanel>(111);
                                    tabs.AddAttribute(112, "Text", "Logo");
                                    tabs.AddAttribute(113, "Icon", Icons.Material.Filled.Image);
                                    tabs.AddAttribute(114, "ChildContent", (RenderFragment)(panel =>
                                    {
                                        panel.OpenComponent<ViewCompanyLogo>(115);
                                        panel.AddAttribute(116, "CompanyDetail", CompanyViewDto.CompanyDto);
                                        panel.CloseComponent();
                                    }));
                                    tabs.CloseComponent();

                                    tabs.OpenComponent<MudTabPanel>(117);
                                    tabs.AddAttribute(118, "Text", "Shareholding");
                                    tabs.AddAttribute(119, "Icon", Icons.Material.Filled.Percent);
                                    tabs.AddAttribute(120, "ChildContent", (RenderFragment)(panel =>
                                    {
                                        panel.OpenComponent<ViewShareholders>(121);
                                        // Shareholders, teams and job histories come from separate
                                        // collections on CompanyViewDto, not from CompanyDto.
                                        panel.AddAttribute(122, "ShareHoldersDetail", CompanyViewDto.ShareHolders);
                                        panel.CloseComponent();
                                    }));
                                    tabs.CloseComponent();

                                    tabs.OpenComponent<MudTabPanel>(123);
                                    tabs.AddAttribute(124, "Text", "Management");
                                    tabs.AddAttribute(125, "Icon", Icons.Material.Filled.ManageAccounts);
                                    tabs.AddAttribute(126, "ChildContent", (RenderFragment)(panel =>
                                    {
                                        panel.OpenComponent<ViewTeams>(127);
                                        panel.AddAttribute(128, "TeamsDetail", CompanyViewDto.Teams);
                                        panel.CloseComponent();
                                    }));
                                    tabs.CloseComponent();

                                    tabs.OpenComponent<MudTabPanel>(129);
                                    tabs.AddAttribute(130, "Text", "Jobs History");
                                    tabs.AddAttribute(131, "Icon", Icons.Material.Filled.AccountBalance);
                                    tabs.AddAttribute(132, "ChildContent", (RenderFragment)(panel =>
                                    {
                                        // The job-history view gets both the history list and the
                                        // company record, as two separate parameters.
                                        panel.OpenComponent<ViewJobHistory>(133);
                                        panel.AddAttribute(134, "JobsHistoryDetail", CompanyViewDto.JobHistories);
                                        panel.AddAttribute(135, "CompanyDetail", CompanyViewDto.CompanyDto);
                                        panel.CloseComponent();
                                    }));
                                    tabs.CloseComponent();

                                    tabs.OpenComponent<MudTabPanel>(136);
                                    tabs.AddAttribute(137, "Text", "Documents");
                                    tabs.AddAttribute(138, "Icon", Icons.Material.Filled.AttachFile);
                                    tabs.AddAttribute(139, "ChildContent", (RenderFragment)(panel =>
                                    {
                                        panel.OpenComponent<ViewAttachments>(140);
                                        // Only the company Id is passed to the documents panel, so
                                        // ViewAttachments has to obtain the attachment list from
                                        // that Id itself.
                                        panel.AddAttribute(141, "CompanyId", CompanyViewDto.CompanyDto.Id);
                                        panel.CloseComponent();
                                    }));
                                    tabs.CloseComponent();
                                }));
                                item.CloseComponent();
                            }));
                            grid.CloseComponent();
                        }));
                        content.CloseComponent();
                    }));
                    card.CloseComponent();
                }));
                form.CloseComponent();
            }));
            builder.CloseComponent();
        }

    }
}
