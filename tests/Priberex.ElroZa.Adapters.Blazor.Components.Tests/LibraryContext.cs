using Bunit;
using FluentValidation;
using Microsoft.Extensions.DependencyInjection;
using Priberex.ElroZa.Adapters.Blazor.Components.Localization;
using Priberex.ElroZa.Adapters.Blazor.Components.Localization.Interfaces;
using Priberex.ElroZa.Adapters.Blazor.Components.Services;

namespace Priberex.ElroZa.Adapters.Blazor.Components.Tests;

public class Item
{
    public string? Name { get; set; }
}

public class ItemValidator : AbstractValidator<Item>
{
    public ItemValidator() => RuleFor(item => item.Name).NotEmpty().WithMessage("Il nome è obbligatorio");
}

/// <summary>The library's services, registered as a Blazor app that uses it registers them.</summary>
public class LibraryContext : BunitContext
{
    public LibraryContext()
    {
        Services.AddSingleton<ILocalizationHelper, LocalizationHelper>();
        Services.AddScoped<MessagePanelService>();
        Services.AddScoped<PageLoaderService>();
        Services.AddScoped<IValidator<Item>, ItemValidator>();
    }
}
