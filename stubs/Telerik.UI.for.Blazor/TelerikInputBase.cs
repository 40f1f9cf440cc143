// Stand-in for Telerik UI for Blazor (not served by the registry): what its inputs share. Each input
// sets Value, invokes ValueChanged, then OnChange with the new value; empty text gives the default.
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;

namespace Telerik.Blazor.Components;

public abstract class TelerikInputBase<T> : ComponentBase
{
    [Parameter] public T Value { get; set; } = default!;
    [Parameter] public EventCallback<T> ValueChanged { get; set; }
    [Parameter] public Expression<Func<T>>? ValueExpression { get; set; }
    [Parameter] public EventCallback<object> OnChange { get; set; }
    [Parameter] public bool Enabled { get; set; } = true;

    protected async Task SetValueAsync(T value)
    {
        Value = value;
        await ValueChanged.InvokeAsync(value);
        await OnChange.InvokeAsync(value);
    }

    protected Task ChangeAsync(ChangeEventArgs args, Func<string, T> parse)
        => SetValueAsync(args.Value is string text && !string.IsNullOrWhiteSpace(text) ? parse(text) : default!);

    protected static object? Read(object? item, string field) => item?.GetType().GetProperty(field)?.GetValue(item);
}
