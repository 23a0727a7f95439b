/// <summary>
/// A UI panel that redraws itself from a payload (a clan, a clan message...).
/// </summary>
public interface IRefreshContent
{
    void RefreshContent(object payload);
}
