/*
 * Result of a create: the new Id and any warnings.
 */
namespace Priberex.ElroZa.Adapters.Blazor.Shared.Models;

public class CreateResult<TWarning>
{
    public Guid Id { get; set; }
    public List<TWarning> Warnings { get; set; } = new();
}
