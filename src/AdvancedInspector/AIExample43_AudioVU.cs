/*
 * Multiplies every sample in Unity's audio filter buffer by gain; for example, a gain of 0.5
 * halves each sample.
 */
namespace AdvancedInspector
{
	using UnityEngine;

	// Example
	public partial class AIExample43_AudioVU : MonoBehaviour
	{
		private void OnAudioFilterRead(float[] data, int channels)
        {
            for(int i = 0; i < data.Length; i++)
			{   
                data[i] = data[i] * gain;
            }
        }
	}
}
