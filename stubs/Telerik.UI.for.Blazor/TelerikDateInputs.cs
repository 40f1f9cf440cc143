// Stand-in for Telerik UI for Blazor's date and time pickers (not served by the registry):
// a native date, datetime-local or time input over a DateTime value.
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telerik.Blazor.Components;

public abstract class TelerikDateInputBase<T> : TelerikInputBase<T>
{
    protected abstract string InputType { get; }
    protected abstract string ValuePattern { get; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "input");
        builder.AddAttribute(1, "type", InputType);
        builder.AddAttribute(2, "class", "form-control");
        builder.AddAttribute(3, "disabled", !Enabled);
        builder.AddAttribute(4, "value", Value is DateTime date ? date.ToString(ValuePattern, CultureInfo.InvariantCulture) : null);
        builder.AddAttribute(5, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this,
            args => ChangeAsync(args, text => (T)(object)DateTime.Parse(text, CultureInfo.InvariantCulture))));
        builder.CloseElement();
    }
}

public class TelerikDatePicker<T> : TelerikDateInputBase<T>
{
    protected override string InputType => "date";
    protected override string ValuePattern => "yyyy-MM-dd";
}

public class TelerikDateTimePicker<T> : TelerikDateInputBase<T>
{
    /// <summary>
    /// This stub ignores Format and shows a native datetime-local input, whereas Telerik's picker
    /// displays the value in this format.
    /// </summary>
    [Parameter] public string? Format { get; set; }

    protected override string InputType => "datetime-local";
    protected override string ValuePattern => "yyyy-MM-ddTHH:mm";
}

public class TelerikTimePicker<T> : TelerikDateInputBase<T>
{
    /// <summary>
    /// Also ignored here, unlike in Telerik's time picker.
    /// </summary>
    [Parameter] public string? Format { get; set; }

    protected override string InputType => "time";
    protected override string ValuePattern => "HH:mm";
}
