/*
 * Shows one residence entry per hero, cloned from a template and tracked in garbage; Close hides
 * the panel and destroys them.
 */
using System;
using UnityEngine;
using System.Runtime.CompilerServices;

public partial class DeveloperHeroesPanel : MonoBehaviour
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Initialize()
	{
		base.gameObject.SetActive(true);
		template.gameObject.SetActive(true);
		for (int i = 0; i < heroes.heroes.Count; i++)
		{
			HeroesResidenceTemplate heroesResidenceTemplate = UnityEngine.Object.Instantiate(template);
			heroesResidenceTemplate.Initialize(heroes.heroes[i]);
			// SetParent keeps the world transform here, so scale and position are reset to
			// identity in the parent's space.
			heroesResidenceTemplate.transform.SetParent(template.transform.parent);
			heroesResidenceTemplate.transform.localScale = Vector3.one;
			heroesResidenceTemplate.transform.localPosition = Vector3.zero;
			garbage.Add(heroesResidenceTemplate.gameObject);
		}
		template.gameObject.SetActive(false);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Close()
	{
		base.gameObject.SetActive(false);
		for (int i = 0; i < garbage.Count; i++)
		{
			UnityEngine.Object.Destroy(garbage[i]);
		}
		garbage.Clear();
	}
}
