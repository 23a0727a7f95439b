using UnityEngine;

/// <summary>
/// Consumables content.
/// </summary>
public partial class GladiatorOffersWindowConsumables : MonoBehaviour
{
	/// <summary>
	/// Open.
	/// </summary>
	public void Open()
	{
		// Resetting to NONE makes the RefreshOffers call below always rebuild, even if the last
		// open tab was HEALTH.
		m_currentState = State.NONE;
		gameObject.SetActive(true);
		// Opening always starts on the health tab.
		RefreshOffers(State.HEALTH);
	}

	/// <summary>
	/// Close this instance.
	/// </summary>
	public void Close()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable()
	{	
		// Handlers are bound only while enabled; each subscription here is matched in OnDisable so
		// reopening never adds a second handler.
		m_healthTap.OnClickEvent += OnClickHealthTap;
		m_expTap.OnClickEvent += OnClickExpTap;
		m_trainTap.OnClickEvent += OnClickTrainTap;
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	private void OnDisable()
	{
		m_healthTap.OnClickEvent -= OnClickHealthTap;
		m_expTap.OnClickEvent -= OnClickExpTap;
		m_trainTap.OnClickEvent -= OnClickTrainTap;
	}

	/// <summary>
	/// Refreshes the offers shown for the given state.
	/// </summary>
	/// <param name="state">State.</param>
	private void RefreshOffers(State state)
	{
		// Tapping the tab already shown does nothing, so offers are not re-initialized.
		if(m_currentState != state)
		{
			m_currentState = state;
			// Turns off every glow and description before the chosen state turns on its own pair.
			RestartStyle();
			
			switch(m_currentState)
			{
				case State.HEALTH:
					HealthState();
					break;
				case State.EXP:
					ExpState();
					break;
				case State.TRAINING:
					TrainState();
					break;               
			}
		}
	}
	
	/// <summary>
	/// Shows data for the Health tap.
	/// </summary>
	private void HealthState()
	{ 
		// All three offer slots are reused for every tab; only the offer types change.
		m_offer1.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.CONSUMABLE_HEALTH_PACK_1));
		m_offer2.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.CONSUMABLE_HEALTH_PACK_2));
		m_offer3.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.CONSUMABLE_HEALTH_PACK_3));
		m_healingGlow.SetActive(true);
		m_healingDesc.SetActive(true);
	}
		
	/// <summary>
	/// Shows data for the Experience tap.
	/// </summary>
	private void ExpState()
	{ 
		m_offer1.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.CONSUMABLE_EXP_PACK_1));
		m_offer2.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.CONSUMABLE_EXP_PACK_2));
		m_offer3.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.CONSUMABLE_EXP_PACK_3));
		m_expGlow.SetActive(true);
		m_expDesc.SetActive(true);
	}
		
	/// <summary>
	/// Shows data for the Train tap.
	/// </summary>
	private void TrainState()
	{ 
		m_offer1.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.CONSUMABLE_TRAIN_PACK_1));
		m_offer2.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.CONSUMABLE_TRAIN_PACK_2));
		m_offer3.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.CONSUMABLE_TRAIN_PACK_3));
		m_trainGlow.SetActive(true);
		m_trainDesc.SetActive(true);
	}
	
	/// <summary>
	/// Disable all styles
	/// </summary>
	private void RestartStyle()
	{
		m_healingGlow.SetActive(false);
		m_expGlow.SetActive(false);
		m_trainGlow.SetActive(false);
		m_healingDesc.SetActive(false);
		m_expDesc.SetActive(false);
		m_trainDesc.SetActive(false);
	}
	
	/// <summary>
	/// Button's tapped action for Health.
	/// </summary>
	/// <param name="source">Source.</param>
	private void OnClickHealthTap(GameObject source)
   {
		RefreshOffers(State.HEALTH);
	}

	/// <summary>
	/// Buttons's tapped action for Experience.
	/// </summary>
	/// <param name="source">Source.</param>
	private void OnClickExpTap(GameObject source)
   {
		RefreshOffers(State.EXP);
	}
	
	/// <summary>
	/// Button's tapped action for Train.
	/// </summary>
	/// <param name="source">Source.</param>
	private void OnClickTrainTap(GameObject source)
   {
		RefreshOffers(State.TRAINING);
	}
}
