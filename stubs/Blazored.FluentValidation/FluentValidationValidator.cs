/*
 * Stand-in for the Blazored.FluentValidation package, which the package registry here does not
 * serve. It holds the one member the portal uses: a component placed inside an EditForm that
 * validates the form's model with the FluentValidation validator for the model's type (from the
 * service provider, else the first AbstractValidator<T> found in the model's or the app's assembly)
 * and reports each failure to the cascading EditContext.
 */
using FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace Blazored.FluentValidation;

public class FluentValidationValidator : ComponentBase, IDisposable
{
    [CascadingParameter] private EditContext CurrentEditContext { get; set; }
    [Inject] private IServiceProvider ServiceProvider { get; set; }

    private ValidationMessageStore _messages;
    private IValidator _validator;

    protected override void OnInitialized()
    {
        if (CurrentEditContext == null)
            throw new InvalidOperationException($"{nameof(FluentValidationValidator)} requires a cascading EditContext, inside an EditForm.");
        _messages = new ValidationMessageStore(CurrentEditContext);
        _validator = FindValidator(CurrentEditContext.Model.GetType());
        CurrentEditContext.OnValidationRequested += ValidateModel;
        CurrentEditContext.OnFieldChanged += ValidateField;
    }

    private IValidator FindValidator(Type modelType)
    {
        var validatorType = typeof(IValidator<>).MakeGenericType(modelType);
        if (ServiceProvider.GetService(validatorType) is IValidator fromServices)
            return fromServices;
        var found = AppDomain.CurrentDomain.GetAssemblies()
            .Where(a => !a.IsDynamic)
            .SelectMany(a => { try { return a.GetTypes(); } catch { return Type.EmptyTypes; } })
            .FirstOrDefault(t => !t.IsAbstract && validatorType.IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null);
        return found == null ? null : (IValidator)Activator.CreateInstance(found);
    }

    private void ValidateModel(object sender, ValidationRequestedEventArgs e)
    {
        _messages.Clear();
        if (_validator != null)
        {
            var context = new ValidationContext<object>(CurrentEditContext.Model);
            foreach (var error in _validator.Validate(context).Errors)
                _messages.Add(CurrentEditContext.Field(error.PropertyName), error.ErrorMessage);
        }
        CurrentEditContext.NotifyValidationStateChanged();
    }

    private void ValidateField(object sender, FieldChangedEventArgs e)
    {
        var field = e.FieldIdentifier;
        _messages.Clear(field);
        if (_validator != null)
        {
            var context = new ValidationContext<object>(field.Model, new global::FluentValidation.Internal.PropertyChain(),
                new global::FluentValidation.Internal.MemberNameValidatorSelector(new[] { field.FieldName }));
            foreach (var error in _validator.Validate(context).Errors)
                _messages.Add(field, error.ErrorMessage);
        }
        CurrentEditContext.NotifyValidationStateChanged();
    }

    public void Dispose()
    {
        if (CurrentEditContext == null) return;
        CurrentEditContext.OnValidationRequested -= ValidateModel;
        CurrentEditContext.OnFieldChanged -= ValidateField;
    }
}
