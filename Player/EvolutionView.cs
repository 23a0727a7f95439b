using UnityEngine;

// The gladiator window's evolution view as its prefab holds it: the entries it copies for each unlock (ContentUnlock,
// RankUpUnlock) are told their view as each copy is made (Init), so their prefab points at no view of its own.
public static partial class Scenes
{
    static void EvolutionView(CityHud _hud)
    {
        foreach (FighterEvolutionView view in _hud.FighterWindow.GetComponentsInChildren<FighterEvolutionView>(true))
            foreach (UIFighterUnlockItemComponent entry in new[] { view.ContentUnlock, view.RankUpUnlock })
                if (entry != null && entry.m_fighterEvolutionView != null)
                {
                    Object.DestroyImmediate(entry.m_fighterEvolutionView.gameObject);
                    entry.m_fighterEvolutionView = null;
                }
    }
}
