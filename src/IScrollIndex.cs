/// <summary>
/// A window whose scroll snaps from page to page; UIScrollRectSnap tells it the page it snapped to.
/// </summary>
public interface IScrollIndex
{
    void OnScrollChangeIndex(int _index);
}
