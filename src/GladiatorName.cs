/*
 * Shows a fighter's name in a text mesh above its head, turns it to match the main camera's facing
 * every frame, and hides it when the fighter's life module reports a kill.
 */
using UnityEngine;

public class GladiatorName : MonoBehaviour {

	[SerializeField] private Vector3 offsetFromHead = new Vector3(0,0.5f,0);
	private AbstractFighter fighter;
	private Transform cachedCamera;

	private void OnDisable()
	{
		fighter.MyLifeModule.OnKill -= HandleOnKill;
	}

	private void Update () {
      transform.forward = cachedCamera.forward;
	}

	public void Initialize(AbstractFighter _fighter)
	{
		fighter = _fighter;

		fighter.MyLifeModule.OnKill += HandleOnKill;

        // Parenting makes the label move with the fighter, and its local position is the head
        // point plus the offset.
        transform.SetParent(_fighter.MyTransform, false);
        transform.localPosition = fighter.GetHeadPoint( true ) + offsetFromHead;
        cachedCamera = Camera.main.transform;
		SetName(_fighter.GetFighterName());
	}

	private void HandleOnKill(GameObject _who)    
    {
		fighter.MyLifeModule.OnKill -= HandleOnKill;
		gameObject.SetActive(false);
    }

	private void SetName(string _name)
	{
		GetComponent<TextMesh>().text = _name;
	}
}
