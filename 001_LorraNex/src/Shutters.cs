using UnityEngine;

/// <summary>
/// Shutter overlay of the lobby: Show closes it behind a sub-screen, Close opens it again.
/// </summary>
public class Shutters : MonoBehaviour
{
	public static Shutters Instance;
	public TransitionalObject mainTransition;

	void Start()
	{
		Instance = this;
	}

	public void Show()
	{
		mainTransition.TriggerTransition();
	}

	public void Close()
	{
		mainTransition.TriggerFadeOut();
	}
}
