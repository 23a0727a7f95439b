/*
 * Builds one bar segment per allowed combat by cloning a template under this object, then colors
 * the segments for combats already played.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class MultiplayerEventDetailWindowSpecialEventModuleBar : MonoBehaviour 
{
    public void Initialize(int _combatsPlayed, int _totalCombats)
    {
        // The clamp keeps the coloring loop within the clones made here, so 12 played with a limit
        // of 10 colors all 10 segments.
        if (_combatsPlayed > _totalCombats)
        {
            _combatsPlayed = _totalCombats;
        }

        for (int c = 0; c < _totalCombats; c++)
        {
            // The template is activated before cloning so the clone starts active, and it is
            // deactivated again after each copy.
            this.template.SetActive(true);
            GameObject barGO = GameObject.Instantiate(this.template);

            barGO.transform.SetParent(this.transform);

            barGO.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            barGO.GetComponent<RectTransform>().localScale       = new Vector3(1f, 1f, 1f);

            this.template.SetActive(false);
            this.garbage.Add(barGO.gameObject);
        }

        // The first _combatsPlayed entries of garbage receive the played color.
        for (int p = 0; p < _combatsPlayed; p++)
        {
            this.garbage[p].GetComponent<Image>().color = this.combatPlayed;
        }
    }
}
