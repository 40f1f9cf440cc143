/*
 * Adds a typed result to Response. It first builds the non-generic outcome through its factories,
 * then copies that outcome's messages, error text and exception into the generic instance.
 */
using Priberex.DddInfrastructure.Validation;

namespace Priberex.ElroZa.Adapters.Blazor.Components.Models;

public class Response<T> : Response, IResponse<T>
{
    public T Result { get; protected set; }

    private Response(IResponse response, T result) : base(response.Messages, response.ServerError, response.ClientException)
    {
        Result = result;
    }

    /// <summary>
    /// On the failure path Result is left at the default of T, for example null for reference types
    /// and 0 for int.
    /// </summary>
    private Response(IResponse response) : base(response.Messages, response.ServerError, response.ClientException)
    {
    }

    public new static IResponse<T> OK(T result)
    {
        return new Response<T>(Response.OK(), result);
    }

    public new static IResponse<T> KO(IEnumerable<Message> messages)
    {
        return new Response<T>(Response.KO(messages));
    }

    public new static IResponse<T> KO(string serverError)
    {
        return new Response<T>(Response.KO(serverError));
    }

    public new static IResponse<T> KO(Exception exception)
    {
        return new Response<T>(Response.KO(exception));
    }
}
