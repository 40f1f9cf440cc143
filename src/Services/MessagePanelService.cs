/*
 * Holds the state of one error panel and one info panel for the UI and raises
 * OnVisibleChangedAsync whenever either changes. The two panels exclude each other: showing one
 * first hides the other, so subscribers are notified twice per show.
 */
using Priberex.DddInfrastructure.Validation;
using Priberex.ElroZa.Adapters.Blazor.Components.Localization.Interfaces;

namespace Priberex.ElroZa.Adapters.Blazor.Components.Services;

public class MessagePanelService
{
    private readonly ILocalizationHelper resHelper;

    public MessagePanelService(ILocalizationHelper resHelper)
    {
        this.resHelper = resHelper;
    }

    public event Func<Task>? OnVisibleChangedAsync;

    public bool ErrorsPanelVisible { get; internal set; }
    public string ErrorPanelTitle { get; private set; } = string.Empty;
    public IEnumerable<string> ErrorPanelMessages { get; private set; } = Enumerable.Empty<string>();

    public bool InfoPanelVisible { get; private set; }
    public string InfoPanelTitle { get; private set; } = string.Empty;
    public string InfoPanelMessage { get; private set; } = string.Empty;

    public void ShowError(string title, string message)
    {
        ShowErrorPanel(title, new[] { message });
    }

    public void ShowErrors(IEnumerable<Message> messages)
    {
        // The title comes from the localization key general.errorsoccured, and each message
        // contributes its Text. The projection is lazy and runs only when the panel messages are
        // enumerated.
        ShowErrorPanel(resHelper.GetString("general.errorsoccured"), messages.Select(x => x.Text));
    }

    public void ShowSuccess(string title, string message)
    {
        ShowInfoPanel(title, message);
    }

    internal void HideErrorPanel()
    {
        ErrorsPanelVisible = false;
        ErrorPanelMessages = Enumerable.Empty<string>();
        ErrorPanelTitle = string.Empty;

        NotifyVisibleChanged();
    }

    internal void HideInfoPanel()
    {
        InfoPanelVisible = false;
        InfoPanelMessage = string.Empty;
        InfoPanelTitle = string.Empty;

        NotifyVisibleChanged();
    }

    private void ShowErrorPanel(string title, IEnumerable<string> messages)
    {
        HideInfoPanel();

        ErrorsPanelVisible = true;
        ErrorPanelTitle = title;
        ErrorPanelMessages = messages;

        NotifyVisibleChanged();
    }

    private void ShowInfoPanel(string title, string message)
    {
        HideErrorPanel();

        InfoPanelVisible = true;
        InfoPanelTitle = title;
        InfoPanelMessage = message;

        NotifyVisibleChanged();
    }

    /// <summary>
    /// Handlers are invoked but their tasks are not awaited, so this returns before asynchronous
    /// handlers finish; with no subscribers nothing happens.
    /// </summary>
    private void NotifyVisibleChanged()
    {
        OnVisibleChangedAsync?.Invoke();
    }
}
