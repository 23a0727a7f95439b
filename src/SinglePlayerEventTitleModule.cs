/*
 * Sets the localized event title, applies ArabicFix to its text, and sets up the tooltip from the
 * chained type, title key and description key.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class SinglePlayerEventTitleModule : MonoBehaviour
{
	public void Initialize(SerializableLiveEvent liveEvent)
	{
        m_title.text = RebornLocalization.Get(liveEvent.GetTitleKey());
        RebornLocalizationExt.ArabicFix(m_title);

        m_tooltip.Initialize(liveEvent.GetChainedMatch().chainedType, liveEvent.GetTitleKey(),  liveEvent.GetDescKey());
    }
}
