// Stand-in for the NGUI user-interface kit: labels, buttons, and the UI camera that turns touches
// on its widgets into OnPress and OnClick. A widget's x, y are screen pixels; nothing is drawn.
using System.Linq;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
	public Color color = Color.white;
}

// Sends functionName to target when clicked, while enabled.
public class UIButton : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (enabled)
			target.SendMessage(functionName);
	}
}

public class UICamera : MonoBehaviour
{
	static UICamera current;

	void Awake()
	{
		current = this;
	}

	void Update()
	{
		foreach (Touch touch in Input.touches)
		{
			GameObject widget = WidgetAt(touch.position);
			if (widget == null)
				continue;
			if (touch.phase == TouchPhase.Began)
				widget.Send("OnPress", true, false);
			else if (touch.phase == TouchPhase.Ended)
			{
				widget.Send("OnPress", false, false);
				widget.Send("OnClick", null, false);
			}
		}
	}

	// The active widget whose enabled collider holds the point.
	GameObject WidgetAt(Vector3 point)
	{
		return gameObject.GetComponentsInChildren<BoxCollider>().FirstOrDefault(box => box.enabled && box.Contains(point))?.gameObject;
	}

	public static bool Raycast(Vector3 inPos, out RaycastHit hit)
	{
		hit = new RaycastHit();
		return current != null && !current.gameObject.destroyed && current.WidgetAt(inPos) != null;
	}
}
