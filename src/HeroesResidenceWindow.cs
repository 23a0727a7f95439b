/*
 * Builds one HeroesResidenceTemplate card per available hero by cloning a template under the same
 * parent, and tracks the clones in garbage. Open clears and rebuilds the cards. OnEnable
 * re-initializes the existing cards in the same hero order. Close releases the cards' sprites,
 * then unloads unused assets and restores the HUD resources.
 */
using Reborn.TaskManaging;
using UnityEngine;

public partial class HeroesResidenceWindow : GFFWindow 
{
	protected override void OnEnable()
	{
		base.OnEnable ();

        CheckTemplatesStatus();
    }

	public override void Open()
	{
        base.Open ();

		FighterManager.Instance.CheckXenaStatus ();

		CityHud.Instance.EnableSpecificResources (FighterManager.Instance.heroesUnlocks.GetAllHerosResources ());
        EventTracker.Instance.UIInteraction("View", "Hero Residence", "Window");

        ClearTemplates();
        CreateTemplates();
    }

	public override void Close(bool _withAnimation = true)
	{
		base.Close (true);

		for (int i = 0; i < garbage.Count; i++) 
		{
			garbage [i].GetComponent<HeroesResidenceTemplate> ().Close ();
		}

		Resources.UnloadUnusedAssets ();
        CityHud.Instance.RestoreResources();
    }

	public void ClearTemplates()
	{
        for (int i = 0; i < garbage.Count; i++)
        {
            garbage[i].GetComponent<HeroesResidenceTemplate>().Close();
            Destroy(garbage[i]);
        }

        garbage.Clear();
    }

    public void CreateTemplates()
	{
        heroes = FighterManager.Instance.heroesUnlocks.heroes;

        // The template is active only while cloning so the clones start active, then it is hidden
        // again so it does not appear as a card.
        template.gameObject.SetActive(true);

        for (int i = 0; i < heroes.Count; i++)
        {
            if (heroes[i].notAvailable == true)
            {
                continue; //We dont show no available heroes in the UI.
            }

            HeroesResidenceTemplate heroResidence = Instantiate(template);
            heroResidence.Initialize(heroes[i]);
            heroResidence.transform.SetParent(template.transform.parent);
            heroResidence.transform.localScale = Vector3.one;
            heroResidence.transform.localPosition = Vector3.zero;

            garbage.Add(heroResidence.gameObject);
        }

        template.gameObject.SetActive(false);

        // Moving the coming-soon entries to the end keeps them after the newly parented clones in
        // sibling order.
        for (int i = 0; i < comingSoonTemplates.Count; i++) 
		{
			comingSoonTemplates [i].transform.SetAsLastSibling ();
		}
	}

    public void CheckTemplatesStatus()
	{
        heroes = FighterManager.Instance.heroesUnlocks.heroes;

        int heroIndex = 0;
        for (int i = 0; i < garbage.Count; i++)
        {
            // Skipping notAvailable heroes the same way CreateTemplates does pairs each card with
            // the hero it was made for; once heroes run out, any extra cards keep their old data.
            while (heroIndex < heroes.Count && heroes[heroIndex].notAvailable == true)
            {
                heroIndex++;
            }
            if (heroIndex >= heroes.Count)
            {
                break;
            }
            garbage[i].GetComponent<HeroesResidenceTemplate>().Initialize(heroes[heroIndex]);
            heroIndex++;
        }
    }
}
