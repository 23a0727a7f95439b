/*
 * Picks a colour-correction lookup texture for the active scene in Awake, loads it from Resources
 * and assigns it to the AmplifyColorEffect on the same object, doing nothing if the texture or the
 * component is missing.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class ColorCorrectionLUTAutoChanger : MonoBehaviour
{
    /// <summary>Colour-correction texture in Resources, by scene name.</summary>
    private readonly System.Collections.Generic.Dictionary<string, string> sceneLUTs = new System.Collections.Generic.Dictionary<string, string>();

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        // Dictionary.Add throws on a repeated key, so each scene name may appear only once.
        sceneLUTs.Add("City", "ThumbnailmanagerLUT_City");
        sceneLUTs.Add("Battle_Arena_Frost", "ThumbnailmanagerLUT_BattleArenaFrost");
        sceneLUTs.Add("Battle_Arena_Coliseum", "ThumbnailmanagerLUT_BattleArena1");
        sceneLUTs.Add("Battle_Arena_1", "ThumbnailmanagerLUT_BattleArena1");
        sceneLUTs.Add("Battle_Arena_Volcano", "ThumbnailmanagerLUT_BattleArenaVolcano");
        sceneLUTs.Add("Battle_Arena_Paramo", "ThumbnailmanagerLUT_BattleArenaParamo");
        sceneLUTs.Add("Battle_Arena_Desert", "ThumbnailmanagerLUT_BattleArenaDesert");
        string str = string.Empty;
        // Scenes not in the table fall back to the Battle_Arena_1 texture, which
        // Battle_Arena_Coliseum also uses.
        if (!sceneLUTs.ContainsKey(SceneManager.GetActiveScene().name))
            str = sceneLUTs["Battle_Arena_1"];
        else
            str = sceneLUTs[SceneManager.GetActiveScene().name];
        Texture2D texture2D = Resources.Load<Texture2D>(str);
        if (texture2D == null)
            return;
        AmplifyColorEffect component = this.GetComponent<AmplifyColorEffect>();
        if (component == null)
            return;
        component.LutTexture = texture2D;
    }
}
