/*
 * Renders a flat, square MudCard showing a person's avatar image, full name, job title and, when
 * present, email. All content comes from the component's string parameters, and Class and Style
 * are passed through to the outer card so the parent controls spacing and sizing.
 */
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
    /// <summary>
    /// Forwarded to the MudCard root together with Style; both may be left null.
    /// </summary>
    [Parameter] public string Class { get; set; }
    [Parameter] public string Style { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudCard>(0);
        // Elevation 0 and Square remove the card's shadow and rounded corners.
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
                header.OpenComponent<MudText>(9);
                header.AddAttribute(10, "Typo", Typo.body1);
                // FullName uses body1 and JobTitle uses body2, so the name reads as the main line.
                // Both lines are rendered even when their value is null.
                header.AddAttribute(11, "ChildContent", (RenderFragment)(text => text.AddContent(12, FullName)));
                header.CloseComponent();
                header.OpenComponent<MudText>(13);
                header.AddAttribute(14, "Typo", Typo.body2);
                header.AddAttribute(15, "ChildContent", (RenderFragment)(text => text.AddContent(16, JobTitle)));
                header.CloseComponent();
                // An email that is null, empty or only whitespace leaves out the whole line,
                // including its margin classes, so the header does not keep a blank gap.
                if (!string.IsNullOrWhiteSpace(Email))
                {
                    header.OpenComponent<MudText>(17);
                    header.AddAttribute(18, "Typo", Typo.body2);
                    header.AddAttribute(19, "Class", "my-3 mx-2");
                    header.AddAttribute(20, "ChildContent", (RenderFragment)(text => text.AddContent(21, Email)));
                    header.CloseComponent();
                }
            }));
            card.AddAttribute(22, "CardHeaderAvatar", (RenderFragment)(avatar =>
            {
                avatar.OpenComponent<MudAvatar>(23);
                avatar.AddAttribute(24, "ChildContent", (RenderFragment)(image =>
                {
                    image.OpenComponent<MudImage>(25);
                    // AvatarUri goes straight to the image source and is rendered even when null.
                    image.AddAttribute(26, "Src", AvatarUri);
                    image.CloseComponent();
                }));
                avatar.CloseComponent();
            }));
            card.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
