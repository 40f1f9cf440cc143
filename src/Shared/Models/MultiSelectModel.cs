/*
 * A selectable option pairing a Guid value with its display text.
 */
namespace Priberex.ElroZa.Adapters.Blazor.Shared.Models;

public class MultiSelectModel
{
    public Guid Value { get; set; }
    public string Text { get; set; } = string.Empty;
}
