/*
 * Animates collected resources as particles flying from a world or canvas point to a UI target,
 * and steps that resource's bar up as each particle arrives. Launch converts the position and
 * sizes the burst. A coroutine then emits the particles over time and registers the effect. Update
 * steers each effect's live particles and removes an effect once none remain. A static per-type
 * counter decides when the last effect for a type has finished; at that point the bar is resynced
 * to the real amount.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class ResourcesParticlesFeedback : MonoBehaviour
{
	#region class ResourceParticlePair

	[Serializable]
	public partial class ResourceParticlePair
	{
	}

	#endregion

	#region class ActiveEffect

	protected partial class ActiveEffect
	{
		public void Emit (MonoBehaviour _behaviour)
		{
			_behaviour.StartCoroutine(DelayedEmit());
		}

		/// <summary>
		/// Emits one particle every 0.1 s at a random point less than 0.8 units from origin. A
		/// missing particle system skips the wait, so the loop ends at once.
		/// </summary>
		IEnumerator DelayedEmit ()
		{
			for (int _newParticleIndex = 0; _newParticleIndex < particlesCount; _newParticleIndex++) {
                Vector3 _direction = UnityEngine.Random.insideUnitCircle * UnityEngine.Random.Range(0.2f, .8f);
				if (particles != null)
				{
					particles.transform.position = origin + new Vector3(_direction.x, _direction.y, 0);
					particles.GetComponent<Renderer> ().sortingOrder = 20;
					particles.Emit (1);
					yield return new WaitForSeconds (.1f);
				}
			}
		}
	}

	#endregion
	
	/// <summary>
	/// The counter dictionary is static and shared by every instance; each Awake resets all counts
	/// to zero.
	/// </summary>
	static ResourcesParticlesFeedback ()
	{
		RESOURCES_COUNTER_DICT = new Dictionary<string, int>();
	}

	void Awake ()
	{
		canvas = GetComponent<Canvas>();
		RESOURCES_COUNTER_DICT.Clear();

		var _resourceNames = Enum.GetNames(typeof(ResourceTypes));
		for (int i = 0; i < _resourceNames.Length; i++)
		{
			var _resourceName = _resourceNames[i];
			RESOURCES_COUNTER_DICT.Add(_resourceName, 0);
		}

		// Registering pooled objects
		foreach (ResourceParticlePair _coin in particlesCollection)
			PoolManager.Instance.Register(_coin.particles.gameObject);
	}

	void Update ()
	{
		for (int i = 0; i < activeEffects.Count; i++)
		{
			ActiveEffect _activeEffect = activeEffects[i];
			ParticleSystem.Particle[] _particles = _activeEffect.particleArray;
			// GetParticles fills the effect's reusable array and returns how many particles are
			// alive.
			int _particlesCount = _activeEffect.particles.GetParticles(_particles);
			for (int p = 0; p < _particlesCount; p++)
			{
				// Movement
				Vector3 _offset = _particles[p].position - _activeEffect.destination;
				float _currentDistanceToTargetSqr = _offset.sqrMagnitude;
				// The ratio is squared distance over the squared starting distance, so the curve
				// gets 0 at the start and nears 1 at the target. Example: a particle at a quarter
				// of the max squared distance gives 1 - 0.25 = 0.75.
				float _ratio = _currentDistanceToTargetSqr / _activeEffect.maxSqrDistanceToTarget;
				float _speedModifier = speedCurve.Evaluate( 1f - _ratio );
				_particles[p].position = Vector3.MoveTowards(_particles[p].position, _activeEffect.destination, UnityEngine.Time.deltaTime * speed * _speedModifier);

				// Setting to die if target reached
				if (_currentDistanceToTargetSqr < .1f)
				{
					_particles[p].remainingLifetime = -1;

					ParticleReachTarget(_particles[p], _activeEffect);
				}
			}
			_activeEffect.particles.SetParticles(_particles, _particlesCount);

			// An empty effect means all its particles arrived. Only when the type's counter
			// reaches zero is the bar corrected, so overlapping effects for one type don't snap it
			// early.
			if (_particlesCount == 0)
			{
				string _resourceKey = _activeEffect.type.ToString();
				RESOURCES_COUNTER_DICT[_resourceKey]--;
				if (RESOURCES_COUNTER_DICT[_resourceKey] == 0)
				{
					CorrectProgressBar(_activeEffect);
				}
				// RemoveAt shifts later effects down, so the one moving into slot i is handled
				// next frame.
				DestroyEffect(i);
			}
		}
	}

	public void Launch (ResourceTypes _resource, Vector3 _originalPosition, Transform _target, int _resourcesQuantity, bool isCanvas = false)
	{
		// Converting position to world
		var camera = Camera.main;
		// Falls back to a tag search when Camera.main is null. With no camera at all, the bar is
		// set straight to the real amount without animation.
		if (camera == null) {
			var _cameraObject = GameObject.FindWithTag ("MainCamera");
			camera = _cameraObject != null ? _cameraObject.GetComponent<Camera> () : null;
		}
		if (camera != null) {
			Vector3 _screenPosition = Vector3.zero;
			Vector3 _position;

			if (!isCanvas) {
				// The world point is projected through the render camera, then placed back on this
				// canvas's plane.
				_screenPosition = ScreenResolutionChanger.RtCamera.WorldToScreenPoint(_originalPosition);
				_screenPosition = new Vector2 (_screenPosition.x, _screenPosition.y);

				RectTransformUtility.ScreenPointToWorldPointInRectangle(transform as RectTransform, _screenPosition, canvas.worldCamera, out _position);
			} else {
				_position = _originalPosition;
			}

			int _particlesQuantity = GetParticlesQuantity (_resource, _resourcesQuantity);
			// Coroutines can't start on an inactive object, so no effect is launched then.
			if (gameObject.activeInHierarchy) {
				StartCoroutine (DelayedLaunch (new ActiveEffect (_resource, GetResourceData (_resource).particles, _position, _target.GetComponent<RectTransform> (), _particlesQuantity, _resourcesQuantity, particlesLayer, transform)));
			}
		} else {
			var bar = GetResourceData (_resource);
			var resourceCounter = 0;
			if (_resource == ResourceTypes.XP) {
				resourceCounter = CityManager.Instance.GetCityTotalXP ();
			} else {
				resourceCounter = GFFResourcesManager.Instance.GetResource (_resource);
			}

			bar.bar.ManualUpdate (resourceCounter, false);
		}
	}

	IEnumerator DelayedLaunch (ActiveEffect newEffect)
	{
		newEffect.Emit(this);
		// Emission starts before the effect is registered, so Update doesn't find zero particles
		// and remove it right away.
		yield return new WaitForEndOfFrame();
		activeEffects.Add(newEffect);
	}

	void ParticleReachTarget (ParticleSystem.Particle _particle, ActiveEffect _effect)
	{
		int _newQuantity;
		ResourceParticlePair _particlePair = GetResourceData(_effect.type);
		if (_particlePair.bar != null)
		{
			_newQuantity = _particlePair.bar.currentQuantity;
		}
		else
		{
			return;
		}
		// Each arrival adds resourcesStep, truncated to int, to the bar's shown amount.
		// CorrectProgressBar later removes any rounding drift.
		_newQuantity += (int)_effect.resourcesStep;
		_particlePair.bar.ManualUpdate(_newQuantity, false);
	}

	void CorrectProgressBar (ActiveEffect _effect)
	{
		// XP is read from the city total; every other type comes from the resources manager.
		if (_effect.type != ResourceTypes.XP)
		{
			int _amount = GFFResourcesManager.Instance.GetResource(_effect.type);

			ResourceParticlePair _particlePair = GetResourceData(_effect.type);
			_particlePair.bar.ManualUpdate(_amount, false);
		}
		else
		{
			ResourceParticlePair _particlePair = GetResourceData(_effect.type);
			_particlePair.bar.ManualUpdate(CityManager.Instance.GetCityTotalXP(), false);
		}
	}

	void DestroyEffect (int _index)
	{
		// The pooled system is deactivated rather than destroyed, and the reference is cleared.
		activeEffects[_index].particles.gameObject.SetActive(false);
		activeEffects[_index].particles = null;
		activeEffects.RemoveAt(_index);
	}

	int GetParticlesQuantity (ResourceTypes _resource, int _resourceQuantity)
	{
		int _quantity = 5;
		ResourceParticlePair[] _collection = particlesCollection;

		for (int i = 0; i < _collection.Length; i++)
		{
			var _particlePair = _collection[i];
			if (_particlePair.type == _resource)
			{
				// Example: referenceValue 100 and quantity 500 give ratio 5, then InverseLerp
				// gives 0.5 and Lerp gives 14 particles. At ten times the reference or more the
				// burst is 25; at zero it is 3. A type with no pair gets 5.
				float _ratio = Mathf.InverseLerp(0f, 10, _resourceQuantity / (float)_particlePair.referenceValue);
				_quantity = Mathf.FloorToInt(Mathf.Lerp(3f, 25f, _ratio));
				break;
			}
		}
		return _quantity;
	}

	public ResourceParticlePair GetResourceData (ResourceTypes _type)
	{
		// The first pair of the type wins; null is returned when none matches.
		ResourceParticlePair _particlesPair = null;
		ResourceParticlePair[] _collection = particlesCollection;

		for (int i = 0; i < _collection.Length; i++)
		{
			var _particlePair = _collection[i];
			if (_particlePair.type == _type)
			{
				_particlesPair = _particlePair;
				break;
			}
		}
		return _particlesPair;
	}
}
