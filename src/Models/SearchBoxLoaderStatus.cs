/*
 * Keeps a loader visible while any ShowLoader call is still unmatched. Two shows and one hide
 * leave it visible, and extra hides at zero are ignored.
 */
namespace Priberex.ElroZa.Adapters.Blazor.Components.Models;

public class SearchBoxLoaderStatus
{
    private int visibleCount = 0;

    public bool Visible { get; private set; }

    public void ShowLoader()
    {
        visibleCount++;
        Visible = true;
    }

    public void HideLoader()
    {
        if (visibleCount > 0)
        {
            visibleCount--;

            if (visibleCount == 0)
                Visible = false;
        }
    }
}
