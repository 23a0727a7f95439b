/*
 * Shows a resource amount beside an optional icon. When autoCheck is on, it also colors the amount
 * and its outline by whether GFFResourcesManager holds enough of that resource. Only SetResource
 * and SetWithQuantityCheck store Resource, which the resources-modified handler needs in order to
 * re-run the check. That handler is subscribed only while the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class GFFResourceIconPair : MonoBehaviour
{
    public ResourcesCollection<ResourceTypes> Resource { get; private set; }

	static readonly string FREE_LABEL = "_FREE";

	void Awake()
	{
        Initialize();
	}

	public void Initialize()
    {
        // The guard lets both Awake and CheckAvailability call this, so the default colors are
        // captured only once.
        if (initialized)
            return;

        initialized = true;

        outline = quantityLabel.GetComponent<Outline>();
        defaultColor = quantityLabel.color;

        if (outline != null)
        {
            defaultBorderColor = outline.effectColor;
        }
    }

	void OnEnable()
	{
		if (GFFResourcesManager.Instance != null)
		{
			GFFResourcesManager.Instance.OnResourcesModified += HandleOnResourcesModified;
		}
	}

	void OnDisable()
	{
		if (GFFResourcesManager.Instance != null)
		{
			GFFResourcesManager.Instance.OnResourcesModified -= HandleOnResourcesModified;
		}
	}

	public void SetReward(RewardCollection _missionReward)
	{
		Set(_missionReward.quantity, _missionReward.rewardType.GetSprite());
	}

	public void Set(int _amount, Sprite _sprite)
	{
		// Zero shows the localized free label instead of a number. Negative amounts show their
		// absolute value, so -50 displays 50.
		if (_amount == 0)
		{
			quantityLabel.text = RebornLocalization.Get(FREE_LABEL);
			quantityLabel.ArabicFix();
		}
		else
		{
			quantityLabel.text = Mathf.Abs(_amount).ToString();
		}

		if (_sprite != null)
		{
			iconSprite.gameObject.SetActive(true);
			iconSprite.sprite = _sprite;
			iconSprite.preserveAspect = true;
		}
		else
		{
			iconSprite.gameObject.SetActive(false);
		}

        this.gameObject.SetActive(true);
	}

	public void SetResource(ResourcesCollection<ResourceTypes> _resource, Sprite _sprite = null)
    {
        Resource = _resource;
		Set(_resource.quantity, _sprite);

		if (_sprite != null && _resource.type == ResourceTypes.HARD_COIN)
		{
			iconSprite.transform.eulerAngles = new Vector3(0, 0, -13);
		}
    }

	public void SetWithQuantityCheck(ResourcesCollection<ResourceTypes> _resource, Sprite _sprite = null)
    {
		SetResource(_resource, _sprite);
        CheckAvailability();
    }

    void CheckAvailability()
    {
		if (autoCheck == false)
			return;

		Initialize();

		// The requirement counts as met when the needed quantity is at most the held amount, so
		// needing 100 while holding 100 keeps the default colors.
		if (Resource.quantity <= GFFResourcesManager.Instance.GetResource(Resource.type, true))
		{
			quantityLabel.color = defaultColor;

			if (outline != null)
			{
				outline.effectColor = defaultBorderColor;
			}
		}
		else
		{
			quantityLabel.color = noMoneyColor;

			if (outline != null)
			{
				outline.effectColor = noMoneyBorderColor;
			}
		}
    }

    void HandleOnResourcesModified(ResourceTypes _resource, int _oldQuantity, int _newQuantity, Transform _source)
    {
        // Ignores events that arrive before any resource is stored, and events for other resource
        // types.
        if (Resource == null || _resource != Resource.type)
            return;

        CheckAvailability();
    }
}
