/*
 * Builds the side navigation as a hand-written render tree with two AuthorizeView blocks: one
 * shows login and register chips to signed-out users on narrow screens, the other shows the menu
 * for signed-in users. OnInitializedAsync awaits the cascaded authentication state and copies the
 * user's role claims into userRoles. The render passes that list to GetUniqueApplicationLinks to
 * build the Applications group. Every other section is gated by IsInRole on the user handed to the
 * Authorized fragment, so role names must match in both sources. A render can run before
 * initialization finishes; Blazor renders again once OnInitializedAsync completes.
 */
using Taltelor.FrontendResources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System.Security.Claims;

namespace Taltelor.EnterpriseBlazor.Shared;

public class NavMenu : ComponentBase
{
    /// <summary>
    /// Supplied by a cascading authentication provider higher in the tree; it is only awaited in
    /// OnInitializedAsync, so it must be present before this component initializes.
    /// </summary>
    [CascadingParameter] private Task<AuthenticationState> authenticationState { get; set; }
    /// <summary>
    /// Holds the resolved state after the await; no other shown member reads it.
    /// </summary>
    private AuthenticationState authState { get; set; }
    /// <summary>
    /// Starts empty rather than null so a render that runs before initialization completes produces
    /// no Applications group instead of failing.
    /// </summary>
    private List<string> userRoles = new List<string>();

    /// <summary>
    /// Sequence numbers are fixed literals so Blazor's diff can match frames by their position in
    /// source across renders; renumbering or computing them would break that matching.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<AuthorizeView>(0);
        // The Authorized fragment renders nothing, so this first AuthorizeView adds output only
        // for users who are not signed in.
        builder.AddAttribute(1, "Authorized", (RenderFragment<AuthenticationState>)(context => authorized => { }));
        builder.AddAttribute(2, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => notAuthorized =>
        {
            notAuthorized.OpenComponent<MudHidden>(3);
            // MudHidden hides its children at the small breakpoint and above, so the login and
            // register chips appear only on extra-small screens.
            notAuthorized.AddAttribute(4, "Breakpoint", Breakpoint.SmAndUp);
            notAuthorized.AddAttribute(5, "ChildContent", (RenderFragment)(hidden =>
            {
                hidden.OpenComponent<MudGrid>(6);
                hidden.AddAttribute(7, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudItem>(8);
                    // On MudBlazor's 12-column grid, xs 6 gives each chip half the row, placing
                    // the two chips side by side.
                    grid.AddAttribute(9, "xs", 6);
                    grid.AddAttribute(10, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudChip<string>>(11);
                        item.AddAttribute(12, "Href", "/account/login");
                        item.AddAttribute(13, "Icon", Icons.Material.Filled.Login);
                        item.AddAttribute(14, "Color", Color.Info);
                        item.AddAttribute(15, "ChildContent", (RenderFragment)(chip => chip.AddContent(16, Resource.Login)));
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();
                    grid.AddMarkupContent(17, "\r\n                    ");
                    grid.OpenComponent<MudItem>(18);
                    grid.AddAttribute(19, "xs", 6);
                    grid.AddAttribute(20, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudChip<string>>(21);
                        item.AddAttribute(22, "Href", "/account/register");
                        item.AddAttribute(23, "Icon", Icons.Material.Filled.PersonAdd);
                        item.AddAttribute(24, "Color", Color.Success);
                        item.AddAttribute(25, "ChildContent", (RenderFragment)(chip => chip.AddContent(26, Resource.Register)));
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();
                }));
                hidden.CloseComponent();
            }));
            notAuthorized.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(27, "\r\n\r\n    ");
        builder.OpenComponent<AuthorizeView>(28);
        // The context here is the authentication state AuthorizeView passes in; the role checks
        // below read its User rather than the userRoles field.
        builder.AddAttribute(29, "Authorized", (RenderFragment<AuthenticationState>)(context => authorized =>
        {
            authorized.OpenComponent<MudNavMenu>(30);
            authorized.AddAttribute(31, "ChildContent", (RenderFragment)(menu =>
            {
                menu.OpenComponent<MudNavLink>(32);
                menu.AddAttribute(33, "Href", "/dashboard");
                menu.AddAttribute(34, "Icon", Icons.Material.Outlined.Home);
                menu.AddAttribute(35, "ChildContent", (RenderFragment)(link => link.AddContent(36, "Dashboard")));
                menu.CloseComponent();

                // For a user with roles Approver and Validator this returns four links, because
                // Validator's two keys are already covered by Approver's four.
                var applicationsLinks = GetUniqueApplicationLinks(userRoles);
                // A user with no mapped role gets an empty list, and the whole Applications group
                // is left out rather than rendered empty.
                if (applicationsLinks.Any())
                {
                    menu.OpenComponent<MudNavGroup>(37);
                    menu.AddAttribute(38, "Title", "Applications");
                    menu.AddAttribute(39, "Icon", Icons.Material.Outlined.Group);
                    menu.AddAttribute(40, "Expanded", true);
                    menu.AddAttribute(41, "ChildContent", (RenderFragment)(group =>
                    {
                        // Each iteration reuses sequence numbers 42 to 46, which Blazor allows for
                        // repeated frames emitted by a loop.
                        foreach (var link in applicationsLinks)
                        {
                            group.OpenComponent<MudNavLink>(42);
                            // Item1, Item2 and Item3 are the Href, Icon and DisplayText from the
                            // dictionary in GetUniqueApplicationLinks.
                            group.AddAttribute(43, "Href", link.Item1);
                            group.AddAttribute(44, "Icon", link.Item2);
                            group.AddAttribute(45, "ChildContent", (RenderFragment)(navLink => navLink.AddContent(46, link.Item3)));
                            group.CloseComponent();
                        }
                    }));
                    menu.CloseComponent();
                }

                // Reports is shown to all four listed roles. The inner check leaves out Approver,
                // so a user who is only an Approver sees Reports but not Certificates.
                if (context.User.IsInRole("Admin") || context.User.IsInRole("Super-Admin") || context.User.IsInRole("Validator") || context.User.IsInRole("Approver"))
                {
                    if (context.User.IsInRole("Admin") || context.User.IsInRole("Super-Admin") || context.User.IsInRole("Validator"))
                    {
                        menu.OpenComponent<MudNavLink>(47);
                        menu.AddAttribute(48, "Href", "/admin/certificates");
                        menu.AddAttribute(49, "Icon", Icons.Material.Outlined.CardMembership);
                        menu.AddAttribute(50, "ChildContent", (RenderFragment)(link => link.AddContent(51, "Certificates")));
                        menu.CloseComponent();
                    }
                    menu.OpenComponent<MudNavLink>(52);
                    menu.AddAttribute(53, "Href", "/admin/reporting_view");
                    menu.AddAttribute(54, "Icon", Icons.Material.Outlined.Article);
                    menu.AddAttribute(55, "ChildContent", (RenderFragment)(link => link.AddContent(56, "Reports")));
                    menu.CloseComponent();
                }

                // Only Admin and Super-Admin see User Management, Settings and Announcements.
                if (context.User.IsInRole("Admin") || context.User.IsInRole("Super-Admin"))
                {
                    menu.OpenComponent<MudNavGroup>(57);
                    menu.AddAttribute(58, "Title", "User Management");
                    menu.AddAttribute(59, "Icon", Icons.Material.Outlined.Security);
                    menu.AddAttribute(60, "ChildContent", (RenderFragment)(group =>
                    {
                        group.OpenComponent<MudNavLink>(61);
                        // Unlike most other links, this Href and the next one have no leading
                        // slash, so the browser resolves them against the page's base URI.
                        group.AddAttribute(62, "Href", "users");
                        group.AddAttribute(63, "Icon", Icons.Material.Outlined.Group);
                        group.AddAttribute(64, "ChildContent", (RenderFragment)(link => link.AddContent(65, Resource.Users)));
                        group.CloseComponent();
                        group.AddMarkupContent(66, "\r\n                        ");
                        group.OpenComponent<MudNavLink>(67);
                        group.AddAttribute(68, "Href", "user/companies");
                        group.AddAttribute(69, "Icon", Icons.Material.Outlined.Group);
                        group.AddAttribute(70, "ChildContent", (RenderFragment)(link => link.AddContent(71, "Company User")));
                        group.CloseComponent();
                        group.AddMarkupContent(72, "\r\n                        ");
                        group.OpenComponent<MudNavLink>(73);
                        group.AddAttribute(74, "Href", "/roles/rolesVirtualization");
                        group.AddAttribute(75, "Icon", Icons.Material.Outlined.GroupWork);
                        group.AddAttribute(76, "ChildContent", (RenderFragment)(link => link.AddContent(77, Resource.Roles)));
                        group.CloseComponent();
                    }));
                    menu.CloseComponent();
                    menu.AddMarkupContent(78, "\r\n                ");
                    menu.OpenComponent<MudNavGroup>(79);
                    menu.AddAttribute(80, "Title", Resource.Settings);
                    menu.AddAttribute(81, "Icon", Icons.Material.Outlined.Settings);
                    menu.AddAttribute(82, "ChildContent", (RenderFragment)(group =>
                    {
                        group.OpenComponent<MudNavLink>(83);
                        group.AddAttribute(84, "Href", "settings/identitySettings");
                        group.AddAttribute(85, "Icon", Icons.Material.Outlined.AdminPanelSettings);
                        group.AddAttribute(86, "ChildContent", (RenderFragment)(link => link.AddContent(87, Resource.Identity_Settings)));
                        group.CloseComponent();
                        group.AddMarkupContent(88, "\r\n                        ");
                        group.OpenComponent<MudNavLink>(89);
                        group.AddAttribute(90, "Href", "settings/tokenSettings");
                        group.AddAttribute(91, "Icon", Icons.Material.Outlined.Lock);
                        group.AddAttribute(92, "ChildContent", (RenderFragment)(link => link.AddContent(93, Resource.Token_Settings)));
                        group.CloseComponent();
                    }));
                    menu.CloseComponent();
                    menu.AddMarkupContent(94, "\r\n                ");
                    menu.OpenComponent<MudNavLink>(95);
                    menu.AddAttribute(96, "Href", "/admin/announcements");
                    menu.AddAttribute(97, "Icon", Icons.Material.Outlined.Announcement);
                    menu.AddAttribute(98, "IconColor", Color.Default);
                    menu.AddAttribute(99, "ChildContent", (RenderFragment)(link => link.AddContent(100, "Announcements")));
                    menu.CloseComponent();
                }

                // Shown to every signed-in user whatever their roles, between the admin sections
                // above and below.
                menu.OpenComponent<MudNavLink>(101);
                menu.AddAttribute(102, "Href", "/user/settings");
                menu.AddAttribute(103, "Icon", MudBlazor.Icons.Material.Filled.Security);
                menu.AddAttribute(104, "ChildContent", (RenderFragment)(link => link.AddContent(105, "Security")));
                menu.CloseComponent();

                // Repeats the admin check so Master Data and Geo-Locations come after the Security
                // link in the menu.
                if (context.User.IsInRole("Admin") || context.User.IsInRole("Super-Admin"))
                {
                    menu.OpenComponent<MudNavGroup>(106);
                    menu.AddAttribute(107, "Title", "Master Data");
                    menu.AddAttribute(108, "Icon", Icons.Material.Filled.BuildCircle);
                    menu.AddAttribute(109, "ChildContent", (RenderFragment)(group =>
                    {
                        group.OpenComponent<MudNavLink>(110);
                        group.AddAttribute(111, "Href", "/admin/skills");
                        group.AddAttribute(112, "Icon", Icons.Material.Filled.KeyboardDoubleArrowRight);
                        group.AddAttribute(113, "ChildContent", (RenderFragment)(link => link.AddContent(114, "Area of Specialization")));
                        group.CloseComponent();
                        group.AddMarkupContent(115, "\r\n                    ");
                        group.OpenComponent<MudNavLink>(116);
                        group.AddAttribute(117, "Href", "/admin/designations");
                        group.AddAttribute(118, "Icon", Icons.Material.Filled.KeyboardDoubleArrowRight);
                        group.AddAttribute(119, "ChildContent", (RenderFragment)(link => link.AddContent(120, "Designations")));
                        group.CloseComponent();
                        group.AddMarkupContent(121, "\r\n                    ");
                        group.OpenComponent<MudNavLink>(122);
                        group.AddAttribute(123, "Href", "/admin/master/data_values");
                        group.AddAttribute(124, "Icon", Icons.Material.Filled.KeyboardDoubleArrowRight);
                        group.AddAttribute(125, "ChildContent", (RenderFragment)(link => link.AddContent(126, "Others")));
                        group.CloseComponent();
                    }));
                    menu.CloseComponent();
                    menu.AddMarkupContent(127, "\r\n                ");
                    menu.OpenComponent<MudNavGroup>(128);
                    menu.AddAttribute(129, "Title", "Geo-Locations");
                    menu.AddAttribute(130, "Icon", Icons.Material.Filled.Public);
                    menu.AddAttribute(131, "ChildContent", (RenderFragment)(group =>
                    {
                        group.OpenComponent<MudNavLink>(132);
                        group.AddAttribute(133, "Href", "/admin/states");
                        group.AddAttribute(134, "Icon", Icons.Material.Filled.KeyboardDoubleArrowRight);
                        group.AddAttribute(135, "ChildContent", (RenderFragment)(link => link.AddContent(136, "States")));
                        group.CloseComponent();
                        group.AddMarkupContent(137, "\r\n                    ");
                        group.OpenComponent<MudNavLink>(138);
                        group.AddAttribute(139, "Href", "/admin/countries");
                        group.AddAttribute(140, "Icon", Icons.Material.Filled.KeyboardDoubleArrowRight);
                        group.AddAttribute(141, "ChildContent", (RenderFragment)(link => link.AddContent(142, "Countries")));
                        group.CloseComponent();
                    }));
                    menu.CloseComponent();
                }
            }));
            authorized.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        // Awaiting the cascaded task here is what can delay the render that shows the role-based
        // Applications group.
        authState = await authenticationState;
        var user = authState.User;

        // Signed-out users leave userRoles empty.
        if (user.Identity.IsAuthenticated)
        {
            // Keeps only claims of the standard role claim type and appends their values.
            // OnInitializedAsync runs once per component instance, so the list is filled once.
            userRoles.AddRange(user.Claims.Where(claim => claim.Type == "http://schemas.microsoft.com/ws/2008/06/identity/claims/role").Select(x => x.Value).ToList());
        }
    }

    /// <summary>
    /// Turns a list of role names into the application links those roles may see. Each role found
    /// in roleLinkKeyMap contributes its link keys, and each key is resolved to its route, icon and
    /// label in linkDetails. Role names are matched with the dictionary's default case-sensitive
    /// comparer. Unknown roles are skipped. Value tuples compare by their elements, so the HashSet
    /// keeps one copy of a link reached through several roles. For example, Admin together with
    /// Validator gives five links, not seven.
    /// </summary>
    private List<(string, string, string)> GetUniqueApplicationLinks(List<string> userRoles)
    {
        // Define all possible links with their routes, icons, and display text
        var linkDetails = new Dictionary<string, (string Href, string Icon, string DisplayText)>
        {
            { "All Confirmed", ("/admin/applications/confirmed", MudBlazor.Icons.Material.Filled.BorderAll, "All Confirmed") },
            { "Approved", ("/admin/applications/approved", MudBlazor.Icons.Material.Filled.CheckCircle, "Approved") },
            { "Awaiting Check", ("/admin/applications/awaiting", MudBlazor.Icons.Material.Filled.PendingActions, "Awaiting Check") },
            { "Rejected", ("/admin/applications/rejected", MudBlazor.Icons.Material.Filled.Cancel, "Rejected") },
            { "Certified", ("/admin/applications/certified", MudBlazor.Icons.Material.Filled.Article, "Certified") }
        };

        // Define the link key groups for each role
        var roleLinkKeyMap = new Dictionary<string, List<string>>
        {
            { "Super-Admin", new List<string> { "Awaiting Check", "All Confirmed", "Approved", "Rejected", "Certified" } },
            { "Admin", new List<string> { "Awaiting Check", "All Confirmed", "Approved", "Rejected", "Certified" } },
            { "Approver", new List<string> { "All Confirmed", "Approved", "Rejected", "Certified" } },
            { "Validator", new List<string> { "Approved", "Certified" } }
        };

        // Use a HashSet to avoid duplicates
        var uniqueLinks = new HashSet<(string Href, string Icon, string DisplayText)>();

        foreach (var role in userRoles)
        {
            // A role such as a plain user role that has no entry adds nothing.
            if (roleLinkKeyMap.TryGetValue(role, out var linkKeys))
            {
                foreach (var linkKey in linkKeys)
                {
                    // A key listed for a role but missing from linkDetails is skipped silently
                    // instead of throwing.
                    if (linkDetails.TryGetValue(linkKey, out var linkDetail))
                    {
                        uniqueLinks.Add(linkDetail);
                    }
                }
            }
        }

        // The list follows the HashSet's enumeration order, not the order of the keys in
        // roleLinkKeyMap.
        return uniqueLinks.ToList();
    }

}
