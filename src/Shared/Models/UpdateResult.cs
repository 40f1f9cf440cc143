/*
 * Result of an update, carrying only its warnings, empty by default.
 */
namespace Priberex.ElroZa.Adapters.Blazor.Shared.Models;

public class UpdateResult<TWarning>
{
    public List<TWarning> Warnings { get; set; } = new();
}
