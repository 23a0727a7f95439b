/*
 * Fills the infirmary's gladiator list. Opening with a building clones a template row for each
 * fighter, sorted by health, and pads the list with empty slots up to minSlots. It then sets up
 * the VIP panel, raises OnInitialize and writes the healing capacity. The advert click handler is
 * attached only between OnEnable and OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public partial class GFFInfirmaryWindow : GFFGladiatorsActionWindow
{
	public delegate void InitializedHandler();
	public event InitializedHandler OnInitialize;

	public GFFInfirmaryWindow() : base() {}

	protected override void OnEnable(){
		base.OnEnable();
		VIPAdvert.OnClickEvent += VIPAdvertClickHandler;
	}

	protected override void OnDisable(){
		base.OnDisable();
		VIPAdvert.OnClickEvent -= VIPAdvertClickHandler;
	}

	public override void Open(){
		base.Open();

		if(gladiatorListInfo != null){
			for(int i = 0; i < gladiatorListInfo.Count; ++ i){
				// Empty slots in the list fail this cast and are skipped, so only fighter rows get
				// UpdateStatus.
				GFFGladiatorInfirmaryInfo info = gladiatorListInfo[i] as GFFGladiatorInfirmaryInfo;

				if(info != null){
					info.UpdateStatus();
				}
			}
		}
	}

	public override void Open(Building _building, CityFighter _highlighFighter, string _fromWhere){
		base.Open(_building, _highlighFighter, _fromWhere);

		// The template is switched on while cloning so each copy starts active, and switched off
		// again afterwards so only the clones show.
		defaultInfo.gameObject.SetActive(true);
		CityFighter[] fightersInInfirmary = GetSortedGladiators(SORTING.HEALTH);

		foreach(CityFighter fighter in fightersInInfirmary){
			GameObject infoObject = Instantiate(defaultInfo.gameObject);
			infoObject.name = "Heal " + fighter.Data.name;
			infoObject.transform.SetParent(defaultInfo.transform.parent, false);
			infoObject.GetComponent<GFFGladiatorActionInfo>().Initialize(fighter, _building, this);
			gladiatorListInfo.Add(infoObject.GetComponent<GFFGladiatorInfirmaryInfo>());
		}

		defaultInfo.gameObject.SetActive(false);

		int gladiatorsToShow = gladiatorListInfo.Count;

		// Example: with 3 fighters and minSlots 5, two empty slots are added; with 5 or more
		// fighters, none are.
		for(int i = gladiatorsToShow; i < minSlots; ++ i){
			GFFEmptySlot slot = Instantiate(emptyInfo);
			slot.name = "Empty";
			slot.transform.SetParent(defaultInfo.transform.parent, false);
			slot.Initialize(true, RebornLocalization.Get("HIRE_MORE_GLADIATORS"));
			gladiatorListInfo.Add(slot);
		}

		ConfigureVIP();

		if(OnInitialize != null){
			OnInitialize();
		}

		UpdateCapacity();
	}


	private void UpdateCapacity(){
		// Needs myBuilding to be an Infirmary. The count covers every fighter in the city whose
		// current action is HEALING, so 2 healing against a maximum of 4 shows "2/4".
		Infirmary infirmary = myBuilding as Infirmary;

		//Max Capacity
		int maxCapacity = infirmary.GetMaxGladiatorsHealing();
		int currentUsedCapacity = 0;

		foreach(CityFighter fighter in CityManager.Instance.GetAllFighters()){
			if(fighter.GetCurrentAction() == TaskTypes.HEALING){
				currentUsedCapacity ++;
			}
		}

		string capacityString = currentUsedCapacity + "/" + maxCapacity;
		capacityText.text = RebornLocalization.Get("INFIRMARY_CAPACITY", capacityString);
		capacityText.ArabicFix();
	}

	/// <summary>
	/// Recomputes the capacity text after each task status change, so the used count follows
	/// fighters as they start or stop HEALING.
	/// </summary>
	public override void TaskStatusChanged(){
		base.TaskStatusChanged();
		UpdateCapacity();
	}

	void ConfigureVIP(){
		if(GameFSM.gameData.GetImVIP(false)){
			VIPEnabled.gameObject.SetActive(true);
			VIPAdvert.gameObject.SetActive(false);
		}else{
			VIPEnabled.gameObject.SetActive(false);
			VIPAdvert.gameObject.SetActive(true);
			string addition = "+";
			float infirmaryBoost = 50f;
			// Concatenating the float gives "+50", which fills in the advert text.
			string percentage = addition + infirmaryBoost;
			VIPAdvertLabel.text = RebornLocalization.Get("INFIRMARY_VIP_AD", percentage);
		}
	}

	void VIPAdvertClickHandler(GameObject _source){
		ShopManager.Instance.OpenShopWindows(ShopOpenModes.VIP, "Infirmary VIP Advert");
		EventTracker.Instance.UIInteraction("Become VIP clicked", "Infirmary", "Button");
	}
}
