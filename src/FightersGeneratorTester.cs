/*
 * When Space is pressed, spawns one test fighter per entry in fighterGenerationInput, generating
 * AI fighter data through FighterManager and instantiating each fighter asynchronously. Each
 * fighter is placed when its instantiation callback runs, at an even step to the right of
 * position1.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public partial class FightersGeneratorTester : MonoBehaviour
{
    public FighterGenerationInput[] fighterGenerationInput = new FighterGenerationInput[0];
    public Vector3 position1;
    public Vector3 position2;
    public bool useIncrmentPower;
    public bool enemies = true;
    public string posePurchase;

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Space)) {
			// The step is the distance between the two positions divided by the entry count. For
			// example, positions 10 apart with 4 entries give 2.5. Only the distance is used, so
			// the fighters line up along world right.
			var _space = Vector3.Magnitude(position2 - position1) / fighterGenerationInput.Length;

			for (int i = 0; i < fighterGenerationInput.Length; i++) {
				var _fgInput = fighterGenerationInput[i];
				var _power = _fgInput.power;

				if (useIncrmentPower)
					_power = i * 25;

				var _data = FighterManager.Instance.GenerateAIFighterData(_fgInput.type, 0, _power, false, 1f, _fgInput.fighterPreset, enemies, 0, null);

				// Copied on every iteration so that each callback keeps its own index instead of
				// the shared loop variable.
				var _auxIndex = i;

				FighterManager.Instance.InstantiateAsyncFighter(_auxIndex.ToString(), _data, true, true,
					delegate(GameObject _o, FighterData _fData) { _o.transform.position = position1 + Vector3.right * _space * _auxIndex; },
					null,
					new FIGHTER_PREFABS[] { FIGHTER_PREFABS.VISUAL, FIGHTER_PREFABS.STATS, FIGHTER_PREFABS.CITY }
				);
			}
		}
	}

	IEnumerator SetMenuPose()
	{
		// Waits for the end of the frame, then plays posePurchase on each Animator that has no
		// Weapon component.
		yield return new WaitForEndOfFrame();

		Animator[] _animators = FindObjectsOfType<Animator>();

		for (int i = 0; i < _animators.Length; i++) {
			Animator _anim = _animators[i];

			Weapon _weapon = _anim.GetComponent<Weapon>();

			if (_weapon == null)
				_anim.Play(posePurchase);
		}
	}

	[System.Serializable]
	public partial class FighterGenerationInput {
		public FighterTypes type;
		public int power;
		public FighterPresetSO fighterPreset;
	}
}
