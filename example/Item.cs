/*
 * Item is a plain mutable model whose nullable members let a form leave any of them unset;
 * ItemValidator checks only Name, and ItemQuery adds a free-text search to the paging parameters.
 */
using FluentValidation;
using NodaTime;
using Priberex.DddInfrastructure.Core.Queries;

namespace Example;

public class Item
{
    public Guid Id { get; set; }
    public string? Name { get; set; }
    public string? Notes { get; set; }
    public string? Password { get; set; }
    public int? Quantity { get; set; }
    public int Stock { get; set; }
    public int? Pieces { get; set; }
    public decimal? Weight { get; set; }
    public decimal? Price { get; set; }
    public LocalDate? Date { get; set; }
    public LocalDateTime? Appointment { get; set; }
    public LocalTime? Time { get; set; }
    public YearMonth? Month { get; set; }
    public Duration? Duration { get; set; }
    public Guid ParentId { get; set; }
    public Guid LinkedId { get; set; }
    public List<Guid> RelatedIds { get; set; } = new();
    public string? PreferredId { get; set; }
    public bool Active { get; set; }
    public string? Color { get; set; }
}

public class ItemValidator : AbstractValidator<Item>
{
    /// <summary>
    /// NotEmpty rejects null, empty and whitespace-only names, and this Italian message is shown
    /// for each of them.
    /// </summary>
    public ItemValidator() => RuleFor(item => item.Name).NotEmpty().WithMessage("Il nome è obbligatorio");
}

public class ItemQuery : PagedQueryParameters<Item>
{
    public string Search { get; set; } = string.Empty;
}
