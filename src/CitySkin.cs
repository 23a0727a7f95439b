using UnityEngine;


/// <summary>
/// A city look (prefab under the city): the snow texture and the material groups that the
/// city's own snow groups take from it.
/// </summary>
public class CitySkin:MonoBehaviour
{
    public Texture texture1;
    public CityMaterialSwapGroup[] snowSwapGroups;
}
