// Stand-in for Blazored.FluentValidation's FluentValidationValidator (the package is not served by the registry):
// validates the cascading EditContext's model with the IValidator<TModel> registered in DI, through FluentValidation.
using FluentValidation;
using FluentValidation.Results;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;

namespace Blazored.FluentValidation;

public class FluentValidationValidator : ComponentBase, IDisposable
{
    [CascadingParameter] private EditContext EditContext { get; set; } = null!;
    [Inject] private IServiceProvider ServiceProvider { get; set; } = null!;

    private ValidationMessageStore messages = null!;
    private IValidator validator = null!;

    protected override void OnInitialized()
    {
        messages = new ValidationMessageStore(EditContext);
        // This stub only resolves the validator from DI and throws when none is registered; the
        // Blazored component also accepts a Validator parameter and falls back to assembly
        // scanning.
        validator = (IValidator)ServiceProvider.GetRequiredService(typeof(IValidator<>).MakeGenericType(EditContext.Model.GetType()));
        EditContext.OnValidationRequested += ValidateModel;
        EditContext.OnFieldChanged += ValidateField;
    }

    private void ValidateModel(object? sender, ValidationRequestedEventArgs args)
    {
        messages.Clear();
        Store(validator.Validate(new ValidationContext<object>(EditContext.Model)));
    }

    private void ValidateField(object? sender, FieldChangedEventArgs args)
    {
        messages.Clear(args.FieldIdentifier);
        Store(validator.Validate(ValidationContext<object>.CreateWithOptions(EditContext.Model,
            options => options.IncludeProperties(args.FieldIdentifier.FieldName))));
    }

    private void Store(ValidationResult result)
    {
        foreach (var failure in result.Errors)
        {
            messages.Add(EditContext.Field(failure.PropertyName), failure.ErrorMessage);
        }
        EditContext.NotifyValidationStateChanged();
    }

    public void Dispose()
    {
        EditContext.OnValidationRequested -= ValidateModel;
        EditContext.OnFieldChanged -= ValidateField;
    }
}
