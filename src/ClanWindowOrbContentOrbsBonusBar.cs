/*
 * Drives one orb-bonus row of the clan window: a five-step level bar with per-level percentages,
 * an "used/max" orb counter, and activate and deactivate buttons. Initialize must run first, since
 * it caches the clan building and parent content, draws the bars and hooks the button handlers.
 * After that, Update polls the building every frame using server time. While a donation of this
 * orb type runs, it shows the deactivate button, remaining time and bonus percent; otherwise it
 * shows the activate button. Clicks are passed on through the two events: activation sends the orb
 * type and reached level, and deactivation sends the bonus id captured by the latest Update.
 */
using Reborn.TaskManaging;

using UnityEngine;
using UnityEngine.UI;

public partial class ClanWindowOrbContentOrbsBonusBar : MonoBehaviour
{
    public delegate void OnClickActivateBonus(ResourceTypes _type, int _level);

    public delegate void OnClickDeactivateBonus(string _bonusId);

    public event OnClickActivateBonus OnClickActivate;

    public event OnClickDeactivateBonus OnClickDeactivate;

    public void Update()
    {
        if (building != null)
        {
            float remainingTime = 0f;
            // Fills both remainingTime and m_bonusData, so the id sent on deactivation is always
            // the one from the most recent frame.
            isABonusActive = building.IsDonationActive(orbsType, TimeManager.Instance.GetServerTime(), out remainingTime, out m_bonusData);

            if(isABonusActive)
            {
                activateButton.gameObject.SetActive(false);
                m_deactivateBonusButton.gameObject.SetActive(true);
                bonusReaminingValue.transform.parent.gameObject.SetActive(true);
                bonusReaminingValue.text = Task<TaskTypes>.GetSpecialFormatedTime(remainingTime);
                bonusValue.gameObject.SetActive(true);
                // The cached value is a fraction, so 0.25 displays as "+25%".
                bonusValue.text = string.Format("+{0}%", (building.GetFirstActiveDonation().cachedValue * 100f).ToString());
            }
            else
            {
                // Activation needs a reached level from Initialize and no bonus already running
                // anywhere in the parent orb content.
                activateButton.interactable = canActivateBonus && !orbsContent.CheckIfThereIsABonusActivate();
                activateButton.gameObject.SetActive(true);
                m_deactivateBonusButton.gameObject.SetActive(false);

                bonusValue.gameObject.SetActive(false);
                bonusReaminingValue.transform.parent.gameObject.SetActive(false);
            }
        }
    }

    public void Initialize(float _levelsWithQuatity, int _realLevelsWithQuatity, int _orbsUsed, ClanWindowOrbContent _orbsContent)
    {
        orbsContent = _orbsContent;

        building = CityManager.Instance.FindBuilding(UniqueBuildingTypes.CLAN) as ClanBuilding;

        ClanBuilding.DonationsParameters donationParameters = building.SearchDonationParameters(orbsType);

        description.text = RebornLocalization.Get(descriptionKey, new string[]
        {
            donationParameters.bonusDurationInHours.ToString()
        });

        description.ArabicFix();

        // Stored for Update, which recomputes the button's interactable state every frame and
        // overrides the value set later in Initialize.
        canActivateBonus = _realLevelsWithQuatity > 0;
        quantity.text = string.Format("{0}/{1}", _orbsUsed.ToString(), building.GetMaxOfferAllowed().ToString());

        levelOfBonus = _realLevelsWithQuatity;

        // Resets all five slots before drawing, so the slot arrays need at least five entries;
        // each slot's label shows that level's bonus.
        for (int i = 0; i < 5; i++)
        {
            levelTxt[i].SetActive(false);
            levelSliders[i].value = 0;
            glows[i].SetActive(false);
            percentageText[i].SetActive(true);
            percentageText[i].GetComponent<Text>().text = string.Format("{0}%", building.GetDonationBonusValue(orbsType, i) * 100f).ToString();
        }

        // Fully reached levels are filled, and each one past the first hides the previous label,
        // so only the highest reached level keeps its percentage; with 3 reached, slots 0 to 2 are
        // full and labels 0 and 1 are hidden.
        for (int j = 0; j < _realLevelsWithQuatity; j++)
        {
            levelSliders[j].value = 1f;
            glows[j].SetActive(true);
            levelSliders[j].fillRect.GetComponent<UnityEngine.UI.Image>().color = completeLevel;
            if (j > 0)
                percentageText[j - 1].SetActive(false);
        }

        // The guard keeps index 5 out of range; the next slot shows partial progress, e.g. 2.4 and
        // 2 give slot 2 a value of 0.4.
        if (_realLevelsWithQuatity < 5)
        {
            levelSliders[_realLevelsWithQuatity].value = _levelsWithQuatity - _realLevelsWithQuatity;
            levelSliders[_realLevelsWithQuatity].fillRect.GetComponent<UnityEngine.UI.Image>().color = filledLevel;
        }

        activateButton.interactable = _realLevelsWithQuatity > 0;

        // Removing before adding keeps repeated Initialize calls from stacking duplicate handlers.
        activateButton.OnClickEvent -= OnClickActivateButton;
        activateButton.OnClickEvent += OnClickActivateButton;

        m_deactivateBonusButton.OnClickEvent -= DeactivateButtonOnOnClickEvent;
        m_deactivateBonusButton.OnClickEvent += DeactivateButtonOnOnClickEvent;

        int buildingLevel = building.GetLevel();
        // Runs last so it overrides the fills above: slots at or past the building level are drawn
        // full in the locked colour with their lock text, e.g. building level 3 locks slots 3 and
        // 4.
        for (int i = buildingLevel; i < 5; i++)
        {
            levelSliders[i].value = 1;
            glows[i].SetActive(false);
            levelSliders[i].fillRect.GetComponent<UnityEngine.UI.Image>().color = noBuildingLevel;
            percentageText[i].SetActive(false);
            levelTxt[i].SetActive(true);
        }
    }

    private void DeactivateButtonOnOnClickEvent(GameObject _source)
    {
        // m_bonusData stays null until Update has seen an active bonus, so no event fires before
        // then.
        if (this.OnClickDeactivate != null && m_bonusData != null)
        {
            this.OnClickDeactivate(m_bonusData.bonusId);
        }
    }

    private void OnClickActivateButton(GameObject _source)
    {
        if (OnClickActivate != null)
        {
            OnClickActivate(orbsType, levelOfBonus);
        }
    }
}
