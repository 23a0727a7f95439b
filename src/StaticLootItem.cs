using UnityEngine;

public partial class StaticLootItem : GenericLootInfo
{
}
