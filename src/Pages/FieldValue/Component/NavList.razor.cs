/*
 * Shows admins a list of field sets fetched once during initialization, each entry linking to its
 * data-values page. `ServerSideValidator` is rendered ahead of the list so that load failures can
 * be handed to it. The entry whose name matches the `folder` parameter is highlighted.
 */
using Taltelor.Application.Shared.FieldSet;
using Taltelor.Application.Shared.FieldValue;
using Taltelor.EnterpriseBlazor.Consumers;
using Taltelor.EnterpriseBlazor.Extensions;
using Taltelor.EnterpriseBlazor.Helpers;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using Taltelor.FrontendResources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Pages.FieldValue.Component;

[Authorize(Roles = "Admin")]
public class NavList : ComponentBase
{
    [Parameter]
    public string folder { get; set; } 
    [Parameter]
    public int Id { get; set; }
    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private IFieldValueClient FieldValueClient { get; set; }
    [Inject] private IBreadcrumbService BreadcrumbService { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private IDialogService DialogService { get; set; }
    private ServerSideValidator ServerSideValidator { get; set; } 
    private EditContextServerSideValidator EditContextServerSideValidator { get; set; }
    public bool loading = true;
    private List<FieldSetDto> FieldSets { get; set; }
    private bool SubmitButtonDisabled { get; set; }
    public string authState { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The component reference is captured only after rendering, so it can still be null when
        // `GetAllFieldSet` reports a failure; hence the `?.` there.
        builder.OpenComponent<ServerSideValidator>(12);
        builder.AddComponentReferenceCapture(13, value => ServerSideValidator = (ServerSideValidator)value);
        builder.CloseComponent();
        builder.OpenComponent<MudList<string>>(0);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(list =>
        {
            list.OpenComponent<MudListSubheader>(3);
            list.AddAttribute(4, "Class", "mb-n4");
            list.AddAttribute(5, "ChildContent", (RenderFragment)(header =>
            {
                header.AddMarkupContent(6, "\r\n        Types\r\n    ");
            }));
            list.CloseComponent();
            // `FieldSets` stays null until a successful load, and also after a failed load or a
            // mismatched result type; in those cases only the "Types" header renders.
            if (FieldSets != null)
            {
                foreach (var item in FieldSets)
                {
                    list.OpenComponent<MudListItem<string>>(7);
                    // Each click passes the `Id` of the entry it belongs to, because a `foreach`
                    // variable is a fresh variable on every iteration.
                    list.AddAttribute(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => FieldSetDetail(item.Id)));
                    list.AddAttribute(9, "Text", item.Name);
                    list.AddAttribute(10, "Dense", true);
                    list.AddAttribute(11, "Class", GetClass(item.Name));
                    list.CloseComponent();
                }
            }
        }));
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        // Loads the list before the first complete render.
        await GetAllFieldSet();
    }

    private async Task GetAllFieldSet()
    {
        var response = await FieldValueClient.GetAllFieldSet();
        if (response.Success)
        {
            // The `as` cast yields null when the result is not a list of `FieldSetDto`, which
            // leaves `FieldSets` null.
            var success = response.Response as SuccessResult<List<FieldSetDto>>;
            FieldSets = success?.Result;
            loading = false;
        }
        else
        {
            var failure = response.Response as ExceptionResult;
            ServerSideValidator?.Validate(failure);
            // `loading` is cleared on both outcomes so the caller never stays waiting.
            loading = false;
        }
    }

    private void FieldSetDetail(int Id)
    {
        // The relative path resolves against the app base URI, and `forceLoad: false` keeps
        // navigation inside client-side routing.
        NavigationManager.NavigateTo($"admin/master/data_values/{Id}", forceLoad: false);
    }

    /// <summary>
    /// Compares with case-sensitive `==`: with `folder` "Colors", the item "Colors" gets the
    /// primary-text class, while "colors" gets only "my-2 rounded".
    /// </summary>
    public string GetClass(string _folder)
    {
        if(folder == _folder)
        {
            return "my-2 rounded mud-primary-text";
        }
        return "my-2 rounded";
    }

}
