using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

using System.Linq.Expressions;

using Telerik.Blazor.Components;

namespace Priberex.ElroZa.Adapters.Blazor.Components.Forms;

/// <summary>
/// Represents a text box UI component for displaying and inputting decimal values.
/// </summary>
public class PositiveDecimalTextBox : InputBase<decimal?>
{
    /// <summary>
    /// Gets or sets the label text for the input field.
    /// </summary>
    [Parameter]
    public string Label { get; set; }

    /// <summary>
    /// Gets or sets the CSS class for the label component.
    /// </summary>
    [Parameter]
    public string LabelClass { get; set; } = "col-sm-3";

    /// <summary>
    /// Gets or sets the CSS class for the field component.
    /// </summary>
    [Parameter]
    public string FieldClass { get; set; } = "col-sm";

    /// <summary>
    /// The lower bound is fixed at 0, so the allowed range is 0 to MaxValue, which by default is
    /// the whole non-negative decimal range.
    /// </summary>
    [Parameter]
    public decimal MaxValue { get; set; } = decimal.MaxValue;
    
    [Parameter]
    public bool ShowArrows { get; set; }

    /// <summary>
    /// If FormGroup is true, the component is wrapped in a bootstrap form group in vertical orientation (label on top of input field).
    /// If FormGroup is set to false, both the field and label needs to be wrapped in a form group,
    /// which could be added to be in horizontal orientation (label on left side of
    /// inputfield).Bootstrap classes for width on the label and field component needs to be handled manuelly.
    /// </summary>
    [Parameter]
    public bool FormGroup { get; set; } = true;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Label and field sit in a row, side by side through LabelClass and FieldClass, with the
        // validation message under the box.
        if (FormGroup)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "form-group row");
            builder.OpenElement(2, "label");
            builder.AddAttribute(3, "class", LabelClass + " col-form-label");
            builder.AddContent(4, Label);
            builder.CloseElement();
            builder.AddMarkupContent(5, "\n      ");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", FieldClass);
            builder.OpenComponent<TelerikNumericTextBox<decimal?>>(8);
            // N2 shows two decimals with culture group separators, so 1234.5 displays as 1,234.50
            // under en-US. This code does not round the stored value.
            builder.AddAttribute(9, "Format", "N2");
            builder.AddAttribute(10, "Max", MaxValue);
            builder.AddAttribute(11, "Min", 0m);
            // The arrows and arrow keys move by whole units.
            builder.AddAttribute(12, "Step", 1m);
            builder.AddAttribute(13, "Arrows", ShowArrows);
            builder.AddAttribute(14, "OnChange", EventCallback.Factory.Create<object>(this, SelectValueAsync));
            builder.AddAttribute(15, "Value", Value);
            // This writes Value locally only. The parent's ValueChanged and field notification
            // happen on OnChange.
            builder.AddAttribute(16, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, value => Value = value));
            builder.AddAttribute(17, "ValueExpression", (Expression<Func<decimal?>>)(() => Value));
            builder.CloseComponent();
            builder.AddMarkupContent(18, "\n         ");
            builder.OpenComponent<ValidationMessage<decimal?>>(19);
            builder.AddAttribute(20, "For", ValueExpression);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            return;
        }

        // Without the form group, only the box and its validation message render, with no label.
        // Sequence numbers differ from the first branch, so switching FormGroup replaces the
        // markup.
        builder.OpenComponent<TelerikNumericTextBox<decimal?>>(21);
        builder.AddAttribute(22, "Format", "N2");
        builder.AddAttribute(23, "Max", MaxValue);
        builder.AddAttribute(24, "Min", 0m);
        builder.AddAttribute(25, "Step", 1m);
        builder.AddAttribute(26, "Arrows", ShowArrows);
        builder.AddAttribute(27, "OnChange", EventCallback.Factory.Create<object>(this, SelectValueAsync));
        builder.AddAttribute(28, "Value", Value);
        builder.AddAttribute(29, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, value => Value = value));
        builder.AddAttribute(30, "ValueExpression", (Expression<Func<decimal?>>)(() => Value));
        builder.CloseComponent();
        builder.AddMarkupContent(31, "\n   ");
        builder.OpenComponent<ValidationMessage<decimal?>>(32);
        builder.AddAttribute(33, "For", ValueExpression);
        builder.CloseComponent();
    }

    protected override bool TryParseValueFromString(
        string value,
        out decimal? result,
        out string validationErrorMessage)
    {
        // Input never arrives as text here, so this returns the current Value and always reports
        // success.
        result = Value;
        validationErrorMessage = null;

        return true;
    }

    private async Task SelectValueAsync()
    {
        await ValueChanged.InvokeAsync(Value);

        // Runs after the parent has applied the value, so validation sees the new one.
        EditContext.NotifyFieldChanged(FieldIdentifier);
    }
}
