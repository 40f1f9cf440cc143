namespace Priberex.ElroZa.Adapters.Blazor.Components.Services;

public class PageLoaderService
{
    private int quantity = 0;

    public event Action? OnVisibleChanged;

    public bool Visible { get; private set; }

    public void Show()
    {
        quantity++;
        Visible = true;
        NotifyVisibleChanged();
    }

    public void Hide()
    {
        if (quantity > 0)
        {
            quantity--;

            if (quantity == 0)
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
