/// <summary>
/// What an order given to a fighter points at; ClearAll removes the fighter's orders.
/// </summary>
public enum OrderTargetType
{
    None,
    Enemy,
    Position,
    Cover,
    ClearAll
}
