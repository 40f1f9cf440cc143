using Priberex.ElroZa.Adapters.Blazor.Shared.Models;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

using System.Linq.Expressions;

using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace Priberex.ElroZa.Adapters.Blazor.Components.Forms;

/// <summary>
/// Multi-select of Guids over MultiSelectModel items. The Value property is the key and Text is the
/// label. Binding parameters are passed straight through, and this component keeps no copy of the
/// list.
/// </summary>
public class MultiSelect : ComponentBase
{
    [Parameter]
    public List<Guid> Value { get; set; }

    [Parameter]
    public EventCallback<List<Guid>> ValueChanged { get; set; }

    [Parameter]
    public Expression<Func<List<Guid>>> ValueExpression { get; set; }

    [Parameter]
    public List<MultiSelectModel> Dati { get; set; }

    [Parameter]
    public string Placeholder { get; set; }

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
    /// If FormGroup is true, the component is wrapped in a bootstrap form group in vertical orientation (label on top of input field).
    /// If FormGroup is set to false, both the field and label needs to be wrapped in a form group,
    /// which could be added to be in horizontal orientation (label on left side of
    /// inputfield).Bootstrap classes for width on the label and field component needs to be handled manuelly.
    /// </summary>
    [Parameter]
    public bool FormGroup { get; set; } = true;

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
            // The label and field sit in a row, side by side through LabelClass and FieldClass.
            RenderMultiSelect(builder, 8);
            builder.CloseElement();
            builder.CloseElement();
            return;
        }

        // Without the form group, only the select and its validation message are rendered.
        RenderMultiSelect(builder, 24);
    }

    private void RenderMultiSelect(RenderTreeBuilder builder, int sequence)
    {
        // The region gives the inner sequence numbers their own scope, so both branches reuse
        // 8–23. The outer numbers 8 and 24 keep the two branches distinct.
        builder.OpenRegion(sequence);
        builder.OpenComponent<TelerikMultiSelect<MultiSelectModel, Guid>>(8);
        builder.AddAttribute(9, "Data", Dati);
        builder.AddAttribute(10, "Value", Value);
        builder.AddAttribute(11, "ValueChanged", EventCallback.Factory.Create(this, ValueChanged));
        builder.AddAttribute(12, "ValueExpression", ValueExpression);
        builder.AddAttribute(13, "ValueField", "Value");
        builder.AddAttribute(14, "TextField", "Text");
        builder.AddAttribute(15, "Placeholder", Placeholder);
        builder.AddAttribute(16, "ClearButton", true);
        builder.AddAttribute(17, "Filterable", true);
        // Filtering matches substrings anywhere in Text. AutoClose off keeps the popup open for
        // picking several items.
        builder.AddAttribute(18, "FilterOperator", StringFilterOperator.Contains);
        builder.AddAttribute(19, "AutoClose", false);
        builder.AddAttribute(20, "Width", "100%");
        builder.CloseComponent();
        builder.AddMarkupContent(21, "\n            ");
        builder.OpenComponent<ValidationMessage<List<Guid>>>(22);
        builder.AddAttribute(23, "For", ValueExpression);
        builder.CloseComponent();
        builder.CloseRegion();
    }
}
