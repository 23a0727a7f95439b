public partial class CurveTest
{
	/// <summary>When set, C searches b, n and h in their ranges for the curve closest to yFit.</summary>
	public bool fit;
	public float b;
	public float n;
	public float h;
	public float k;
	/// <summary>The curve starts at y0 (x = 0) and falls to 0 at x0.</summary>
	public float x0;
	public float y0;
	public float bStart;
	public float bEnd;
	public float nStart;
	public float nEnd;
	public float hStart;
	public float hEnd;
	/// <summary>The values to fit, one for each x from 0, and the weight of each in the fit.</summary>
	public float[] yFit;
	public float[] weight;
}
