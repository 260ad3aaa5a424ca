/*
 * Shows the roles chosen for a user being created as a searchable, paged MudTable built by hand in
 * BuildRenderTree. The list lives in RoleItems, and the search box writes SearchText, which
 * FilterRoles reads for each row. The add button opens RolesLookupDialog with a copy of the
 * current roles. When that dialog is confirmed, its result replaces the list and is passed to the
 * parent through OnAssignedRolesChanged. Each row's remove button asks for confirmation before
 * deleting that role from the list in place.
 */
using Taltelor.EnterpriseBlazor.Features.Identity.Roles.Queries.GetRoles;
using Taltelor.EnterpriseBlazor.Pages.Roles;
using Taltelor.EnterpriseBlazor.Shared;
using Taltelor.FrontendResources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Pages.Users;

public class UserRolesForAdd : ComponentBase
{
    /// <summary>
    /// Raised only from ShowRolesLookupDialog, and always with the whole new list rather than a
    /// change set.
    /// </summary>
    [Parameter]
    public EventCallback<List<RoleItem>> OnAssignedRolesChanged { get; set; }

    [Inject]
    private IDialogService DialogService { get; set; }

    private string SearchText { get; set; }

    /// <summary>
    /// Starts empty and is handed to the table by reference, so removing an item in place shows up
    /// on the next render without reassigning the property.
    /// </summary>
    private List<RoleItem> RoleItems { get; set; } = new();

    /// <summary>
    /// Null or blank search text keeps every row; otherwise a case-insensitive substring match
    /// decides, so "adm" keeps a role named "Admin" and drops "User".
    /// </summary>
    private bool FilterRoles(RoleItem roleItem) => string.IsNullOrWhiteSpace(SearchText) || roleItem.Name.Contains(SearchText, StringComparison.OrdinalIgnoreCase);

    private async Task RemoveRole(RoleItem item)
    {
        var parameters = new DialogParameters
        {
            { nameof(DialogModal.ContentText), Resource.Do_you_want_to_remove_this_record },
            { nameof(DialogModal.ButtonText), Resource.Remove },
            { nameof(DialogModal.Color), Color.Error }
        };

        var options = new DialogOptions { CloseButton = true, MaxWidth = MaxWidth.ExtraSmall };
        var dialog = DialogService.Show<DialogModal>(Resource.Remove, parameters, options);
        var result = await dialog.Result;

        // Any outcome other than confirming the dialog leaves the list untouched.
        if (!result.Canceled)
        {
            // The click callback targets this component, so it re-renders once this method
            // completes and the removed row disappears.
            RoleItems.Remove(item);
        }
    }

    private async Task ShowRolesLookupDialog()
    {
        var parameters = new DialogParameters
        {
            { nameof(RolesLookupDialog.SelectedUserRoles), RoleItems.ToList() }
        };

        var options = new DialogOptions { CloseButton = true, MaxWidth = MaxWidth.ExtraExtraLarge };
        var dialog = DialogService.Show<RolesLookupDialog>(Resource.Assign_Roles, parameters, options);
        var result = await dialog.Result;

        if (!result.Canceled)
        {
            // Cleared so that an old filter does not hide the freshly chosen roles.
            SearchText = null;
            // Replaces the whole list with the dialog's result, which must be a List<RoleItem> or
            // the cast throws.
            RoleItems = (List<RoleItem>)result.Data;
            await OnAssignedRolesChanged.InvokeAsync(RoleItems);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Each sequence number is a fixed literal so the renderer can match frames between
        // renders; keep them constant per call site when editing this tree.
        builder.OpenComponent<MudTable<RoleItem>>(0);
        builder.AddAttribute(1, "Items", RoleItems);
        builder.AddAttribute(2, "Filter", new Func<RoleItem, bool>(FilterRoles));
        builder.AddAttribute(3, "ToolBarContent", (RenderFragment)(toolbar =>
        {
            toolbar.OpenComponent<MudText>(4);
            toolbar.AddAttribute(5, "Typo", Typo.h6);
            toolbar.AddAttribute(6, "ChildContent", (RenderFragment)(text => text.AddContent(7, Resource.Roles)));
            toolbar.CloseComponent();

            toolbar.OpenComponent<MudSpacer>(9);
            toolbar.CloseComponent();

            toolbar.OpenComponent<MudTextField<string>>(11);
            // Immediate makes the field report every keystroke instead of waiting for blur, so
            // rows filter while the user types.
            toolbar.AddAttribute(12, "Immediate", true);
            toolbar.AddAttribute(13, "Placeholder", Resource.Search);
            toolbar.AddAttribute(14, "Adornment", Adornment.Start);
            toolbar.AddAttribute(15, "AdornmentIcon", Icons.Material.Filled.Search);
            toolbar.AddAttribute(16, "IconSize", Size.Medium);
            toolbar.AddAttribute(17, "Class", "mt-0");
            toolbar.AddAttribute(18, "Value", SearchText);
            // Created with this component as receiver, so setting SearchText re-renders it and the
            // table applies FilterRoles again.
            toolbar.AddAttribute(19, "ValueChanged", EventCallback.Factory.Create<string>(this, value => SearchText = value));
            toolbar.CloseComponent();

            toolbar.OpenComponent<MudFab>(21);
            toolbar.AddAttribute(22, "Style", "margin-left:20px;margin-top:10px");
            toolbar.AddAttribute(23, "Color", Color.Primary);
            toolbar.AddAttribute(24, "Size", Size.Small);
            toolbar.AddAttribute(25, "StartIcon", Icons.Material.Filled.Add);
            toolbar.AddAttribute(26, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowRolesLookupDialog));
            toolbar.CloseComponent();
        }));
        builder.AddAttribute(27, "HeaderContent", (RenderFragment)(header =>
        {
            header.OpenComponent<MudTh>(28);
            header.AddAttribute(29, "ChildContent", (RenderFragment)(cell => cell.AddContent(30, Resource.Name)));
            header.CloseComponent();

            header.OpenComponent<MudTh>(32);
            header.AddAttribute(33, "ChildContent", (RenderFragment)(cell => cell.AddContent(34, Resource.Is_Static)));
            header.CloseComponent();

            header.OpenComponent<MudTh>(36);
            header.AddAttribute(37, "ChildContent", (RenderFragment)(cell => cell.AddContent(38, Resource.Is_Default)));
            header.CloseComponent();

            header.OpenComponent<MudTh>(40);
            header.AddAttribute(41, "ChildContent", (RenderFragment)(cell => cell.AddContent(42, Resource.Options)));
            header.CloseComponent();
        }));
        builder.AddAttribute(43, "RowTemplate", (RenderFragment<RoleItem>)(context => row =>
        {
            row.OpenComponent<MudTd>(44);
            row.AddAttribute(45, "DataLabel", "Name");
            row.AddAttribute(46, "ChildContent", (RenderFragment)(cell => cell.AddContent(47, context.Name)));
            row.CloseComponent();

            row.OpenComponent<MudTd>(49);
            row.AddAttribute(50, "DataLabel", "IsStatic");
            row.AddAttribute(51, "ChildContent", (RenderFragment)(cell => cell.AddContent(52, context.IsStatic)));
            row.CloseComponent();

            row.OpenComponent<MudTd>(54);
            row.AddAttribute(55, "DataLabel", "IsDefault");
            row.AddAttribute(56, "ChildContent", (RenderFragment)(cell => cell.AddContent(57, context.IsDefault)));
            row.CloseComponent();

            row.OpenComponent<MudTd>(59);
            row.AddAttribute(60, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudButton>(61);
                cell.AddAttribute(62, "Variant", Variant.Filled);
                cell.AddAttribute(63, "StartIcon", Icons.Material.Filled.Delete);
                cell.AddAttribute(64, "Size", Size.Small);
                cell.AddAttribute(65, "Color", Color.Error);
                // The lambda captures this row's context, so each button removes its own role.
                cell.AddAttribute(66, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveRole(context)));
                cell.AddAttribute(67, "ChildContent", (RenderFragment)(button => button.AddContent(68, Resource.Remove)));
                cell.CloseComponent();
            }));
            row.CloseComponent();
        }));
        builder.AddAttribute(69, "PagerContent", (RenderFragment)(pager =>
        {
            // Paging works on the rows that pass FilterRoles, so the page count shrinks as the
            // search narrows.
            pager.OpenComponent<MudTablePager>(70);
            pager.AddAttribute(71, "RowsPerPageString", Resource.Rows_Per_Page);
            pager.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
