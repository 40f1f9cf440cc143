/*
 * Adds the typed value read from a successful call to the response outcome.
 */
namespace Priberex.ElroZa.Adapters.Blazor.Components.Models;

public interface IResponse<T> : IResponse
{
    T Result { get; }
}
