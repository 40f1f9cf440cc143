/*
 * Wraps a Telerik numeric text box as a form input for a nullable whole number from 0 to MaxValue,
 * either inside a labelled form-group row or as a bare inline span, with a validation message for
 * the bound field. Typing writes straight into Value through the Telerik ValueChanged callback. On
 * each change or key-up, SelectValueAsync then pushes Value to the parent's ValueChanged and tells
 * the EditContext the field changed. When Hint is set, OnParametersSet appends it to the label in
 * parentheses, and a thumbs-up button lets the user take it. UseHint copies the hint into the
 * value and cuts the suffix back off the label.
 */
using System.Linq.Expressions;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using Telerik.Blazor.Components;

namespace Priberex.ElroZa.Adapters.Blazor.Components.Forms;
public class PositiveNullableIntTextBox : InputBase<int?>
{
    [Parameter] public string Label { get; set; }
    [Parameter] public bool ShowArrows { get; set; }
    [Parameter] public bool Disabled { get; set; }
    [Parameter] public string LabelClass { get; set; } = "col-sm-3";
    [Parameter] public string FieldClass { get; set; } = "col-sm";
    [Parameter] public bool FormGroup { get; set; } = true;
    /// <summary>
    /// Passed to the Telerik box as Max; the lower bound is fixed at 0 in RenderNumericTextBox.
    /// </summary>
    [Parameter] public int MaxValue { get; set; } = int.MaxValue;
    /// <summary>
    /// Each instance gets its own default, "id_" followed by the 32 hex digits of a new GUID with
    /// no hyphens, unless the parent supplies one.
    /// </summary>
    [Parameter] public string Id { get; set; } = Guid.NewGuid().ToString("N").Insert(0, "id_");
    /// <summary>
    /// When non-null, it is shown in the label and offered through the thumbs-up button that calls
    /// UseHint.
    /// </summary>
    [Parameter] public int? Hint { get; set; }
    [Parameter] public EventCallback<KeyboardEventArgs> OnKeyUp { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // FormGroup true gives the label-plus-field row; false renders only a span around the box,
        // with the validation message after it.
        if (FormGroup)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "form-group row");
            builder.OpenElement(2, "label");
            builder.AddAttribute(3, "class", LabelClass + " col-form-label");
            builder.AddAttribute(4, "style", "padding-top: calc(.2rem + 1px); padding-bottom: calc(.2rem + 1px); display: flex; align-items: center;");
            builder.AddContent(5, Label);
            if (Hint.HasValue)
            {
                builder.OpenElement(6, "button");
                builder.AddAttribute(7, "type", "button");
                builder.AddAttribute(8, "class", "btn btn-outline-secondary btn-mastercheck ml-3");
                builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, UseHint));
                builder.AddMarkupContent(10, "<span><i class=\"fas fa-thumbs-up\"></i></span>");
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", FieldClass);
            // The key-up handler sits on the wrapping div, so key-ups bubbling up from the inner
            // input reach KeyUp and push the value on every keystroke.
            builder.AddAttribute(13, "onkeyup", EventCallback.Factory.Create<KeyboardEventArgs>(this, KeyUp));
            RenderNumericTextBox(builder, 14);
            RenderValidationMessage(builder, 15);
            builder.CloseElement();
            builder.CloseElement();
            // Returning here keeps the inline span layout from being rendered as well.
            return;
        }

        builder.OpenElement(16, "span");
        builder.AddAttribute(17, "onkeyup", EventCallback.Factory.Create<KeyboardEventArgs>(this, KeyUp));
        RenderNumericTextBox(builder, 18);
        builder.CloseElement();
        RenderValidationMessage(builder, 19);
    }

    private void RenderNumericTextBox(RenderTreeBuilder builder, int sequence)
    {
        // The region gives the box its own sequence numbers starting at 0, so the method can be
        // called from both branches with different outer numbers (14 and 18).
        builder.OpenRegion(sequence);
        builder.OpenComponent<TelerikNumericTextBox<int?>>(0);
        // Format "0" with Step 1 keeps the shown value a whole number.
        builder.AddAttribute(1, "Format", "0");
        builder.AddAttribute(2, "Max", MaxValue);
        builder.AddAttribute(3, "Min", 0);
        builder.AddAttribute(4, "Step", 1);
        builder.AddAttribute(5, "Arrows", ShowArrows);
        builder.AddAttribute(6, "OnChange", EventCallback.Factory.Create<object>(this, SelectValueAsync));
        builder.AddAttribute(7, "Enabled", !Disabled);
        builder.AddAttribute(8, "Id", Id);
        builder.AddAttribute(9, "Value", Value);
        // This only updates Value locally, with no parent callback or EditContext notification;
        // those happen later in SelectValueAsync, on OnChange or key-up.
        builder.AddAttribute(10, "ValueChanged", EventCallback.Factory.Create<int?>(this, value => { Value = value; }));
        // The Telerik box is pointed at this component's own Value, not the parent's field.
        // Validation for the parent's field comes from RenderValidationMessage.
        builder.AddAttribute(11, "ValueExpression", (Expression<Func<int?>>)(() => Value));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private void RenderValidationMessage(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<ValidationMessage<int?>>(0);
        // Uses the inherited ValueExpression, the parent's bound field, so its validation messages
        // appear here.
        builder.AddAttribute(1, "For", ValueExpression);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        // Label is changed in place, so with Label "Count" and Hint 5 the label becomes "Count
        // (5)". The suffix only avoids being doubled when the parent supplies Label again on each
        // parameter pass.
        if (Hint.HasValue)
        {
            Label = $"{Label} ({Hint})";
        }
    }
    protected override bool TryParseValueFromString(string? value,
                                                    out int? result,
                                                    out string validationErrorMessage)
    {
        // Text parsing is not used; input arrives as a number through the Telerik box, so the
        // current Value is returned as already valid.
        result = Value;
        validationErrorMessage = null;
        return true;
    }

    private async Task SelectValueAsync()
    {
        // The parent is told first, then the EditContext is notified so validation runs against
        // the new value.
        await ValueChanged.InvokeAsync(Value);
        EditContext.NotifyFieldChanged(FieldIdentifier);
    }

    private async Task KeyUp(KeyboardEventArgs args)
    {
        // The value is pushed before OnKeyUp is forwarded, so the parent's key-up handler already
        // sees the updated value.
        await SelectValueAsync();
        await OnKeyUp.InvokeAsync(args);
    }

    private void UseHint()
    {
        // Setting CurrentValue, unlike Value, goes through InputBase, which raises ValueChanged
        // and notifies the EditContext.
        CurrentValue = Hint;
        // For "Count (5)", "(" is at index 6, and Substring(0, 5) gives "Count", with the minus
        // one dropping the space. A result of -1 (no parenthesis) or 0 fails the check and leaves
        // the label unchanged.
        var hintStart = Label.LastIndexOf("(");
        if (hintStart > 0)
        {
            Label = Label.Substring(0, hintStart - 1);
        }
    }
}
