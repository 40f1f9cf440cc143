/*
 * Paging input whose Page starts at 1 and PageSize at 0.
 */
namespace Priberex.DddInfrastructure.Core.Queries;

public class PagedQueryParameters<T>
{
    public int Page { get; set; } = 1;
    public int PageSize { get; set; }
}
