/*
 * Renders a labelled Bootstrap form row that wraps a Telerik numeric text box bound to a nullable
 * int, shown without decimals and limited to MinValue and MaxValue. Each edit in the inner box is
 * written straight into Value. Only when the box raises OnChange does SelectValueAsync pass Value
 * to the parent through ValueChanged and notify the EditContext. The string parsing that InputBase
 * offers is bypassed.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

using System.Linq.Expressions;

using Telerik.Blazor.Components;

namespace Priberex.ElroZa.Adapters.Blazor.Components.Forms;

/// <summary>
/// Represents a  text box UI component for displaying and inputting integer values.
/// </summary>
public class IntTextBox : InputBase<int?>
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

    [Parameter]
    public int MinValue { get; set; } = int.MinValue;

    [Parameter]
    public int MaxValue { get; set; } = int.MaxValue;

    [Parameter]
    public bool ShowArrows { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "form-group row");
        builder.OpenElement(2, "label");
        builder.AddAttribute(3, "class", LabelClass + " col-form-label");
        builder.AddContent(4, Label);
        builder.CloseElement();
        builder.AddMarkupContent(5, "\n   ");
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", FieldClass);
        builder.OpenComponent<TelerikNumericTextBox<int?>>(8);
        builder.AddAttribute(9, "Format", "0");
        builder.AddAttribute(10, "Max", MaxValue);
        builder.AddAttribute(11, "Min", MinValue);
        builder.AddAttribute(12, "Step", 1);
        builder.AddAttribute(13, "Arrows", ShowArrows);
        // OnChange, not the inner box's ValueChanged, is what forwards the value to the parent.
        builder.AddAttribute(14, "OnChange", EventCallback.Factory.Create<object>(this, SelectValueAsync));
        builder.AddAttribute(15, "Value", Value);
        // Setting Value directly only updates this component; the parent learns of the new value
        // later, in SelectValueAsync.
        builder.AddAttribute(16, "ValueChanged", EventCallback.Factory.Create<int?>(this, value => Value = value));
        // The expression points at this component's own Value, not at the parent's model field.
        builder.AddAttribute(17, "ValueExpression", (Expression<Func<int?>>)(() => Value));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override bool TryParseValueFromString(
        string value,
        out int? result,
        out string validationErrorMessage)
    {
        // The input string is ignored and the current Value is returned, so parsing never fails
        // and never reports an error.
        result = Value;
        validationErrorMessage = null;

        return true;
    }

    private async Task SelectValueAsync()
    {
        // The parent is updated first so that its model already holds the new value when
        // validation runs on the next line.
        await ValueChanged.InvokeAsync(Value);

        // EditContext and FieldIdentifier come from InputBase, which takes the cascading
        // EditContext.
        EditContext.NotifyFieldChanged(FieldIdentifier);
    }
}
