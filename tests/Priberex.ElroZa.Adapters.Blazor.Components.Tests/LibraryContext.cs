/*
 * Gives tests the library's services over a fake HTTP handler, so every call is answered in memory
 * and can be checked. A test sets FakeApi.Answer before calling a service, then reads Urls to see
 * which paths were asked. One FakeApi per context backs each HttpClient the container builds.
 */
using Bunit;
using Example;
using FluentValidation;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Priberex.ElroZa.Adapters.Blazor.Components.Localization;
using Priberex.ElroZa.Adapters.Blazor.Components.Localization.Interfaces;
using Priberex.ElroZa.Adapters.Blazor.Components.Services;

namespace Priberex.ElroZa.Adapters.Blazor.Components.Tests;

/// <summary>Answers each request the API would get with what the test gives, and keeps the URLs asked.</summary>
public class FakeApi : HttpMessageHandler
{
    /// <summary>
    /// By default each request gets an empty 200 OK, which the create test relies on to count as
    /// success.
    /// </summary>
    public Func<HttpRequestMessage, HttpResponseMessage> Answer { get; set; } = _ => new HttpResponseMessage(System.Net.HttpStatusCode.OK);
    public List<string> Urls { get; } = new();

    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        // Only the path is kept, without host or query string, so tests compare against values
        // like /api/items.
        Urls.Add(request.RequestUri!.AbsolutePath);
        return Task.FromResult(Answer(request));
    }
}

/// <summary>The library's services, registered as the example registers them, over a fake API.</summary>
public class LibraryContext : BunitContext
{
    protected FakeApi Api { get; } = new();

    public LibraryContext()
    {
        // URL keys as the services look them up: by type name (Item), by an explicit key
        // (ItemQuery), and by type plus result type (Item_String).
        Services.AddSingleton<IConfiguration>(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["ApiUrls:Item"] = "api/items",
            ["ApiUrls:ItemQuery"] = "api/items/query",
            ["ApiUrls:Item_String"] = "api/items/warnings",
        }).Build());
        // The configured paths have no leading slash, so they resolve under this base address.
        Services.AddScoped(_ => new HttpClient(Api) { BaseAddress = new Uri("http://127.0.0.1:5080/") });
        Services.AddScoped<HttpService>();
        Services.AddScoped<CrudService>();
        Services.AddScoped<MessagePanelService>();
        Services.AddScoped<PageLoaderService>();
        Services.AddSingleton<ILocalizationHelper, LocalizationHelper>();
        Services.AddScoped<IValidator<Item>, ItemValidator>();
    }
}
