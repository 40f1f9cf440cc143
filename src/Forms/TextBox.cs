/*
 * Renders Blazor's single-line InputText in a Bootstrap form group, with an optional label and a
 * validation message for the same field. The parent's Value, ValueChanged and ValueExpression are
 * handed to the inner input unchanged, so edits go straight to the parent's field. Horizontal
 * switches between a row layout, which has default column classes, and a stacked layout that uses
 * the class parameters as given. IsHorizontal picks which class string applies.
 */
using System.Linq.Expressions;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace Priberex.ElroZa.Adapters.Blazor.Components.Forms;

public class TextBox : ComponentBase
{
    [Parameter] public string Label { get; set; }
    [Parameter] public string? Placeholder { get; set; } = null;
    [Parameter] public string? Value { get; set; }
    [Parameter] public EventCallback<string?> ValueChanged { get; set; }
    [Parameter] public Expression<Func<string?>> ValueExpression { get; set; } = default!;
    [Parameter] public bool Disabled { get; set; } = false;
    [Parameter] public bool Readonly { get; set; } = false;
    [Parameter] public bool Horizontal { get; set; } = true;
    [Parameter] public string LabelClass { get; set; } = string.Empty;
    [Parameter] public string FieldClass { get; set; } = string.Empty;
    [Parameter] public string? InputClass { get; set; } = null;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", IsHorizontal(() => "form-group row", () => "form-group"));
        // The label element is rendered only when Label has visible text.
        if (!string.IsNullOrWhiteSpace(Label))
        {
            builder.OpenElement(2, "label");
            // Horizontal with an empty LabelClass yields "col-sm-3 col-form-label"; a given class
            // is appended after "col-form-label". Stacked uses LabelClass alone.
            builder.AddAttribute(3, "class", IsHorizontal(() => string.IsNullOrEmpty(LabelClass)
                                                                     ? "col-sm-3 col-form-label"
                                                                     : "col-form-label " + LabelClass,
                                                          () => LabelClass));
            builder.AddContent(4, Label);
            builder.CloseElement();
        }
        builder.OpenElement(5, "div");
        // An empty FieldClass becomes "col-sm" only in horizontal mode.
        builder.AddAttribute(6, "class", IsHorizontal(() => string.IsNullOrEmpty(FieldClass) ? "col-sm" : FieldClass,
                                                      () => FieldClass));
        builder.OpenComponent<InputText>(7);
        builder.AddAttribute(8, "TValue", "string");
        builder.AddAttribute(9, "Value", Value);
        // Passes the parent's callback through, so this component never holds the edited text
        // itself.
        builder.AddAttribute(10, "ValueChanged", EventCallback.Factory.Create<string?>(this, ValueChanged));
        builder.AddAttribute(11, "ValueExpression", ValueExpression);
        // Extra InputClass values are appended, so "form-control" is always present.
        builder.AddAttribute(12, "class", string.IsNullOrEmpty(InputClass) ? "form-control" : "form-control " + InputClass);
        builder.AddAttribute(13, "placeholder", Placeholder);
        // Blazor omits these boolean attributes when they are false.
        builder.AddAttribute(14, "readonly", Readonly);
        builder.AddAttribute(15, "disabled", Disabled);
        builder.CloseComponent();
        builder.OpenComponent<ValidationMessage<string?>>(16);
        builder.AddAttribute(17, "For", ValueExpression);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Delegates defer building the class string, so only the branch matching Horizontal runs.
    /// </summary>
    private string? IsHorizontal(Func<string?> horizontal, Func<string?> stacked)
    {
        return Horizontal
                   ? horizontal()
                   : stacked();
    }
}
