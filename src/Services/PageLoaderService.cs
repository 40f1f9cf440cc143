/*
 * Reference-counts page loader requests. Each Show raises OnVisibleChanged, while Hide raises it
 * only when the count returns to zero, so nested Show/Hide pairs keep the loader up; extra Hide
 * calls at zero are ignored.
 */
namespace Priberex.ElroZa.Adapters.Blazor.Components.Services;

public class PageLoaderService
{
    private int visibleCount = 0;

    public event Action? OnVisibleChanged;

    public bool Visible { get; private set; }

    public void Show()
    {
        visibleCount++;
        Visible = true;
        NotifyVisibleChanged();
    }

    public void Hide()
    {
        if (visibleCount > 0)
        {
            visibleCount--;

            if (visibleCount == 0)
            {
                Visible = false;
                NotifyVisibleChanged();
            }
        }
    }

    private void NotifyVisibleChanged()
    {
        OnVisibleChanged?.Invoke();
    }
}
