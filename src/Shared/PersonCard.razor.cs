using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Shared;

public class PersonCard : ComponentBase
{
    [Parameter] public string AvatarUri { get; set; }
    [Parameter] public string FullName { get; set; }
    [Parameter] public string JobTitle { get; set; }
    [Parameter] public string Email { get; set; }
    [Parameter] public string Class { get; set; }
    [Parameter] public string Style { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudCard>(0);
        builder.AddAttribute(1, "Elevation", 0);
        builder.AddAttribute(2, "Square", true);
        builder.AddAttribute(3, "Class", Class);
        builder.AddAttribute(4, "Style", Style);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<MudCardHeader>(6);
            card.AddAttribute(7, "Class", "mt-1 py-0 px-2");
            card.AddAttribute(8, "CardHeaderContent", (RenderFragment)(header =>
            {
                if (!string.IsNullOrWhiteSpace(Email))
                {
                    header.OpenComponent<MudText>(9);
                    header.AddAttribute(10, "Typo", Typo.body2);
                    header.AddAttribute(11, "Class", "my-3 mx-2");
                    header.AddAttribute(12, "ChildContent", (RenderFragment)(text => text.AddContent(13, Email)));
                    header.CloseComponent();
                }
            }));
            card.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
