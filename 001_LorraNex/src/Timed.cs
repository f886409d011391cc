using UnityEngine;

/// <summary>
/// Timed visibility of a hidden monster: Show(visible, n) turns the renderers of this object and
/// its children on or off, and n seconds later hides them again. The timer runs only while
/// StartUpdate is set (the owner of the monster sets it).
/// </summary>
public class Timed : MonoBehaviour
{
	[HideInInspector]
	public bool StartUpdate;

	float hideAt;
	bool shown;

	public void Show(bool visible, int seconds)
	{
		SetVisible(visible);
		shown = visible;
		hideAt = Time.time + seconds;
	}

	void Update()
	{
		if (StartUpdate && shown && Time.time >= hideAt)
		{
			shown = false;
			SetVisible(false);
		}
	}

	void SetVisible(bool visible)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
		{
			r.enabled = visible;
		}
	}
}
