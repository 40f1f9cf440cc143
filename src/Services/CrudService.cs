/*
 * Wraps HttpService calls for generic create, read, update, delete, grid and drop-down requests,
 * resolving most endpoint URLs from the ApiUrls configuration section by the model's type name.
 * Each method returns a success flag, plus the payload when one is expected. On failure it hands
 * the response to the base class's NotifyErrorsIfAny and returns null or the type's default
 * instead of data. Create, update and delete without a result also show a fixed success message
 * through ShowSuccess.
 */
using Priberex.DddInfrastructure.Core.Queries;
using Priberex.ElroZa.Adapters.Blazor.Components.Localization.Interfaces;
using Priberex.ElroZa.Adapters.Blazor.Shared.Models;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace Priberex.ElroZa.Adapters.Blazor.Components.Services;

public class CrudService : BaseService<CrudService>
{
    private readonly HttpService http;
    private readonly IConfiguration configuration;

    public CrudService(HttpService http, IConfiguration configuration, MessagePanelService messagePanelService, ILocalizationHelper localizationHelper, ILogger<CrudService> logger)
        : base(messagePanelService, logger, localizationHelper)
    {
        this.http = http;
        this.configuration = configuration;
    }

    /// <summary>
    /// The key is ApiUrls:{apiUrlKey} when one is given, else ApiUrls:{T}; for T named Customer and
    /// no key, the URL comes from ApiUrls:Customer. The parameters object is sent as the POST body.
    /// </summary>
    public async Task<(bool succes, PagedQueryResult<T>)> TryLoadGridDataAsync<TParameters, T>(TParameters parameters, string apiUrlKey = "")
        where TParameters : PagedQueryParameters<T>
    {
        var url = configuration[$"ApiUrls:{(string.IsNullOrWhiteSpace(apiUrlKey) ? typeof(T).Name : apiUrlKey)}"];
        var result = await http.PostAsJsonAsync<TParameters, PagedQueryResult<T>>(url, parameters);
        if (result.Success)
            return (true, result.Result!);
        NotifyErrorsIfAny(result);
        return (false, null);
    }

    /// <summary>
    /// Does not use configuration; the controller name is joined directly, so "Customers" requests
    /// "Customers/dropdown", resolved against the HttpClient base address. The reply is read as a
    /// map from Guid keys to string values.
    /// </summary>
    public async Task<(bool success, Dictionary<Guid, string>)> TryLoadDropDownData(string controllerName)
    {
        var url = $"{controllerName}/dropdown";
        var result = await http.GetFromJsonAsync<Dictionary<Guid, string>>(url);
        if (result.Success)
            return (true, result.Result!);
        NotifyErrorsIfAny(result);
        return (false, null);
    }

    /// <summary>
    /// Appends the id as a path segment to the configured URL for T, so ApiUrls:Customer set to
    /// api/customers gives api/customers/{id}.
    /// </summary>
    public async Task<(bool succes, T)> TryGetAsync<T>(Guid id)
    {
        var url = $"{configuration[$"ApiUrls:{typeof(T).Name}"]}/{id}";
        var result = await http.GetFromJsonAsync<T>(url);
        if (result.Success)
            return (true, result.Result!);
        NotifyErrorsIfAny(result);
        return (false, default);
    }

    /// <summary>
    /// A missing key falls back to an empty string instead of passing a null URI to the request.
    /// </summary>
    public async Task<(bool succes, T)> TryGetAsync<T>()
    {
        var url = configuration[$"ApiUrls:{typeof(T).Name}"] ?? "";
        var result = await http.GetFromJsonAsync<T>(url);
        if (result.Success)
            return (true, result.Result!);
        NotifyErrorsIfAny(result);
        return (false, default);
    }

    public async Task<bool> CreateAsync<T>(T model)
    {
        var url = configuration[$"ApiUrls:{typeof(T).Name}"];
        var result = await http.PostAsJsonAsync(url, model);
        if (result.Success)
        {
            ShowSuccess("OK", "Operazione eseguita con successo");
            return true;
        }

        NotifyErrorsIfAny(result);
        return false;
    }

    /// <summary>
    /// On failure the returned id is Guid.Empty, so only the flag tells success apart.
    /// </summary>
    public async Task<(bool success, Guid)> CreateAndGetIdAsync<T>(T model)
    {
        var url = configuration[$"ApiUrls:{typeof(T).Name}"];
        var result = await http.PostAsJsonAsync<T, Guid>(url, model);
        if (result.Success)
            return (true, result.Result);

        NotifyErrorsIfAny(result);
        return (false, Guid.Empty);
    }

    public async Task<(bool success, CreateResult<TWarning>)> CreateAndGetResultAsync<T, TWarning>(T model)
    {
        // The key combines both type names, so model Order with warning type OrderWarning reads
        // ApiUrls:Order_OrderWarning, a different key from the one CreateAsync uses for the same
        // model.
        var url = configuration[$"ApiUrls:{typeof(T).Name}_{typeof(TWarning).Name}"];
        var result = await http.PostAsJsonAsync<T, CreateResult<TWarning>>(url, model);
        if (result.Success)
            return (true, result.Result!);

        NotifyErrorsIfAny(result);
        return (false, null);
    }

    public async Task<bool> UpdateAsync<T>(T model)
    {
        var url = configuration[$"ApiUrls:{typeof(T).Name}"];
        var result = await http.PutAsJsonAsync(url, model);
        if (result.Success)
        {
            ShowSuccess("OK", "Operazione eseguita con successo");
            return true;
        }

        NotifyErrorsIfAny(result);
        return false;
    }

    public async Task<(bool success, UpdateResult<TWarning>?)> UpdateAndGetResultAsync<T, TWarning>(T model)
    {
        // Uses the same combined key as CreateAndGetResultAsync, but sends the model with PUT
        // instead of POST.
        var url = configuration[$"ApiUrls:{typeof(T).Name}_{typeof(TWarning).Name}"];
        var result = await http.PutAsJsonAsync<T, UpdateResult<TWarning>>(url, model);
        if (result.Success)
            return (true, result.Result!);

        NotifyErrorsIfAny(result);
        return(false, null);
    }

    public async Task<bool> DeleteAsync<T>(Guid id)
    {
        // Deletes by id appended to the configured URL for T; the generic argument only selects
        // the configuration key.
        var url = $"{configuration[$"ApiUrls:{typeof(T).Name}"]}/{id}";
        var result = await http.DeleteAsync(url);
        if (result.Success)
        {
            ShowSuccess("OK", "Operazione eseguita con successo");
            return true;
        }

        NotifyErrorsIfAny(result);
        return false;
    }
}
