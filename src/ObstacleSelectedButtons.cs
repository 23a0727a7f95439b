/*
 * A floating button over a selected city obstacle that offers to pay for its removal. The click
 * handler is bound only while the object is enabled. Paying through the buy window removes the
 * obstacle and closes the button.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class ObstacleSelectedButtons : GFFUIFloat
{
	protected override void Awake()
	{
		// The button is fetched before base.Awake runs, so it is available to OnEnable.
		btn = GetComponent<RebornButton>();
		
		base.Awake();
	}
	
	private void OnEnable()
	{
		btn.OnClickEvent += RemoveObstacleHandler;
	}
	
	private void OnDisable()
	{
		btn.OnClickEvent -= RemoveObstacleHandler;
	}
	
	public override void Open(Transform _obstacle)
	{
		base.Open(_obstacle);

		// Moves the shared NextClick time 0.25 s ahead, even when the obstacle turns out to be
		// null.
		GFFUIFloat.NextClick = Time.unscaledTime + 0.25f;
		
		if(_obstacle == null)
		{
			Close();
			return;
		}
		
		gameObject.SetActive(true);
		
		obstacle = _obstacle.GetComponent<CityObstacle>();
	}
	
	public override void Close()
	{
		gameObject.SetActive(false);

		GFFUIFloat.NextClick = Time.unscaledTime + 0.25f;
	}
	
	public void RemoveObstacleHandler(GameObject _source)
	{
		GFFBuySellWindow.Instance.Open(RebornLocalization.Get(buyTitleKey), RebornLocalization.Get(buyMessageKey), "Remove Obstacle", obstacle.cost, BoughAction, true);
	}
	
	/// <summary>
	/// The hard-coin amount from the buy window is passed on to the removal; a declined purchase
	/// leaves the button open.
	/// </summary>
	private void BoughAction(bool _paid, int _hardCoins)
	{
		if(_paid == true)
		{
			CityManager.Instance.RemoveObstacle(obstacle, _hardCoins, false);
			Close();
		}
	}
}
