/*
 * Plays sound, particle, camera-shake, slow-motion and color-tint feedback for one fighter. Its
 * handlers are attached to events from the fighter's AnimationNotifier, LifeModule and
 * AbstractFighter in Start, attached again on each later enable, and detached in OnDisable. Other
 * code calls the public methods directly for deaths, hits, blocks, pushes, falls and healing.
 * Update carries two pieces of state across frames: a tint that fades toward black after a life
 * change, and the volume of a looping push sound, driven by how far the fighter moved since the
 * previous frame.
 */
using System;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public partial class AbstractFighterFXAndSound : MonoBehaviour {
    /// <summary>
    /// Source of every clip and particle prefab; only TogglePushed checks it for null, every other
    /// method dereferences it directly.
    /// </summary>
    public FXHitContainerBase fxContainer;
    /// <summary>
    /// Passed as the pitch for most 3D sounds; the attack-start sound multiplies it by a random
    /// factor between 0.8 and 1.2.
    /// </summary>
    public float defaultPitchMultiplier = 1f;
    /// <summary>
    /// Applied when life stays the same or drops; recoverHealthColorTint is applied only when life
    /// rises.
    /// </summary>
    public Color damgeColorTint = Color.red;
    public Color recoverHealthColorTint = Color.green;
    private AbstractFighter fighter;
    /// <summary>
    /// Resolved once in Start, so a weapon equipped later is not seen here.
    /// </summary>
    private Weapon myWeapon;
    /// <summary>
    /// Fetched in Start and fetched again by HandleOnLifeChange if it is still null.
    /// </summary>
    private SkinnedMeshRenderer myRenderer;
    private Transform hipsTransform;
    /// <summary>
    /// Non-null only between TogglePushed(true) and TogglePushed(false); Update adjusts its volume
    /// while it is set.
    /// </summary>
    private AudioSource pushLoopSound;
    private GameObject pushedParticles;
    /// <summary>
    /// Fighter position from the previous frame, used to measure push movement.
    /// </summary>
    private Vector3 lastPosition;
    /// <summary>
    /// True while the tint is fading toward black in Update.
    /// </summary>
    private bool doColorAnim;

	#region UnityFunctions
	void Start () {
		fighter = GetComponent<AbstractFighter>();
		FighterEquipment tmpEquip = GetComponent<FighterEquipment>();
		if (tmpEquip != null) {
			myWeapon = tmpEquip.GetWeapon();	//Weapon is added later than FXSound component
		}

		// OnEnable runs before Start while fighter is still null, so the first subscription has to
		// happen here.
		SubscribeToFighter();

		myRenderer = GetFighterSkinSkinnedMeshRenderer();
		// Needs a humanoid Animator on the fighter; OnHitBlocked places its particles relative to
		// this bone.
		hipsTransform = fighter.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Hips);
	}

	void HandleOnTaunt() {
		AudioClip sound = fxContainer.GetSoundClip(fxContainer.taunt);
		SoundManager.Instance.Play3DSound(sound, transform.position, defaultPitchMultiplier);
	}

	void HandleOnJump() {
		ParticleSystemManager.Instance.Emit(fxContainer.particleFallOrJump,transform.position,true);

		AudioClip inmuneDodgeSoundSound = fxContainer.GetSoundClip (fxContainer.soundFxJump);
		SoundManager.Instance.Play3DSound(inmuneDodgeSoundSound, transform.position, defaultPitchMultiplier);
	}

	void HandleOnDodge() {
		// The particles appear 0.2 seconds after the dodge, while the sound plays at once.
		StartCoroutine(DelayedParticlePlay(fxContainer.particlesDodge, transform, 0.2f));
		AudioClip inmuneDodgeSoundSound = fxContainer.GetSoundClip (fxContainer.soundFxJump);
		SoundManager.Instance.Play3DSound(inmuneDodgeSoundSound, transform.position, defaultPitchMultiplier);
	}

	IEnumerator DelayedParticlePlay(GameObject _particles, Transform _target, float _delay) {
		yield return new WaitForSeconds(_delay);
		// Position and facing are read when the delay ends, so the particles follow the target's
		// movement during the wait: one unit above it, pointing backward.
		ParticleSystemManager.Instance.Emit(_particles,_target.position + Vector3.up,-_target.forward,true);
	}

	void HandleOnShout(UnityEngine.Object _audioClip) {
		// Falls back to the container's shout clip when the event payload is null or is not an
		// AudioClip.
		AudioClip clip = _audioClip as AudioClip;
		if (clip == null) {
			clip = fxContainer.GetSoundClip (fxContainer.shout);
		}
		SoundManager.Instance.Play3DSound(clip, transform.position, defaultPitchMultiplier);
	}

	void HandleOnSkillScream() {
		AudioClip skillScreamSound = fxContainer.GetSoundClip (fxContainer.skillScream);
		SoundManager.Instance.Play3DSound(skillScreamSound, transform.position, defaultPitchMultiplier);
	}

	void HandleOnSkillFx(UnityEngine.Object _audioClip){
		// Unlike HandleOnShout, there is no fallback clip.
		AudioClip clip = _audioClip as AudioClip;
		SoundManager.Instance.Play3DSound(clip, transform.position, defaultPitchMultiplier);
	}

	public void PlayEnterArenaFX() {
		// Without a prefab, neither the particles nor the enter-arena sound are played.
		if(fxContainer.optionalEnterArenaParticles == null) { return; }
		StartCoroutine(DelayedPlayEnterArenaFX());
	}

	IEnumerator DelayedPlayEnterArenaFX() {
		yield return new WaitForSeconds(fxContainer.enterArenaParticlesDelay);
		GameObject tmpParticle = Instantiate(fxContainer.optionalEnterArenaParticles);
		tmpParticle.transform.position = transform.position;
		ParticleSystem tmpParticleSys = tmpParticle.GetComponent<ParticleSystem>();
		SoundManager.Instance.Play3DSound(fxContainer.optionalEnterArenaSound,transform.position);
		// Requires a ParticleSystem on the prefab root; the instance is removed after the system's
		// main duration.
		Destroy(tmpParticle, tmpParticleSys.main.duration);
	}

	void OnEnable() {
		// The fighter is null until Start has run; Start makes the first subscriptions itself.
		if (fighter != null) {
			SubscribeToFighter();
		}
	}

	/// <summary>
	/// Requires an AnimationNotifier and a LifeModule on the fighter. Each call adds the handlers
	/// again, so it must stay paired with OnDisable to avoid duplicate callbacks.
	/// </summary>
	void SubscribeToFighter() {
		AnimationNotifier notifier = fighter.GetComponent<AnimationNotifier>();
		notifier.OnHitGround += HandleOnHitGround;
		notifier.OnDummyBlock += HandleOnDummyBlock;
		notifier.OnAttackStart += HandleOnAttackStart;

		notifier.OnHeavyHitFloor += HandleOnHeavyHitFloor;
		notifier.OnShout += HandleOnShout;
		notifier.OnDodge += HandleOnDodge;
		notifier.OnTaunt += HandleOnTaunt;
		notifier.OnJump += HandleOnJump;
		notifier.OnSkillScream += HandleOnSkillScream;
		notifier.OnSkillFx += HandleOnSkillFx;
		notifier.OnWeaponFX += OnWeaponFX;

		LifeModule life = fighter.GetComponent<LifeModule>();
		life.OnLifeChange += HandleOnLifeChange;
		
		// HandleOnAttack returns the attack result unchanged, so it only observes the attack.
		fighter.OnAttack += HandleOnAttack;
		fighter.OnConditionMiss += HandleOnConditionMiss;
	}

	void OnDisable() {
		if (fighter != null) {
			AnimationNotifier notifier = fighter.GetComponent<AnimationNotifier>();
			notifier.OnHitGround -= HandleOnHitGround;
			notifier.OnDummyBlock -= HandleOnDummyBlock;
			notifier.OnAttackStart -= HandleOnAttackStart;

			notifier.OnHeavyHitFloor -= HandleOnHeavyHitFloor;
			notifier.OnShout -= HandleOnShout;
			notifier.OnDodge -= HandleOnDodge;
			notifier.OnTaunt -= HandleOnTaunt;
			notifier.OnJump -= HandleOnJump;
			notifier.OnSkillScream -= HandleOnSkillScream;
			notifier.OnSkillFx -= HandleOnSkillFx;
			notifier.OnWeaponFX -= OnWeaponFX;

			LifeModule life = fighter.GetComponent<LifeModule>();
			life.OnLifeChange -= HandleOnLifeChange;

			fighter.OnConditionMiss -= HandleOnConditionMiss;
			fighter.OnAttack -= HandleOnAttack;
		}
	}

	void Update() {
		if (doColorAnim) {
			// Moves a fraction of deltaTime*3 toward black each frame. At 60 fps that is 0.05, so
			// pure red takes about 77 frames (0.95^77 < 0.02), roughly 1.3 seconds.
			Color color = Color.Lerp(myRenderer.material.color, Color.black, Time.deltaTime*3f);
			TintFighter(color);
			// Only red and green are tested, so a tint with a strong blue channel still ends once
			// those two channels fade.
			if(color.r< 0.02f && color.g<0.02f) {
				TintFighter(Color.black);
				doColorAnim = false;
			}
		}

		if (pushLoopSound !=null) {
			//Change the sound dependending on movement
			//check movement magnitude
			float magnitude = (fighter.transform.position - lastPosition).sqrMagnitude;
			// Squared per-frame distance divided by 0.32 and clamped to 0..1. For example, moving
			// 0.4 units in one frame gives 0.16 / 0.32 = 0.5 volume, and about 0.57 units gives
			// full volume. The value depends on frame rate.
			float desiredNoiseVolume = Mathf.Clamp01(magnitude/ 0.32f); 
			pushLoopSound.volume = desiredNoiseVolume;
			lastPosition = fighter.transform.position;
		}
	}
	#endregion
	#region Handles
	/// <summary>
	/// A landing, so OnFallOrJump plays the fall sound rather than the jump sound.
	/// </summary>
	void HandleOnHitGround() { OnFallOrJump(false); }

	/// <summary>
	/// Passes true, so the block sound and particles play without slow motion or camera shake.
	/// </summary>
	void HandleOnDummyBlock() { OnHitBlocked(true); }

	void HandleOnAttackStart(float _value) {
		AudioClip sound = fxContainer.GetSoundClip (fxContainer.soundFxAttackStart);
		SoundManager.Instance.Play3DSound(sound, transform.position, UnityEngine.Random.Range(0.8f, 1.2f) * defaultPitchMultiplier);
	}

	void HandleOnHeavyHitFloor(float _option) {
		AudioClip clip = fxContainer.GetSoundClip (fxContainer.soundHeavyHitFloor);
		// Random pitch between 0.8 and 1.2, without defaultPitchMultiplier.
		SoundManager.Instance.Play3DSound(clip, transform.position, UnityEngine.Random.Range(0.8f, 1.2f));
		//Particles
		Vector3 particlePos = Vector3.zero;
		// Option 0 with a weapon puts the dust at the weapon's hit point projected to the floor,
		// 0.01 up. Any other option, or no weapon, uses the fighter's position.
		if (myWeapon != null && _option == 0) {
			particlePos = myWeapon.GetHitPointFloorProjection() + Vector3.up * 0.01f;
		} else {
			particlePos = transform.position;
		}
		ParticleSystemManager.Instance.Emit(fxContainer.particleHeavyHitFloor, particlePos, true);
		//Camera
		CameraNoiseAndShake camShake = Camera.main.GetComponent<CameraNoiseAndShake>();
		if (camShake != null) {
			camShake.Shake(0.5f, 30, new Vector3(0.2f,0.2f,0.2f));
		}
	}

	void HandleOnLifeChange(LifeModule _who, float _currentLife, float _previous, float _percentage) {
		if (myRenderer == null) { myRenderer = GetFighterSkinSkinnedMeshRenderer(); }
		if (myRenderer != null) {
			// A gain tints green and shows healing effects for the gained amount. An equal or
			// lower value tints with the damage color. Either way the fade starts in Update.
			if (_currentLife > _previous) {
				TintFighter(recoverHealthColorTint);
				doColorAnim = true;
				OnHealing(_currentLife - _previous);
			} else {
				TintFighter(damgeColorTint);
				doColorAnim = true;
			}

			// Shader parameter clamped to 0.1..1, so a percentage of 0.05 is sent as 0.1.
			myRenderer.material.SetFloat("_DamageRange", Mathf.Clamp(_percentage, 0.1f, 1.0f));
		}
	}

	void HandleOnConditionMiss(DamageCondition.DamageConditionSerializable _condition, bool _byModifiers) {
		GFFLabelManager.Instance.ShowInmuneLabel(transform, _condition, _byModifiers);
	}

	AbstractFighter.AttackResult HandleOnAttack(AbstractFighter.AttackResult _attackResult) {
		//Shake harder when damage higher than 4, critic or back attack
		CameraNoiseAndShake camShake = Camera.main.GetComponent<CameraNoiseAndShake>();
		if (camShake == null) { return _attackResult; }
		// Uses the absolute value, so -5 successes also gets the stronger shake, just as 5 does.
		if (Mathf.Abs(_attackResult.successes) > 4 || _attackResult.isCritic || _attackResult.attackType == AttackTypes.BACK) {
			camShake.Shake(0.25f, 25, new Vector3(0.2f, 0.2f, 0.2f));
		} else {
			camShake.Shake(0.15f, 20, new Vector3(0.1f, 0.1f, 0.1f));
		}
		return _attackResult;
	}

	void OnWeaponFX() {
		if(myWeapon != null) { myWeapon.DoWeaponFX(); }
	}
	#endregion
	#region PublicCalls
	public void DeadFx(GameObject _who, AttackTypes _attackType) {
		// A disabled component plays no death effects.
		if (!enabled) { return; }
		AudioClip deadSound = fxContainer.GetSoundClip (fxContainer.soundFxDeath);
		SoundManager.Instance.Play3DSound(deadSound, transform.position, defaultPitchMultiplier);
		// Cliff deaths get only the death sound: no particles and no slow motion.
		if (_attackType != AttackTypes.CLIFF) {
			Instantiate(fxContainer.particleDead, transform.position + Vector3.up*1.5f, transform.rotation);
			var timeController = CombatManager.Instance.GetComponent<CombatTimeController>();
			timeController.SlowmoHit(0.1f, 1.0f);
		}
	}

	public void OnFighterAttack() {
		AudioClip sound = fxContainer.GetSoundClip(fxContainer.soundFxGrunt);
		SoundManager.Instance.Play3DSound(sound, transform.position, defaultPitchMultiplier);
	}

	public void OnHitBlocked(bool _dummy = false) {
		AudioClip soundHit = fxContainer.GetSoundClip(fxContainer.soundFxMetal);
		SoundManager.Instance.Play3DSound(soundHit, transform.position);
		//Represent a collision with a wall
		Vector3 particlePos = hipsTransform.position + Vector3.up * 0.25f + fighter.transform.forward;
		ParticleSystemManager.Instance.Play(fxContainer.particleHitMetal, particlePos, true);
		// Dummy blocks stop here, before slow motion and camera shake.
		if (_dummy) { return; }

		CombatTimeController timeController = CombatManager.Instance.GetComponent<CombatTimeController>();
		timeController.SlowmoHit(0.3f, 0.5f);

		CameraNoiseAndShake camShake = Camera.main.GetComponent<CameraNoiseAndShake>();
		if (camShake != null) {
			camShake.Shake(0.15f, 25, new Vector3(0.1f, 0.1f, 0.1f));
		}
	}

	public void DodgeParticles(float delay) {
		StartCoroutine(DelayedParticlePlay(fxContainer.particlesDodge, transform, delay));
	}

	public void OnHit(float _damage) {
		// Zero or negative damage plays nothing.
		if (_damage <= 0) { return; }
		AudioClip soundHit = fxContainer.GetSoundClip(fxContainer.soundFxFlesh);
		SoundManager.Instance.Play3DSound(soundHit, transform.position); 
		AudioClip dmgSound = fxContainer.GetSoundClip(fxContainer.soundFxDamage);
		SoundManager.Instance.Play3DSound(dmgSound, transform.position);
		// The offset uses the world forward axis, not the fighter's facing, while the particles
		// point along the fighter's backward direction.
		Vector3 particlePos = transform.position + Vector3.up * 1.5f + Vector3.forward;
		ParticleSystemManager.Instance.Play(fxContainer.particleHitFlesh, particlePos, -transform.forward, true);
	}

	/// <summary>
	/// Same as OnHit but with no damage check and no damage sound.
	/// </summary>
	public void OnDummyHit() {
		AudioClip soundHit = fxContainer.GetSoundClip(fxContainer.soundFxFlesh);
		SoundManager.Instance.Play3DSound(soundHit, transform.position);
		Vector3 particlePos = transform.position + Vector3.up * 1.5f + Vector3.forward;
		ParticleSystemManager.Instance.Play(fxContainer.particleHitFlesh, particlePos, -transform.forward, true);
	}

	public void OnSkill() {
		GameObject tmpParticle = fxContainer.GetParticles(fxContainer.particleDoSkill);
		ParticleSystemManager.Instance.Play(tmpParticle, transform.position, true);
	}

	/// <summary>
	/// True starts dust particles and a looping sound, both attached to the fighter. False stops
	/// them. Between the two calls, Update drives the loop's volume.
	/// </summary>
	public void TogglePushed(bool _toggle) {
		if (_toggle) {	//If being pushed start
			if (fxContainer != null) {
				//Set particles
				GameObject pushedParticlePrefab = fxContainer.GetParticles(fxContainer.particlePushDust);
				pushedParticles = Instantiate(pushedParticlePrefab, fighter.MyTransform.position, pushedParticlePrefab.transform.rotation);
				pushedParticles.transform.SetParent(fighter.MyTransform, false);
				// localPosition is set after parenting so the dust sits 0.2 units above the
				// fighter's root.
				pushedParticles.transform.localPosition = Vector3.up*0.2f;

				pushLoopSound = SoundManager.Instance.Play3DSound(fxContainer.GetSoundClip (fxContainer.soundFxPushedLoop), transform.position,true);
				if (pushLoopSound != null) {
					// Parenting keeps the looping sound on the fighter as it moves.
					pushLoopSound.transform.parent = transform;
				}
			}

			if (fighter != null) { //Lost due to a external caused
				// Resetting the reference point keeps the first Update after the push starts from
				// measuring a large jump.
				lastPosition = fighter.MyTransform.position;
			}
			
		} else {	//GoBack to normal
			//Disable particles
			if (pushedParticles != null ) {
				ParticleSystem tmpFX = pushedParticles.GetComponent<ParticleSystem> ();
				if (tmpFX != null) {
					tmpFX.Stop ();
					// Emission stops first, and the object is destroyed after one particle
					// lifetime so already emitted dust can fade out.
					Destroy (tmpFX.gameObject, tmpFX.main.startLifetime.constant);
				}
			}
			if (pushLoopSound != null) {
				// The sound is detached and deactivated rather than destroyed. Clearing the field
				// stops Update from changing its volume.
				pushLoopSound.transform.parent = null;
				pushLoopSound.Stop();
				pushLoopSound.gameObject.SetActive(false);
				pushLoopSound = null;
			}
		}
	}

	public void OnFallOrJump(bool _jump) {
		GameObject tmpParticles;
		// Both branches pick the same particle prefab; only the sound depends on _jump.
		if (_jump) {
			tmpParticles = fxContainer.GetParticles(fxContainer.particleFallOrJump);
		} else {
			tmpParticles = fxContainer.GetParticles(fxContainer.particleFallOrJump);
		}
		AudioClip soundFall = fxContainer.GetSoundClip(fxContainer.soundFxFall);
		if (_jump) {
			soundFall = fxContainer.GetSoundClip(fxContainer.soundFxJump);
		}
		// The sound plays at fighter.MyTransform while the particles use this component's
		// transform.
		SoundManager.Instance.Play3DSound(soundFall, fighter.MyTransform.position);
		ParticleSystemManager.Instance.Play(tmpParticles, transform.position, true);
	}

	public void OnHealing(float _quantity) {
		GameObject healingParticles = fxContainer.GetParticles(fxContainer.particleHealing);
		ParticleSystemManager.Instance.Play(healingParticles, transform.position, true);
		GFFLabelManager.Instance.ShowLifeLabel(transform, _quantity);
	}

	//Having troubles with the unreliability of the unity function GetComponentInChildren<SkinnedMeshRenderer>() We need only the main fighter Skin renderer
	public SkinnedMeshRenderer GetFighterSkinSkinnedMeshRenderer() {
		SkinnedMeshRenderer tmpSkinnedMeshRenderer = null;
		// Unity has an unreliable GetComponentInChildren<SkinnedMeshRenderer>() function
		SkinnedMeshRenderer[] tmpArray = GetComponentsInChildren<SkinnedMeshRenderer>();
		if(tmpArray == null) { return tmpSkinnedMeshRenderer; } //returns null meaning error in the search
		// With several renderers, the last one whose GameObject is named "Skin" wins; if none has
		// that name, the result is null. With one renderer or none, GetComponentInChildren
		// decides.
		if(tmpArray.Length>1) {	//we need to filter clothes then
			foreach(SkinnedMeshRenderer iSkin in tmpArray) {
				if (iSkin.gameObject.name == "Skin") { //Carefull if we change the naming we will need to change this literal!
					tmpSkinnedMeshRenderer = iSkin;
				}
			}
		} else {
			tmpSkinnedMeshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
		}
		return tmpSkinnedMeshRenderer;
	}

	public void TintFighter(Color color) {
		// Requires myRenderer to be set. Accessing material gives this renderer its own material
		// instance, so the tint does not affect other fighters that share the asset.
		myRenderer.material.color = color;
	}
	#endregion
}
