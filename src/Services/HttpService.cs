/*
 * Sends JSON requests over one injected HttpClient and turns every HTTP outcome into an IResponse
 * instead of throwing. Each public method hands ExecuteHttpRequest the request to send and four
 * factories: one for a successful reply, one for a validation message list, one for a server error
 * text and one for a caught exception. Generic variants deserialize the success body into T, while
 * the non-generic ones ignore the body and return a bare success. All JSON requests and replies
 * use one shared set of options.
 */
using Priberex.DddInfrastructure.EF.PostgreSQL.Converters;
using NodaTime.Serialization.SystemTextJson;
using System.Net.Http.Json;
using System.Text.Json;
using Priberex.ElroZa.Adapters.Blazor.Components.Models;

namespace Priberex.ElroZa.Adapters.Blazor.Components.Services;

public class HttpService
{
    private readonly HttpClient httpClient;
    /// <summary>
    /// Built once in the static constructor and shared by every instance and call. Web defaults
    /// give camelCase names and case-insensitive reading, NodaTime types are resolved against the
    /// tz database, and a YearMonth converter is added.
    /// </summary>
    private static readonly JsonSerializerOptions options;

    static HttpService()
    {
        options = new JsonSerializerOptions(JsonSerializerDefaults.Web);
        options.ConfigureForNodaTime(NodaTime.DateTimeZoneProviders.Tzdb);
        options.Converters.Add(new YearMonthConverter());
    }

    public HttpService(HttpClient httpClient)
    {
        this.httpClient = httpClient;
    }

    /// <summary>
    /// A successful body that deserializes to null yields OK with a null Result. A body that fails
    /// to parse throws inside ExecuteHttpRequest and becomes a client-exception response.
    /// </summary>
    public async Task<IResponse<T>> GetFromJsonAsync<T>(string requestUri) => await ExecuteHttpRequest<IResponse<T>>(
        async httpClient => await httpClient.GetAsync(requestUri),
        async httpContent => Response<T>.OK(await httpContent.ReadFromJsonAsync<T>(options)),
        messages => Response<T>.KO(messages),
        serverError => Response<T>.KO(serverError),
        clientException => Response<T>.KO(clientException));

    public async Task<IResponse<T>> PostAsJsonAsync<TValue, T>(string requestUri, TValue value) where T : new() => await ExecuteHttpRequest<IResponse<T>>(
        async httpClient => await httpClient.PostAsJsonAsync(requestUri, value, options),
        async httpContent => Response<T>.OK(await httpContent.ReadFromJsonAsync<T>(options)),
        messages => Response<T>.KO(messages),
        serverError => Response<T>.KO(serverError),
        clientException => Response<T>.KO(clientException));

    /// <summary>
    /// Sends the value but never reads the reply body; any 2xx status counts as success.
    /// </summary>
    public async Task<IResponse> PostAsJsonAsync<T>(string requestUri, T value) => await ExecuteHttpRequest<IResponse>(
        async httpClient => await httpClient.PostAsJsonAsync(requestUri, value, options),
        async httpContent => await Task.FromResult(Response.OK()),
        messages => Response.KO(messages),
        serverError => Response.KO(serverError),
        clientException => Response.KO(clientException));

    /// <summary>
    /// Posts the multipart content as given, so the shared JSON options apply only to reading the
    /// reply.
    /// </summary>
    public async Task<IResponse<T>> PostAsync<T>(string requestUri, MultipartFormDataContent content) => await ExecuteHttpRequest<IResponse<T>>(
        async httpClient => await httpClient.PostAsync(requestUri, content),
        async httpContent => Response<T>.OK(await httpContent.ReadFromJsonAsync<T>(options)),
        messages => Response<T>.KO(messages),
        serverError => Response<T>.KO(serverError),
        clientException => Response<T>.KO(clientException));

    public async Task<IResponse<T>> PutAsJsonAsync<TValue, T>(string requestUri, TValue value) where T : new() => await ExecuteHttpRequest<IResponse<T>>(
        async httpClient => await httpClient.PutAsJsonAsync(requestUri, value, options),
        async httpContent => Response<T>.OK(await httpContent.ReadFromJsonAsync<T>(options)),
        messages => Response<T>.KO(messages),
        serverError => Response<T>.KO(serverError),
        clientException => Response<T>.KO(clientException));

    public async Task<IResponse> PutAsJsonAsync<T>(string requestUri, T value) => await ExecuteHttpRequest<IResponse>(
        async httpClient => await httpClient.PutAsJsonAsync(requestUri, value, options),
        async httpContent => await Task.FromResult(Response.OK()),
        messages => Response.KO(messages),
        serverError => Response.KO(serverError),
        clientException => Response.KO(clientException));

    public async Task<IResponse> DeleteAsync(string requestUri) => await ExecuteHttpRequest<IResponse>(
        async httpClient => await httpClient.DeleteAsync(requestUri),
        async httpContent => await Task.FromResult(Response.OK()),
        messages => Response.KO(messages),
        serverError => Response.KO(serverError),
        clientException => Response.KO(clientException));

    /// <summary>
    /// Checks run in a fixed order: 2xx, then status 610, then 500, then anything else. A 610 body
    /// is read as a JSON list of validation messages with default serializer settings rather than
    /// the shared options. A 500 reply keeps its body text, giving "500: " followed by that text,
    /// while other codes keep only the enum name, e.g. "404: NotFound".
    /// </summary>
    private async Task<R> ExecuteHttpRequest<R>(
        Func<HttpClient, Task<HttpResponseMessage>> httpRequest,
        Func<HttpContent, Task<R>> onSuccess,
        Func<IEnumerable<Priberex.DddInfrastructure.Validation.Message>, R> onErrors,
        Func<string, R> onServerError,
        Func<Exception, R> onClientException)
        where R : IResponse
    {
        // The success factory runs inside the try, so transport failures, cancellations and
        // deserialization errors all come back as client-exception responses instead of
        // propagating.
        try
        {
            var response = await httpRequest(httpClient);

            if (response.IsSuccessStatusCode)
                return await onSuccess(response.Content);

            if (response.StatusCode == (System.Net.HttpStatusCode)610)
            {
                var messages = await response.Content.ReadFromJsonAsync<IEnumerable<Priberex.DddInfrastructure.Validation.Message>>();
                return onErrors(messages!);
            }

            if (response.StatusCode == System.Net.HttpStatusCode.InternalServerError)
            {
                var content = await response.Content.ReadAsStringAsync();
                return onServerError($"{(int)response.StatusCode}: {content}");
            }

            return onServerError($"{(int)response.StatusCode}: {response.StatusCode}");
        }
        catch (Exception ex)
        {
            return onClientException(ex);
        }
    }
}
