/// <summary>
<<<<<<< HEAD
/// A window whose scroll snaps from page to page; UIScrollRectSnap tells it the page it snapped to.
=======
/// A window told by UIScrollRectSnap which page its scroll has snapped to.
>>>>>>> shop
/// </summary>
public interface IScrollIndex
{
    void OnScrollChangeIndex(int _index);
}
