/*
 * Checks the HTTP and CRUD services and localization against the fake API: each test sets how the
 * API answers, calls a service, then checks the response, the paths asked or the message panel.
 * The tests fix how failures are sorted: status 610 with a JSON list of texts gives messages,
 * other failing statuses give a server error text, and a thrown request exception gives a client
 * exception. CrudService turns these into error panel titles and texts and returns false.
 */
using System.Net;
using Microsoft.Extensions.DependencyInjection;
using NodaTime;
using Priberex.DddInfrastructure.Core.Queries;
using Priberex.ElroZa.Adapters.Blazor.Components.Localization;
using Priberex.ElroZa.Adapters.Blazor.Components.Services;
using Example;
using Xunit;

namespace Priberex.ElroZa.Adapters.Blazor.Components.Tests;

public class ServiceTests : LibraryContext
{
    private HttpService Http => Services.GetRequiredService<HttpService>();
    private CrudService Crud => Services.GetRequiredService<CrudService>();
    private MessagePanelService Panel => Services.GetRequiredService<MessagePanelService>();

    private static HttpResponseMessage Json(string json, HttpStatusCode status = HttpStatusCode.OK)
        => new(status) { Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json") };

    [Fact]
    public async Task HttpServiceSendsAndReadsNodaTimeValuesAsJson()
    {
        // Echoes the request body back, so the result is the item after a write and read round
        // trip; equal NodaTime fields show those values survive both directions.
        Api.Answer = request => Json(request.Content!.ReadAsStringAsync().Result);
        var item = new Item { Name = "Alfa", Date = new LocalDate(2026, 12, 10), Month = new YearMonth(2026, 11), Duration = Duration.FromMinutes(135) };

        var response = await Http.PostAsJsonAsync<Item, Item>("api/items", item);

        Assert.True(response.Success);
        Assert.Equal((item.Name, item.Date, item.Month, item.Duration), (response.Result.Name, response.Result.Date, response.Result.Month, response.Result.Duration));
    }

    [Theory]
    [InlineData(610, "[{\"text\":\"Nome duplicato\"}]", "Nome duplicato")]
    [InlineData(500, "guasto", "500: guasto")]
    [InlineData(404, "", "404: NotFound")]
    [InlineData(0, "", "HttpRequestException")]
    public async Task HttpServiceFailuresGiveTheirKindOfResponse(int status, string body, string failure)
    {
        // With status 0 the handler throws instead of answering, which the service reports as a
        // client exception.
        Api.Answer = _ => status == 0 ? throw new HttpRequestException("rete assente") : Json(body, (HttpStatusCode)status);

        var response = await Http.GetFromJsonAsync<Item>("api/items/1");

        Assert.False(response.Success);
        // Reads whichever failure the response holds, checking messages, then server error, then
        // exception; a 404 with an empty body gives the status and its reason phrase, as in "404:
        // NotFound".
        Assert.Equal(failure, response.HasMessages ? string.Join(",", response.Messages.Select(message => message.Text))
                              : response.HasServerError ? response.ServerError : response.ClientException.GetType().Name);
    }

    [Fact]
    public async Task CrudServiceCreatesAndShowsTheSuccess()
    {
        Assert.True(await Crud.CreateAsync(new Item { Name = "Alfa" }));

        // A create posts to the URL keyed by the type name.
        Assert.Equal(new[] { "/api/items" }, Api.Urls);
        Assert.Equal(("OK", "Operazione eseguita con successo"), (Panel.InfoPanelTitle, Panel.InfoPanelMessage));
    }

    [Fact]
    public async Task CrudServiceTakesTheUrlByTypeNameByKeyAndByTypeAndWarning()
    {
        var id = Guid.NewGuid();
        // One answer per path lets all five calls share a handler: the GET by id gets one item,
        // and the grid loads, which are not GETs, get a page.
        Api.Answer = request => Json(request.RequestUri!.AbsolutePath switch
        {
            "/api/items/warnings" => $"{{\"id\":\"{id}\",\"warnings\":[\"attenzione\"]}}",
            "/api/items/dropdown" => $"{{\"{id}\":\"Alfa\"}}",
            _ when request.Method == HttpMethod.Get => "{\"name\":\"Alfa\"}",
            _ => "{\"items\":[{\"name\":\"Alfa\"}],\"totalCount\":1}",
        });

        // Without a key the grid load uses the type's URL, api/items; the next call names the
        // ItemQuery key instead.
        var (_, page) = await Crud.TryLoadGridDataAsync<PagedQueryParameters<Item>, Item>(new() { PageSize = 10 });
        await Crud.TryLoadGridDataAsync<PagedQueryParameters<Item>, Item>(new(), "ItemQuery");
        var (_, created) = await Crud.CreateAndGetResultAsync<Item, string>(new Item());
        var (_, stored) = await Crud.TryGetAsync<Item>(id);
        var (_, choices) = await Crud.TryLoadDropDownData("api/items");

        // Each call sends one request, in call order; the get appends the id to the type URL, and
        // the dropdown load appends /dropdown to the URL it is given.
        Assert.Equal(new[] { "/api/items", "/api/items/query", "/api/items/warnings", $"/api/items/{id}", "/api/items/dropdown" }, Api.Urls);
        Assert.Equal(("Alfa", 1), (page.Items.Single().Name, page.TotalCount));
        Assert.Equal((id, "attenzione"), (created.Id, created.Warnings.Single()));
        Assert.Equal("Alfa", stored.Name);
        Assert.Equal("Alfa", choices[id]);
    }

    [Fact]
    public async Task CrudServiceFailureShowsTheErrorPanelAndReturnsFalse()
    {
        // A 500 shows the generic server error text, not the body.
        Api.Answer = _ => Json("guasto", HttpStatusCode.InternalServerError);
        Assert.False(await Crud.DeleteAsync<Item>(Guid.NewGuid()));
        Assert.Equal(("Errore", "Errore del server"), (Panel.ErrorPanelTitle, Panel.ErrorPanelMessages.Single()));

        // With 610 the API's texts are shown under another title, and Single() shows the panel
        // holds only the latest failure's messages.
        Api.Answer = _ => Json("[{\"text\":\"Nome duplicato\"}]", (HttpStatusCode)610);
        Assert.False(await Crud.UpdateAsync(new Item()));
        Assert.Equal(("Si sono verificati degli errori", "Nome duplicato"), (Panel.ErrorPanelTitle, Panel.ErrorPanelMessages.Single()));
    }

    [Fact]
    public void LocalizationHelperGivesTheLibraryTextsByKey()
    {
        var texts = new LocalizationHelper();

        // Built with no arguments, the helper returns the library's texts by dotted key.
        Assert.Equal(("Sì", "Errore di comunicazione"), (texts.GetString("general.si"), texts.GetString("general.communicationerror")));
    }
}
