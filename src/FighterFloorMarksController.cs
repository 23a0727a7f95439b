/*
 * Emits one footprint and one smoke particle at each step position, turning the footprint to the
 * walking direction, and may play a random footstep clip there.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Runtime.CompilerServices;

public partial class FighterFloorMarksController : MonoBehaviour {
	public GameObject pushMarks;
	public Color pushMarksColor;

	public Transform footPrintParticlesTransform;
	public GameObject footSmokeParticlesTransform;
	public AudioClip[] footStepClips;
	public ParticleSystem myFootPrintParticleSystem;
	public ParticleSystem mySmokeParticleSystem;
	public bool useSound;

	[MethodImpl(MethodImplOptions.NoInlining)]
	void Awake () {
		mySmokeParticleSystem = footSmokeParticlesTransform.GetComponent<ParticleSystem>();
		Scene scene = SceneManager.GetActiveScene();
		// Sound is switched off in the City scene whatever the inspector setting.
		if(scene.name == "City")
		{
			useSound = false;
		}
		myFootPrintParticleSystem = footPrintParticlesTransform.GetComponent<ParticleSystem>();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SetStep(Vector3 _position,Vector3 _forward,float _size){
		ParticleSystem.MainModule main = myFootPrintParticleSystem.main;
		float angle = 0;

		footPrintParticlesTransform.position = _position;
		main.startSize =_size;
		// Signed angle from world right to the forward vector about the up axis, converted because
		// startRotation is in radians; walking along +x gives 0.
		angle = BravoMaths.AngleSigned (Vector3.right, _forward, Vector3.up);
		angle *= Mathf.Deg2Rad;
		main.startRotation = angle;

		myFootPrintParticleSystem.Emit (1);
		mySmokeParticleSystem.Emit (1);
		if (useSound) {
			// Random.Range with ints excludes the upper bound, so any clip can be picked.
			SoundManager.Instance.Play3DSound (footStepClips[Random.Range(0, footStepClips.Length)] ,_position,Random.Range(0.8f,1.1f),SoundManager.SoundMangerAudiomixers.Interfaz);
		}
	}
}
