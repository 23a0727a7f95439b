/// <summary>
/// A window told by UIScrollRectSnap which page its scroll has snapped to.
/// </summary>
public interface IScrollIndex
{
    void OnScrollChangeIndex(int _index);
}
