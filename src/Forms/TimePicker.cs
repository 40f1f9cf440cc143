/*
 * Edits a NodaTime LocalTime? through a Telerik time picker that works with DateTime?, so it keeps
 * a private DateTime? copy for the picker to bind. OnParametersSet rebuilds that copy from Value,
 * placing the time on today's date. The picker's ValueChanged updates only the copy. When the
 * picker raises OnChange, SelectValueAsync turns the copy back into hours and minutes, sets Value,
 * tells the parent, and notifies the EditContext. No validation message is rendered.
 */
using System.Linq.Expressions;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

using NodaTime;

using Telerik.Blazor.Components;

namespace Priberex.ElroZa.Adapters.Blazor.Components.Forms;
public class TimePicker : InputBase<LocalTime?>
{
    /// <summary>
    /// The picker's working value. Its date part is always today's and is ignored when converting
    /// back.
    /// </summary>
    private DateTime? internalValue;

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
        builder.OpenComponent<TelerikTimePicker<DateTime?>>(7);
        builder.AddAttribute(8, "OnChange", EventCallback.Factory.Create<object>(this, SelectValueAsync));
        // A 24-hour hours-and-minutes display, which matches the hour and minute that
        // SelectValueAsync keeps.
        builder.AddAttribute(9, "Format", "HH:mm");
        builder.AddAttribute(10, "Enabled", !Disabled);
        builder.AddAttribute(11, "Value", internalValue);
        // Only the private copy changes here; Value and the parent are updated in SelectValueAsync
        // on OnChange.
        builder.AddAttribute(12, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => { internalValue = value; }));
        builder.AddAttribute(13, "ValueExpression", (Expression<Func<DateTime?>>)(() => internalValue));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        // Runs on every parameter pass, replacing internalValue. For example, 14:30 becomes today
        // at 14:30 with an unspecified kind, and null stays null.
        internalValue = Value.HasValue ? Value.Value.On(LocalDate.FromDateTime(DateTime.Today)).ToDateTimeUnspecified() : null;
    }

    protected override bool TryParseValueFromString(string? value,
                                                    out LocalTime? result,
                                                    out string? validationErrorMessage)
    {
        // Text parsing is not used; the current Value is returned as valid.
        result = Value;
        validationErrorMessage = null;
        return true;
    }

    private async Task SelectValueAsync()
    {
        if (!internalValue.HasValue)
        {
            Value = null;
        }
        else
        {
            // Seconds and smaller units are dropped, so a picker value of 14:30:45 becomes 14:30.
            Value = new LocalTime(internalValue.Value.Hour, internalValue.Value.Minute);
        }
        // Value was set directly rather than through CurrentValue, so the parent and the
        // EditContext are notified by hand here.
        await ValueChanged.InvokeAsync(Value);
        EditContext.NotifyFieldChanged(FieldIdentifier);
    }
}
