// A small replacement for the NGUI widgets that the scripts and levels use (not NGUI's code): labels,
// buttons, toggles, inputs, a popup, a grid and the event delegates they call. Clicks arrive as the
// OnClick message; nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	Callback callback;

	public EventDelegate(Callback call) { callback = call; }

	public void Execute() { callback(); }

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToList()) d.Execute();
	}
}

public class UIWidget : MonoBehaviour
{
	public float alpha = 1;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UIButton : MonoBehaviour
{
	public static UIButton current;
	public bool isEnabled = true;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (!isEnabled) return;
		current = this;
		EventDelegate.Execute(onClick);
		current = null;
	}
}

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool state;

	public bool value
	{
		get { return state; }
		set
		{
			if (state == value) return;
			state = value;
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
	}

	void OnClick() { value = !value; }
}

/// <summary>Typing sets the value and the label that shows it.</summary>
public class UIInput : MonoBehaviour
{
	public UILabel label;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string text = "";

	public string value
	{
		get { return text; }
		set
		{
			text = value;
			if (label != null) label.text = value;
			EventDelegate.Execute(onChange);
		}
	}
}

/// <summary>A click opens or closes the list.</summary>
public class UIPopupList : MonoBehaviour
{
	public bool isOpen;

	void OnClick() { isOpen = !isOpen; }
}

/// <summary>Lays its children out in a column, cellHeight apart.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellHeight = 30;

	public void Reposition()
	{
		for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).localPosition = new Vector3(0, -i * cellHeight, 0);
	}
}

/// <summary>Nothing is drawn, so there are no scroll bars to fit.</summary>
public class UIScrollView : MonoBehaviour
{
	public void UpdateScrollbars(bool recalculateBounds) { }
}

public static class NGUITools
{
	/// <summary>A copy of the prefab placed at the parent's origin, on its layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var go = (GameObject)Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}

	/// <summary>Both ends included.</summary>
	public static int RandomRange(int min, int max)
	{
		return min == max ? min : Random.Range(min, max + 1);
	}
}
