// Implemented by scroller rows (UIScrollerItem) and forwarded to by ItemEventCollector.
public interface IItemEventListener
{
    int Index { get; }
    bool IsSelected { get; }
    void ToggleExpanded();
    void ToggleSelected();
}
