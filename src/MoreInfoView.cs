/*
 * Fills a fighter details panel and switches it between a hire mode and a description mode. Setup
 * clones the hire button once and must run before Open, which relies on that clone and on the
 * parent window. Open writes the name, class, rank, level, six core stats and one extra row per
 * other base stat, then shows either the hire button, a red reason text or the fighter's
 * description. Close destroys the extra rows and hides the panel, and ReOpen re-renders the
 * fighter image through the parent window.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Reborn.TaskManaging;

public partial class MoreInfoView : MonoBehaviour
{
	/// <summary>
	/// Owning window set in Setup; it renders the fighter image and opens evolution.
	/// </summary>
	private FighterWindow parent;
	/// <summary>
	/// Null or empty costs put Open into description mode; AskBuyWindow reads them again to work
	/// out the shortfall.
	/// </summary>
	private GFFResourcesCollection[] hiringCosts;
	/// <summary>
	/// Captured in Setup and restored in description mode, because the can't-hire path paints the
	/// text red.
	/// </summary>
	private Color defaultDescriptionColor;

	public void Setup(FighterWindow _parent)
	{
		parent = _parent;
		defaultDescriptionColor = fighterDescriptionText.color;

		// Replaces the prefab reference with a live clone under hireBtnAnchor, and all later code
		// uses that clone, so Setup should run once per view.
		multiResourceHireBtnPrefab = Instantiate<GFFMultiResourceButton>(multiResourceHireBtnPrefab);
		multiResourceHireBtnPrefab.transform.SetParent(hireBtnAnchor, false);
		multiResourceHireBtnPrefab.transform.localPosition = Vector3.zero;
		((RectTransform)multiResourceHireBtnPrefab.transform).anchoredPosition = Vector2.zero;
	}

	public void Open(CityFighter _fighter, GFFResourcesCollection[] _hiringCosts)
	{
		base.gameObject.SetActive(true);
		this.hiringCosts = _hiringCosts;
		fighter = _fighter;
		FighterData data = fighter.Data;
		FighterStats stats = fighter.GladiatorStats;

		// Hero names are localization keys; other fighter names are shown as stored.
		if (data.type == FighterTypes.HERO)
		{
			fighterNameTxt.text = RebornLocalization.Get(data.name);
		}
		else
		{
			fighterNameTxt.text = data.name;
		}

		RebornLocalizationExt.ArabicFix(fighterNameTxt);

		classImg.sprite = FighterManager.Instance.GetClassSprite(data.type);
		rankTxt.text = data.GetCurrentRank().ToString();
		levelTxt.text = "LVL " + data.GetRelativeLevel().ToString();

		// Stats
		SetStatText(stats, StatType.ATTACK, attackValueTxt);
		SetStatText(stats, StatType.ARMOR, armorValueTxt);
		SetStatText(stats, StatType.DEFENSE, defenseValueTxt);
		SetStatText(stats, StatType.MOVEMENT_POINTS, movementValueTxt);
		SetStatText(stats, StatType.HEALTH, healthValueTxt);
		SetStatText(stats, StatType.DAMAGE, damageValueTxt);
		FighterStatSO.SerializableFighterStat[] statsAux = (stats.baseStats);

		// defaultRow is the template that each extra stat row is cloned from, and every clone goes
		// under the template's parent.
		defaultRow.Initialize(fighter.Data.rarity, true);
		for (int i = 0; i < statsAux.Length; i++)
		{
			FighterStatSO.SerializableFighterStat stat = statsAux[i];
			// The six stats that have their own fields are skipped, so only the remaining base
			// stats get a row.
			switch (stat.stat.statType)
			{
				case StatType.ATTACK:
				case StatType.ARMOR:
				case StatType.DEFENSE:
				case StatType.MOVEMENT_POINTS:
				case StatType.HEALTH:
				case StatType.DAMAGE:
					continue;
			}
			FighterDetailRow newDetailRow = Instantiate(defaultRow);
			newDetailRow.transform.SetParent(defaultRow.transform.parent, false);
			// Backgrounds alternate by list count: the first added row gets false, the second
			// true, and so on.
			newDetailRow.Initialize(stat.stat.statType.ToString(), stats.GetStat(stat.stat.statType).GetTotalValue().ToString(), (detailRowsList.Count % 2) == 1);
			// Rows added here are destroyed only by Close, so Close must run before the next Open.
			detailRowsList.Add(newDetailRow);
		}

		// With costs the panel is in hire mode; without them it shows the fighter's description.
		bool shouldShowBtnOrReasonText = hiringCosts != null && hiringCosts.Length > 0;
		if (shouldShowBtnOrReasonText)
		{
			multiResourceHireBtnPrefab.gameObject.SetActive(true);
			fighterDescriptionText.gameObject.SetActive(true);

			// A non-empty result is a localization key giving why hiring is blocked; the button is
			// then hidden and the reason is shown in red.
			string cantHireText = CityManager.Instance.CanHireFighter();

			if (!string.IsNullOrEmpty(cantHireText))
			{
				multiResourceHireBtnPrefab.gameObject.SetActive(false);
				fighterDescriptionText.text = RebornLocalization.Get(cantHireText);
				RebornLocalizationExt.ArabicFix(fighterDescriptionText);
				fighterDescriptionText.color = Color.red;
			}
			else
			{
				fighterDescriptionText.gameObject.SetActive(false);

				if (multiResourceHireBtnPrefab.gameObject.activeSelf)
				{
					// The button reports back to AskBuyWindow with a paid flag.
					multiResourceHireBtnPrefab.Initialize(hiringCosts, 0f, AskBuyWindow, "_HIRE", null);
				}
			}
		}
		else
		{
			multiResourceHireBtnPrefab.gameObject.SetActive(false);
			fighterDescriptionText.gameObject.SetActive(true);
			fighterDescriptionText.color = defaultDescriptionColor;

			if (fighter.Data.type != FighterTypes.HERO)
			{
				// Non-hero descriptions come from the class's character info, keyed by the visual
				// prefab; if the class or info is missing, the text keeps what it held before.
				FighterManager.GladiatorClass fighterClass = FighterManager.Instance.GetFighterClass(fighter.Data.type);
				if (fighterClass != null)
				{
					FighterManager.CharacterInfo info = fighterClass.GetCharacterInfo(fighter.Data.visualPrefab);
					if (info != null)
					{
						fighterDescriptionText.text = RebornLocalization.Get(info.descriptionKey);
						RebornLocalizationExt.ArabicFix(fighterDescriptionText);
					}
				}
			}
			else
			{
				// Heroes look up their description by name in the hero unlock list.
				HeroFigtherSO hero = FighterManager.Instance.heroesUnlocks.GetHeroByName(fighter.Data.name);
				fighterDescriptionText.text = RebornLocalization.Get(hero.desc_key);
				RebornLocalizationExt.ArabicFix(fighterDescriptionText);
			}
		}

		powerText.text = _fighter.GladiatorStats.GetPower().ToString();
		rarityStars.SetRarity(_fighter.Data.rarity);
	}

	public void SetStatText(FighterStats _stats, StatType _type, Text _statText)
	{
		FighterStats.StatEntry stat = _stats.GetStat(_type);
		_statText.text = stat.GetTotalIntValue().ToString();
		// Any nonzero global fighter-stat bonus for this stat colors the value with the HUD bonus
		// color.
		float statBonus = GameFSM.gameData.GetGlobalAccumulatedBonus(BonusTypes.FIGHTER_STATS, true, stat.Stat.name);
		if (statBonus != 0)
		{
			_statText.color = CityHud.Instance.bonusTextColor;
		}
	}

	private void HandleEvolutionOnClick(GameObject _source)
	{
		parent.OpenEvolution(fighter);
	}

	public void ReOpen		
		()
	{
		ShowGladiator();
	}

	private void ShowGladiator()
	{
		fighterImg.Remove(true);
		// The parent renders the fighter to a texture; the callback shows the image and hands the
		// image's DragButton to the rendered object's OrbitalObject.
		parent.InstantiateAndRenderFighter(fighter.Data, fighterImg.transform as RectTransform, delegate (GameObject go, Texture tex)
		{
			fighterImg.gameObject.SetActive(true);
			go.GetComponent<OrbitalObject>().Btn = fighterImg.GetComponent<DragButton>();
			fighterImg.SetTexture(tex);
		});
	}

	public void Close()
	{
		// Destroys every row added by Open and starts a fresh list; the template row is not in the
		// list, so it stays.
		foreach (FighterDetailRow current in detailRowsList)
		{
			Destroy(current.gameObject);
		}
		detailRowsList = new List<FighterDetailRow>();
		base.gameObject.SetActive(false);
	}

	private void AskBuyWindow(bool _paid)
	{
		// True hires directly; otherwise the buy window opens with the resource difference for the
		// hiring costs and reports back to GladiatorHired.
		if (_paid)
		{
			GladiatorHired(true);
		}
		else
		{
			ResourcesCollection<ResourceTypes>[] resourcesDiff = GFFResourcesManager.Instance.GetResourcesDiff(hiringCosts);
			GFFBuyHardWindow.Instance.Open(RebornLocalization.Get("HIRE_GLADIATOR_DESCRIPTION", new string[] { fighter.Data.name }), GladiatorHired, null, resourcesDiff);
		}
	}

	private void GladiatorHired(bool _paid)
	{
	}
}
