/// <summary>Category a building is listed under in the buildings window.</summary>
public enum BuildingCategories
{
    NONE,
    GLADIATORS,
    SCULPTOR_STATUE,
    NO_CONSTRUIBLE
}
