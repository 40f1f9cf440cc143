/*
 * A base for services that turn an IResponse into user-facing notices on a shared message panel
 * and into log entries. It holds the panel service and a logger, plus a localization helper when
 * the three-argument constructor is used. NotifyErrorsIfAny runs three independent checks, so a
 * single response can produce several notices. The server-error and client-exception branches look
 * up localized titles and texts, so they need ResHelper to be set.
 */
using Priberex.ElroZa.Adapters.Blazor.Components.Localization.Interfaces;
using Priberex.ElroZa.Adapters.Blazor.Components.Models;

using Microsoft.Extensions.Logging;

namespace Priberex.ElroZa.Adapters.Blazor.Components.Services;

public class BaseService<T>
{
    private readonly MessagePanelService messagePanelService;
    private readonly ILogger<T> logger;

    /// <summary>
    /// Stays null when the two-argument constructor is used. NotifyErrorsIfAny dereferences it with
    /// "!" only for server errors and client exceptions.
    /// </summary>
    public ILocalizationHelper? ResHelper { get; }

    public BaseService(
        MessagePanelService messagePanelService,
        ILogger<T> logger
    )
    {
        this.messagePanelService = messagePanelService;
        this.logger = logger;
    }

    public BaseService(
        MessagePanelService messagePanelService,
        ILogger<T> logger,
        ILocalizationHelper resHelper
    )
    {
        this.messagePanelService = messagePanelService;
        this.logger = logger;
        this.ResHelper = resHelper;
    }

    protected void ShowSuccess(string title, string message)
    {
        messagePanelService.ShowSuccess(title, message);
    }

    /// <summary>
    /// The checks are not exclusive: a response with messages and a server error shows both the
    /// messages and the generic server error.
    /// </summary>
    protected void NotifyErrorsIfAny(IResponse response)
    {
        if (response.HasMessages)
        {
            messagePanelService.ShowErrors(response.Messages);
        }

        if (response.HasServerError)
        {
            messagePanelService.ShowError(ResHelper!.GetString("general.error"),
                                          ResHelper!.GetString("general.servererror"));
            // The user sees only the generic localized text; the server's error detail goes only
            // to the log.
            logger.LogError(response.ServerError);
        }

        if (response.HasClientException)
        {
            messagePanelService.ShowError(ResHelper!.GetString("general.error"),
                                          ResHelper!.GetString("general.communicationerror"));
            // The exception is logged with its own message, while the panel shows a generic
            // communication-error text.
            logger.LogError(response.ClientException, response.ClientException.Message);
        }
    }
}
