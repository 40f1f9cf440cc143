/*
 * Starts an interactive server-rendered Razor Components app in Italian culture, with scoped
 * services for API calls and UI state and a validator for Item forms.
 */
using System.Globalization;
using Example;
using FluentValidation;
using Priberex.ElroZa.Adapters.Blazor.Components.Localization;
using Priberex.ElroZa.Adapters.Blazor.Components.Localization.Interfaces;
using Priberex.ElroZa.Adapters.Blazor.Components.Services;

// Both defaults apply to threads that set no culture themselves, so formatting and resource lookup
// use it-IT.
CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("it-IT");

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();

// The lambda runs when an HttpClient is resolved; a missing ApiBaseUrl reaches new Uri as null and
// throws at that point.
builder.Services.AddScoped(_ => new HttpClient { BaseAddress = new Uri(builder.Configuration["ApiBaseUrl"]!) });
builder.Services.AddScoped<HttpService>();
builder.Services.AddScoped<CrudService>();
builder.Services.AddScoped<MessagePanelService>();
builder.Services.AddScoped<PageLoaderService>();
builder.Services.AddSingleton<ILocalizationHelper, LocalizationHelper>();
builder.Services.AddScoped<IValidator<Item>, ItemValidator>();

var app = builder.Build();
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();
app.Run();
