using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loop Scroller에 들어가는 아이템
/// </summary>
public class UILoopedScrollerItem : UIScrollerItem
{
	/// <summary>
	/// Assigned in the Inspector.
	/// </summary>
	[SerializeField]
	private RawImage rawImage;

	/// <summary>
	/// 생성시
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public UILoopedScrollerItem ()
	{
		
	}

	/// <summary>
	/// 셋업
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void Setup ()
	{
		// Only runs the base setup; this item adds nothing here.
		base.Setup ();
	}

	/// <summary>
	/// 인덱스 변경
	/// </summary>
	/// <param name="index">변경된 인덱스</param>
	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override void OnIndexChanged (int index)
	{
		// Index changes are handled entirely by the base item.
		base.OnIndexChanged (index);
	}
}
