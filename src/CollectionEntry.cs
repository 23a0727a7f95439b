/// <summary>
/// Holds only a single public string field, id.
/// </summary>
public class CollectionEntry
{
  public string id;
}
