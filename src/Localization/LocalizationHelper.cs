/*
 * Resolves keys from the embedded Localization.Resources set and falls back to the key itself when
 * no entry exists.
 */
using System.Resources;
using Priberex.ElroZa.Adapters.Blazor.Components.Localization.Interfaces;

namespace Priberex.ElroZa.Adapters.Blazor.Components.Localization;

public class LocalizationHelper : ILocalizationHelper
{
    private static readonly ResourceManager resources =
        new("Priberex.ElroZa.Adapters.Blazor.Components.Localization.Resources", typeof(LocalizationHelper).Assembly);

    public string GetString(string key)
    {
        // The lookup uses the current UI culture.
        return resources.GetString(key) ?? key;
    }
}
