using UnityEngine;



/// <summary>
/// Inherited class to handle Customization Building. 
/// </summary>
public class CustomizationBuilding : Building
{
}
