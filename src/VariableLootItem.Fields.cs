public partial class VariableLootItem
{
    public bool zeroBased;
    public float[] chances;
}
