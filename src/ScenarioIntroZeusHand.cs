/*
 * Extends the scenario intro by setting the _LightDir vector on the water material to an intro
 * value at start and to an end value once the intro finishes.
 */
using UnityEngine;

public partial class ScenarioIntroZeusHand : ScenarioIntro
{
	public MeshRenderer m_waterRenderer;
	public Vector4 m_lightDirIntro;
	public Vector4 m_lightDirEnd;

	public override void InitializeIntro()
	{
		base.InitializeIntro();
		GameObject[] introObjects = GameObject.FindGameObjectsWithTag("IntroObject");
		for (int i = 0; i < introObjects.Length; i++)
		{
			// If several tagged objects are named Water, the last one found wins.
			if (introObjects[i].name == "Water")
			{
				this.m_waterRenderer = introObjects[i].GetComponent<MeshRenderer>();
			}
		}
		if (this.m_waterRenderer != null)
		{
			this.m_waterRenderer.material.SetVector ("_LightDir", this.m_lightDirIntro);
		}
	}

	protected override void IntroEnds()
	{
		base.IntroEnds();
		if (this.m_waterRenderer != null)
		{
			this.m_waterRenderer.material.SetVector ("_LightDir", this.m_lightDirEnd);
		}
	}
}
