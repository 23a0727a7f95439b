using System;

/// <summary>
/// An int kept in memory under a random mask, so the stored bits are never the value itself;
/// saves write it as its plain number (ScrambledIntConverter).
/// </summary>
[Serializable]
public class ScrambledInt
{
    private static readonly Random masks = new Random();

    private int mask;
    private int scrambled;

    public ScrambledInt(int _value)
    {
        Assign(_value);
    }

    public void Assign(int _value)
    {
        lock (masks)
            mask = masks.Next(int.MinValue, int.MaxValue);
        scrambled = _value ^ mask;
    }

    public int GetUnsafeValue()
    {
        return scrambled ^ mask;
    }

    public void Add(int _value)
    {
        Assign(GetUnsafeValue() + _value);
    }

    public void Subtract(int _value)
    {
        Assign(GetUnsafeValue() - _value);
    }

    public void DivideBy(int _value)
    {
        Assign(GetUnsafeValue() / _value);
    }

    public static implicit operator int(ScrambledInt _value)
    {
        return _value.GetUnsafeValue();
    }
}
