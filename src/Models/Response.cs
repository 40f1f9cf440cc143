/*
 * Carries the outcome of a call as one of three kinds of failure, or none: validation messages, a
 * server error text or a client-side exception. The static factories fill at most one of them.
 */
using Priberex.DddInfrastructure.Validation;

namespace Priberex.ElroZa.Adapters.Blazor.Components.Models;

public class Response: IResponse
{
    public bool Success { get; protected set; }
    public bool HasMessages { get; protected set; }
    public bool HasServerError { get; protected set; }
    public bool HasClientException { get; protected set; }

    public IEnumerable<Message> Messages { get; protected set; }
    public string ServerError { get; protected set; } = string.Empty;
    public Exception ClientException { get; protected set; }

    /// <summary>
    /// Derives every flag from the inputs. A null server error becomes empty, and a whitespace-only
    /// one does not count as an error.
    /// </summary>
    internal Response(IEnumerable<Message> messages, string serverError, Exception exception)
    {
        Messages = messages;
        ServerError = serverError ?? string.Empty;
        ClientException = exception;

        HasMessages = messages.Any();
        HasServerError = !string.IsNullOrWhiteSpace(ServerError);
        HasClientException = exception != null;

        // Success holds only when none of the three failure kinds is present, so KO with an empty
        // message list still yields Success true.
        Success = !HasMessages && !HasServerError && !HasClientException;
    }

    public static IResponse OK()
    {
        return new Response(Enumerable.Empty<Message>(), null, null);
    }

    public static IResponse KO(IEnumerable<Message> messages)
    {
        return new Response(messages, null, null);
    }

    public static IResponse KO(string serverError)
    {
        return new Response(Enumerable.Empty<Message>(), serverError, null);
    }

    public static IResponse KO(Exception ex)
    {
        return new Response(Enumerable.Empty<Message>(), null, ex);
    }
}
