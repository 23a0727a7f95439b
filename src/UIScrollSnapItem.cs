/*
 * Scales and fades this graphic every frame by its horizontal offset from centerLine. The offset
 * goes through two curves, which map into minScale–maxScale and alpha 0–1.25, and the color is
 * reset to white.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Graphic))]
public partial class UIScrollSnapItem : MonoBehaviour
{
	private void Awake()
	{
		this.image = base.GetComponent<Graphic>();
	}

	private void LateUpdate()
	{
		float offset = this.centerLine.transform.position.x - base.transform.position.x;
		float scaleFactor = this.scaleCurve.Evaluate(offset);
		float alphaFactor = this.alphaCurve.Evaluate(offset);
		float scale = Mathf.Lerp(this.minScale, this.maxScale, scaleFactor);
		float alpha = Mathf.Lerp(0f, 1.25f, alphaFactor);
		base.transform.localScale = Vector3.one * scale;
		this.image.color = new Color(1f, 1f, 1f, alpha);
	}
}
