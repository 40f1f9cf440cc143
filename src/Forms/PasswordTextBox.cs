/*
 * Renders a password input bound to a string owned by the parent through Value, ValueChanged and
 * ValueExpression, with a validation message below it. With Horizontal set (the default), the
 * label and field sit in Bootstrap grid columns inside a form-group row. Otherwise the label sits
 * above the input in a plain form-group. The label is left out when Label is null or whitespace.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

using System.Linq.Expressions;

namespace Priberex.ElroZa.Adapters.Blazor.Components.Forms;

public class PasswordTextBox : ComponentBase
{
    /// <summary>
    /// Gets or sets the label text for the input field.
    /// </summary>
    [Parameter]
    public string Label { get; set; }

    [Parameter]
    public string Placeholder { get; set; }

    [Parameter]
    public string Value { get; set; }

    [Parameter]
    public EventCallback<string> ValueChanged { get; set; }

    [Parameter]
    public Expression<Func<string>> ValueExpression { get; set; }

    [Parameter]
    public string LabelClass { get; set; }

    [Parameter]
    public string FieldClass { get; set; }

    [Parameter]
    public string InputClass { get; set; }

    /// <summary>
    /// Any attribute the caller passes that matches no declared parameter lands here, for example
    /// autocomplete or maxlength.
    /// </summary>
    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object> InputAttributes { get; set; }

    [Parameter]
    public bool Horizontal { get; set; } = true;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Horizontal)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "form-group row");
            if (!string.IsNullOrWhiteSpace(Label))
            {
                builder.OpenElement(2, "label");
                // An empty LabelClass gives "col-sm-3 col-form-label". Setting "col-sm-4" gives
                // "col-form-label col-sm-4".
                builder.AddAttribute(3, "class", string.IsNullOrEmpty(LabelClass) ? "col-sm-3 col-form-label" : "col-form-label " + LabelClass);
                builder.AddContent(4, Label);
                builder.CloseElement();
            }
            builder.OpenElement(5, "div");
            // With no default on FieldClass, this fallback keeps the field in a flexible column.
            builder.AddAttribute(6, "class", string.IsNullOrEmpty(FieldClass) ? "col-sm" : FieldClass);
            builder.OpenComponent<InputText>(7);
            builder.AddAttribute(8, "TValue", "string");
            builder.AddAttribute(9, "Value", Value);
            // Edits go straight to the parent's callback, and this component keeps no copy of the
            // value.
            builder.AddAttribute(10, "ValueChanged", EventCallback.Factory.Create(this, ValueChanged));
            builder.AddAttribute(11, "ValueExpression", ValueExpression);
            builder.AddAttribute(12, "class", string.IsNullOrEmpty(InputClass) ? "form-control" : "form-control " + InputClass);
            builder.AddAttribute(13, "placeholder", Placeholder);
            builder.AddAttribute(14, "type", "password");
            // These attributes are added after the fixed ones, so a captured attribute with the
            // same name, such as class, overrides the fixed value.
            builder.AddMultipleAttributes(33, InputAttributes);
            builder.CloseComponent();
            builder.AddMarkupContent(15, "\n         ");
            builder.OpenComponent<ValidationMessage<string>>(16);
            builder.AddAttribute(17, "For", ValueExpression);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            return;
        }

        // In this vertical layout no grid classes are used, and LabelClass and FieldClass have no
        // effect.
        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "form-group");
        if (!string.IsNullOrWhiteSpace(Label))
        {
            builder.OpenElement(20, "label");
            builder.AddContent(21, Label);
            builder.CloseElement();
        }
        builder.OpenComponent<InputText>(22);
        builder.AddAttribute(23, "TValue", "string");
        builder.AddAttribute(24, "Value", Value);
        builder.AddAttribute(25, "ValueChanged", EventCallback.Factory.Create(this, ValueChanged));
        builder.AddAttribute(26, "ValueExpression", ValueExpression);
        builder.AddAttribute(27, "class", string.IsNullOrEmpty(InputClass) ? "form-control" : "form-control " + InputClass);
        builder.AddAttribute(28, "placeholder", Placeholder);
        builder.AddAttribute(29, "type", "password");
        builder.AddMultipleAttributes(34, InputAttributes);
        builder.CloseComponent();
        builder.AddMarkupContent(30, "\n      ");
        builder.OpenComponent<ValidationMessage<string>>(31);
        builder.AddAttribute(32, "For", ValueExpression);
        builder.CloseComponent();
        builder.CloseElement();
    }
}
