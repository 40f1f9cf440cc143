using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

using System.Linq.Expressions;

using Telerik.Blazor.Components;

namespace Priberex.ElroZa.Adapters.Blazor.Components.Forms;

/// <summary>
/// Represents a  text box UI component for displaying and inputting integer values.
/// </summary>
public class PositiveIntTextBox : InputBase<int>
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
    /// Upper bound given to the Telerik box as Max. The lower bound is always 0, so negative
    /// numbers cannot be entered.
    /// </summary>
    [Parameter]
    public int MaxValue { get; set; } = int.MaxValue;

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

    /// <summary>
    /// Gets or sets a value indicating whether the user can input a value in the box.
    /// </summary>
    [Parameter]
    public bool Enabled { get; set; } = true;

    /// <summary>
    /// The Telerik box edits this copy. The bound Value changes only when the box raises OnChange,
    /// so the model and validation see a committed number, not each keystroke.
    /// </summary>
    private int internalValue;

    /// <summary>
    /// The two layouts use separate sequence numbers (0-21 and 22-35), so the diff never matches a
    /// node of one layout against the other.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (FormGroup)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "form-group row");
            builder.OpenElement(2, "label");
            builder.AddAttribute(3, "class", LabelClass + " col-form-label");
            builder.AddContent(4, Label);
            builder.CloseElement();
            builder.AddMarkupContent(5, "\n        ");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", FieldClass);
            builder.OpenComponent<TelerikNumericTextBox<int>>(8);
            // Format "0" shows a plain integer with no decimals and no group separators.
            builder.AddAttribute(9, "Format", "0");
            builder.AddAttribute(10, "Max", MaxValue);
            builder.AddAttribute(11, "Min", 0);
            builder.AddAttribute(12, "Step", 1);
            builder.AddAttribute(13, "Arrows", ShowArrows);
            builder.AddAttribute(14, "OnChange", EventCallback.Factory.Create<object>(this, SelectValueAsync));
            builder.AddAttribute(15, "Enabled", Enabled);
            builder.AddAttribute(16, "Value", internalValue);
            builder.AddAttribute(17, "ValueChanged", EventCallback.Factory.Create<int>(this, value => internalValue = value));
            builder.AddAttribute(18, "ValueExpression", (Expression<Func<int>>)(() => internalValue));
            builder.CloseComponent();
            builder.AddMarkupContent(19, "\n            ");
            builder.OpenComponent<ValidationMessage<int>>(20);
            // The message follows the bound model field (ValueExpression), not the internal copy,
            // so errors from the EditContext appear here.
            builder.AddAttribute(21, "For", ValueExpression);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            return;
        }

        builder.OpenComponent<TelerikNumericTextBox<int>>(22);
        builder.AddAttribute(23, "Format", "0");
        builder.AddAttribute(24, "Max", MaxValue);
        builder.AddAttribute(25, "Min", 0);
        builder.AddAttribute(26, "Step", 1);
        builder.AddAttribute(27, "Arrows", ShowArrows);
        builder.AddAttribute(28, "OnChange", EventCallback.Factory.Create<object>(this, SelectValueAsync));
        builder.AddAttribute(29, "Enabled", Enabled);
        builder.AddAttribute(30, "Value", internalValue);
        builder.AddAttribute(31, "ValueChanged", EventCallback.Factory.Create<int>(this, value => internalValue = value));
        builder.AddAttribute(32, "ValueExpression", (Expression<Func<int>>)(() => internalValue));
        builder.CloseComponent();
        builder.AddMarkupContent(33, "\n    ");
        builder.OpenComponent<ValidationMessage<int>>(34);
        builder.AddAttribute(35, "For", ValueExpression);
        builder.CloseComponent();
    }

    protected override void OnParametersSet()
    {
        base.OnParametersSet();

        // Copies the bound value into the edited copy on every parameter set, so a change made to
        // the model from outside shows in the box.
        internalValue = this.Value;
    }

    protected override bool TryParseValueFromString(
        string value,
        out int result,
        out string validationErrorMessage)
    {
        // Input arrives as an int from the Telerik box, not as text. This returns the current
        // Value and always reports success.
        result = this.Value;
        validationErrorMessage = null;

        return true;
    }

    private async Task SelectValueAsync()
    {
        // Value is written directly instead of through CurrentValue. So the parent callback and
        // the field-change notification are raised by hand, in that order.
        Value = internalValue;

        await ValueChanged.InvokeAsync(Value);

        EditContext.NotifyFieldChanged(FieldIdentifier);
    }
}
