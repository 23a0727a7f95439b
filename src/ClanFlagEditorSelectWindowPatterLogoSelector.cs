/*
 * Fills a picker with one clone of a template entry per texture, all under the template's parent,
 * and passes each clone its texture and index. A clone calls OnPatternLogoChange with its index,
 * which is relayed to OnPatterLogoChanged subscribers. Clones are tracked in garbage so
 * DestroyTemplates can remove them.
 */
using UnityEngine;

public partial class ClanFlagEditorSelectWindowPatterLogoSelector : MonoBehaviour
{
    public delegate void OnPatternLogoChanged(int _index);
    public event OnPatternLogoChanged OnPatterLogoChanged;

    public void Initialize(Texture2D[] _images)
    {
        int i = 0;
        ClanFlagEditorWindowPatterLogo tempTemplate;

        for (; i < _images.Length; i++)
        {
            // The template is switched on only while it is copied, so each clone starts active
            // while the template itself stays hidden.
            template.gameObject.SetActive(true);
            tempTemplate = Instantiate(template);
            tempTemplate.transform.SetParent(template.transform.parent);
            // SetParent keeps the world transform by default, so the local scale is reset to 1.
            tempTemplate.transform.localScale = new Vector3(1, 1, 1);
            tempTemplate.Initialize(this, _images[i], i);
            garbage.Add(tempTemplate.gameObject);
            template.gameObject.SetActive(false);
        }
    }

    public void OnPatternLogoChange(int _index)
    {
        if (OnPatterLogoChanged != null)
            OnPatterLogoChanged(_index);
    }

    public void SetColor(Color color)
    {
        Transform transform = template.transform.parent;
        GameObject go;
        UnityEngine.UI.Image tempImage;

        for (int i = 0; i < transform.childCount; i++)
        {
            go = transform.GetChild(i).gameObject;
            // Skipping inactive children leaves the hidden template's color unchanged.
            if (go.activeSelf)
            {
                tempImage = go.GetComponent<UnityEngine.UI.Image>();
                if (tempImage != null)
                    tempImage.color = color;
            }
        }
    }

    public void DestroyTemplates()
    {
        int i = 0;
        for (; i < garbage.Count; i++)
        {
            Destroy(garbage[i]);
        }
    }
}
