// Small working replacement for the NGUI kit: only the members that the scripts and the example call.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate(object target, MethodInfo method)
{
	public delegate void Callback();

	internal object target = target;
	internal MethodInfo method = method;

	public static void Add(List<EventDelegate> list, Callback callback) { list.Add(new EventDelegate(callback.Target, callback.Method)); }

	public static void Execute(List<EventDelegate> list)
	{
		foreach(EventDelegate d in list.ToArray()) d.method.Invoke(d.target, null);
	}

	// Stores a widget's new value and runs its listeners when it changed.
	internal static void Set<T>(ref T field, T value, List<EventDelegate> onChange)
	{
		if(!Equals(field, value)) {
			field = value;
			Execute(onChange);
		}
	}
}

public class UILabel : MonoBehaviour { public string text; }

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
	public float alpha = 1;
}

// While enabled, moves its factor over the duration and scales its object between from and to.
public class UITweener : MonoBehaviour
{
	public float duration = 1, tweenFactor;
	public Vector3 from, to = new Vector3(1, 1, 1);
	public List<EventDelegate> onFinished = new();
	int direction = 1;

	public void PlayForward() { direction = 1; enabled = true; }
	public void PlayReverse() { direction = -1; enabled = true; }

	void Update()
	{
		tweenFactor = Mathf.Clamp(tweenFactor + direction * Time.deltaTime / duration, 0, 1);
		transform.localScale = Vector3.Lerp(from, to, tweenFactor);
		if(tweenFactor == (direction + 1) / 2) {
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new();

	void OnClick() { EventDelegate.Execute(onClick); }
}

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;
	public List<EventDelegate> onChange = new();
	float mValue = 1;

	public float value { get => mValue; set { current = this; EventDelegate.Set(ref mValue, Mathf.Clamp(value, 0, 1), onChange); } }
}

public class UISlider : UIProgressBar { }

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new();
	public List<EventDelegate> onChange = new();
	string mValue;

	public string value { get => mValue; set => EventDelegate.Set(ref mValue, value, onChange); }
}

public class UIToggle : MonoBehaviour
{
	public List<EventDelegate> onChange = new();
	bool mValue;

	public bool value { get => mValue; set => EventDelegate.Set(ref mValue, value, onChange); }

	void OnClick()
	{
		if(enabled) value = !value;
	}
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200;

	/// <summary>
	/// Places every child in one row at cellWidth steps; NGUI's UIGrid also honours maxPerLine,
	/// cellHeight and sorting.
	/// </summary>
	public void Reposition()
	{
		int i = 0;
		foreach(Transform child in transform) child.localPosition = new Vector3(cellWidth * i++, 0, 0);
	}
}

public class UICenterOnChild : MonoBehaviour
{
	/// <summary>
	/// Moves the parent at once so this object sits at the grandparent's origin; NGUI's version
	/// finds the child nearest the panel centre and springs to it.
	/// </summary>
	public void Recenter() { transform.parent.localPosition = Vector3.zero - transform.localPosition; }
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject child = (GameObject)Object.Instantiate(prefab);
		child.transform.parent = parent.transform;
		return child;
	}
}
