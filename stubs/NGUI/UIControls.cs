// Stand-in for NGUI 2.x controls (no NGUI here): UISlider, UIPanel, UIGrid (lays its children out in a column),
// UIDraggablePanel, UIScrollBar, UIDragPanelContents, UICenterOnChild (with the game's own F_SetShowGroupIndex),
// UIEventListener (OnClick -> onClick) and NGUITools.AddChild.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	[SerializeField] float rawValue = 1f;

	public float sliderValue
	{
		get { return rawValue; }
		set { rawValue = Mathf.Clamp01(value); }
	}
}

public class UIPanel : MonoBehaviour { }

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	public bool repositionNow;

	void Start() { Reposition(); }

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	// A column: the n-th shown child goes to y = -n * cellHeight.
	public void Reposition()
	{
		int n = 0;
		foreach (Transform child in transform)
		{
			if (hideInactive && !child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(0f, -n * cellHeight, child.localPosition.z);
			n++;
		}
	}
}

public class UIScrollBar : MonoBehaviour
{
	[SerializeField] float mScroll;

	public float scrollValue
	{
		get { return mScroll; }
		set { mScroll = Mathf.Clamp01(value); }
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	public UIScrollBar verticalScrollBar;
}

public class UIDragPanelContents : MonoBehaviour { }

public class UICenterOnChild : MonoBehaviour
{
	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	// Moves this object so that the target child sits at its parent's origin.
	public void CenterOn(Transform target)
	{
		if (target == null) return;
		mCenteredObject = target.gameObject;
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(-target.localPosition.x, -target.localPosition.y, p.z);
	}

	// The game's addition to its copy of NGUI: centre the carousel on the child (group) at that index.
	public void F_SetShowGroupIndex(int index, bool immediate)
	{
		if (index < 0 || index >= transform.childCount) return;
		CenterOn(transform.GetChild(index));
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	void OnClick() { if (onClick != null) onClick(gameObject); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

public static class NGUITools
{
	// Instantiates the prefab under parent with local position zero and scale one.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
		}
		return go;
	}
}
