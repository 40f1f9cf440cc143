/*
 * Looks up a localized string for a resource key.
 */
namespace Priberex.ElroZa.Adapters.Blazor.Components.Localization.Interfaces;

public interface ILocalizationHelper
{
    string GetString(string key);
}
