/*
 * Binds a NodaTime YearMonth? to a native HTML month input inside a labelled form-group row,
 * followed by a validation message for the bound field. Value is written into the input as
 * "yyyy-MM" text. On change, SelectValue parses the text back with the same pattern and assigns it
 * through CurrentValue. Empty or unparseable text becomes null rather than a validation error,
 * both there and in TryParseValueFromString.
 */
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using NodaTime;
using NodaTime.Text;

namespace Priberex.ElroZa.Adapters.Blazor.Components.Forms;

public class YearMonthPicker : InputBase<YearMonth?>
{
    [Parameter] public string Label { get; set; }
    [Parameter] public string LabelClass { get; set; } = "col-sm-3";
    [Parameter] public string FieldClass { get; set; } = "col-sm";
    [Parameter] public bool Disabled { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "form-group row");
        builder.OpenElement(2, "label");
        builder.AddAttribute(3, "class", LabelClass + " col-form-label");
        builder.AddContent(4, Label);
        builder.CloseElement();
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", FieldClass);
        builder.OpenElement(7, "input");
        builder.AddAttribute(8, "class", "form-control");
        builder.AddAttribute(9, "type", "month");
        // A browser month input expects its value as the year, a hyphen and a two-digit month,
        // which is what the pattern produces. Null leaves the input empty.
        builder.AddAttribute(10, "value", Value.HasValue
                                              ? Value.Value.ToString("yyyy-MM", CultureInfo.CurrentCulture)
                                              : null);
        // Changes are handled by SelectValue rather than InputBase's CurrentValueAsString, so
        // TryParseValueFromString is not on this path.
        builder.AddAttribute(11, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, SelectValue));
        builder.AddAttribute(12, "disabled", Disabled);
        builder.CloseElement();
        builder.OpenComponent<ValidationMessage<YearMonth?>>(13);
        builder.AddAttribute(14, "For", ValueExpression);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override bool TryParseValueFromString(string? value,
                                                    out YearMonth? result,
                                                    out string? validationErrorMessage)
    {
        // Empty or whitespace text counts as a valid, cleared value.
        if (string.IsNullOrWhiteSpace(value))
        {
            result = null;
            validationErrorMessage = null;
            return true;
        }

        var parsed = YearMonthPattern.CreateWithCurrentCulture("yyyy-MM").Parse(value);
        // A parse failure also gives null with no error message and still returns true, so bad
        // text clears the value instead of marking the field invalid.
        if (!parsed.Success)
        {
            result = null;
            validationErrorMessage = null;
            return true;
        }

        result = parsed.Value;
        validationErrorMessage = null;
        return true;
    }

    /// <summary>
    /// Follows the same rules as TryParseValueFromString: empty or unparseable text sets null,
    /// otherwise the parsed month.
    /// </summary>
    private void SelectValue(ChangeEventArgs args)
    {
        var text = args.Value?.ToString();
        if (string.IsNullOrWhiteSpace(text))
        {
            // Assigning CurrentValue lets InputBase raise ValueChanged and notify the EditContext
            // when the value actually changes.
            CurrentValue = null;
        }
        else
        {
            // A pattern is built on each call with the current culture and the same "yyyy-MM"
            // layout used when rendering.
            var parsed = YearMonthPattern.CreateWithCurrentCulture("yyyy-MM").Parse(text);
            if (!parsed.Success)
            {
                CurrentValue = null;
            }
            else
            {
                CurrentValue = parsed.Value;
            }
        }
    }
}
