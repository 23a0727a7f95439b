using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Graphic))]
public partial class UIScrollSnapItem : MonoBehaviour
{
	private void Awake()
	{
		this.image = base.GetComponent<Graphic>();
	}

	/// <summary>
	/// The curves are sampled by the world-space x offset from centerLine. Alpha can reach 1.25,
	/// and Color does not clamp it here. The RGB is forced to white.
	/// </summary>
	private void LateUpdate()
	{
		Vector3 position = this.centerLine.transform.position;
		float num = position.x - base.transform.position.x;
		float num2 = this.scaleCurve.Evaluate(num);
		float t = this.alphaCurve.Evaluate(num);
		float d = Mathf.Lerp(this.minScale, this.maxScale, num2);
		float a = Mathf.Lerp(0f, 1.25f, t);
		base.transform.localScale = Vector3.one * d;
		this.image.color = new Color(1f, 1f, 1f, a);
	}
}
