public abstract partial class CodeItem<T, E>
{
    public E itemPrefab;

    protected T itemData;

    /// <summary>
    /// Subclasses implement setup either from a path string or from a T value.
    /// </summary>
    public abstract void Initialize(string _objPath);

    public abstract void Initialize(T _itemData);
}
