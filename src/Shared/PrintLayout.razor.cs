/*
 * Holds a plain MudTheme until initialization, then switches the print layout to the admin
 * dashboard theme.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Taltelor.EnterpriseBlazor.Theme;

namespace Taltelor.EnterpriseBlazor.Shared;

public partial class PrintLayout
{
    private readonly MudTheme _defaultTheme = new MudBlazorAdminDashboard();
    private MudTheme _currentTheme = new MudTheme();

    protected override async Task OnInitializedAsync()
    {
        _currentTheme = _defaultTheme;
    }
}
