/// <summary>
/// A building's tile on the city grid, as the training tutorial refers to it.
/// </summary>
public class BuildingTile
{
}
