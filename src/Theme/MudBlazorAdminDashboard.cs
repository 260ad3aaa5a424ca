/*
 * The portal's MudBlazor theme: its palette on MudBlazor's defaults.
 */
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Theme
{
    public class MudBlazorAdminDashboard : MudTheme
    {
        public MudBlazorAdminDashboard()
        {
            // Only the light palette is replaced, with these four colours set; its other entries,
            // the dark palette, typography and layout keep MudTheme's defaults.
            PaletteLight = new PaletteLight
            {
                Primary = "#2A4055",
                Secondary = "#38B549",
                AppbarBackground = "#FFFFFF",
                AppbarText = "#2A4055",
            };
        }
    }
}
