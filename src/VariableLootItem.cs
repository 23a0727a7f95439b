using UnityEngine;

public partial class VariableLootItem : GenericLootInfo
{
}
