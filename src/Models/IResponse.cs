/*
 * Describes the outcome of an API call: success, validation messages, a server error text or a
 * client-side exception.
 */
using Priberex.DddInfrastructure.Validation;

namespace Priberex.ElroZa.Adapters.Blazor.Components.Models;

public interface IResponse
{
    bool Success { get; }
    bool HasMessages { get; }
    bool HasServerError { get; }
    bool HasClientException { get; }

    IEnumerable<Message> Messages { get; }
    string ServerError { get; }
    Exception ClientException { get; }
}
