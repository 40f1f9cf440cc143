/*
 * One page of T items with a separate total count.
 */
namespace Priberex.DddInfrastructure.Core.Queries;

public class PagedQueryResult<T>
{
    public List<T> Items { get; set; } = new();
    public int TotalCount { get; set; }
}
