/*
 * Extension methods that attach and stretch UI rect transforms, copy one rect's layout onto
 * another, test identifier strings and look up sibling components. Every SetParentAndStretch
 * overload resolves both sides to a RectTransform and forwards to the
 * RectTransform-to-RectTransform overload, which does the actual reparenting and stretching. The
 * other helpers stand alone and share no state.
 */
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

namespace ExtensionMethods
{

	public static class UIExtensionMethods {
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetParentAndStretch(this Selectable child,
			Selectable parent,
			float padding = 0) { 
			child.GetComponent<RectTransform>().SetParentAndStretch(parent.GetComponent<RectTransform>(), 0);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetParentAndStretch(this Selectable child,
			Graphic parent,
			float padding = 0) { 
			child.GetComponent<RectTransform>().SetParentAndStretch(parent.rectTransform, 0);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetParentAndStretch(this Selectable child,
			RectTransform parent = null,
			float padding = 0) { 
			child.GetComponent<RectTransform>().SetParentAndStretch(parent, 0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetParentAndStretch(this Graphic child,
			Selectable parent,
			float padding = 0) { 
			child.rectTransform.SetParentAndStretch(parent.GetComponent<RectTransform>(), 0);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetParentAndStretch(this Graphic child,
			Graphic parent,
			float padding = 0) { 
			child.rectTransform.SetParentAndStretch(parent.rectTransform, padding);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetParentAndStretch(this Graphic child,
			RectTransform parent = null,
			float padding = 0) { 
			child.rectTransform.SetParentAndStretch(parent, padding);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetParentAndStretch(this UIBehaviour child,
			RectTransform parent = null,
			float padding = 0) { 
			child.GetComponent<RectTransform>().SetParentAndStretch(parent, padding);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetParentAndStretch(this RectTransform child,
			Graphic parent = null,
			float padding = 0)
		{
			SetParentAndStretch(child, parent.rectTransform, padding);
		}
		/// <summary>
		/// Anchors are set to span the whole parent, so sizeDelta becomes the amount by which the
		/// child exceeds the parent's size.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetParentAndStretch(this RectTransform child,
			RectTransform parent = null,
			float padding = 0)
		{
			// With a null parent the current parent is kept and only the stretch is applied.
			if(parent != null)
			{
				child.SetParent(parent);
			}

			child.anchoredPosition = Vector2.zero;
			child.anchorMin = Vector2.zero;
			child.anchorMax = Vector2.one;
			// For example, padding 5 gives a sizeDelta of (10,10). With a centred pivot, that puts
			// each edge 5 units outside the parent, and negative padding insets the edges instead.
			child.sizeDelta = new Vector2(padding * 2f, padding * 2f);
		}

		//문자열이 식별자가 될 수 있는 str인지 검사한다.(TextField의 InputType이 AlphaNumeric은 사용불가하기 때문에 작성된 확장 메서드)
		//1~ : 숫자로 시작할 수 없으며
		//a~zA~Z0~9_ 으로만 구성되어야한다.
		//@return[bool] : str이 식별자로 사용 가능하면 true, 아니면 false
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsValidIndentifier(this string str){
			// Null or empty input returns false before Substring is reached, so Substring never
			// throws.
			if(string.IsNullOrEmpty(str)){
				return false;
			}

			Regex regex = new Regex("^[0-9]*$");
			//받아들이는 단어의 첫번째 글자가 숫자일 시
			if(regex.IsMatch(str.Substring(0, 1))){
				return false;
			}

			regex = new Regex("^[a-zA-Z0-9_]*$");  //숫자, 일반 알파벳, _        이 외의 문자는 입력할 수 없도록하는 정규식
			// For example, "_a1" passes, and "a-b" fails on the hyphen.
			return regex.IsMatch(str);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void CloneOther(this RectTransform rect, RectTransform other)
		{
			// The rect is reparented first, so the local values copied below are read relative to
			// the same parent as the other rect.
			rect.SetParent(other.parent);
			rect.pivot = new Vector2(other.pivot.x, other.pivot.y);
			rect.anchorMin = new Vector2(other.anchorMin.x, other.anchorMin.y);
			rect.anchorMax = new Vector2(other.anchorMax.x, other.anchorMax.y);
			rect.anchoredPosition3D = new Vector3(other.anchoredPosition3D.x, other.anchoredPosition3D.y, other.anchoredPosition3D.z);
			rect.sizeDelta = new Vector2(other.sizeDelta.x, other.sizeDelta.y);
			rect.localRotation = Quaternion.Euler(other.localRotation.eulerAngles);
			rect.localScale = new Vector3(other.localScale.x, other.localScale.y, other.localScale.z);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static T GetAnotherComponent<T>(this MonoBehaviour a) {
			T[] arr = a.GetComponents<T>();
			for (int i = 0; i < arr.Length; i++) {
				var mono = arr[i] as MonoBehaviour;
				// A component of type T that is not a MonoBehaviour casts to null, which never
				// equals a, so the first such component is returned. If no component other than a
				// is found, the default value of T is returned.
				if (a != mono) {
					return arr[i];
				}
			}
			return default(T);
		}
	}
}
