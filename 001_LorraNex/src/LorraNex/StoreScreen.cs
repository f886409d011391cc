/*
 * Shows the in-app store over the lobby: Show closes the shutters behind it and fades the main
 * menu out, and Close reverses both, each with a sound; Start registers Instance and hides the
 * object.
 */
using UnityEngine;
using DigitalRuby.SoundManagerNamespace;

namespace LorraNex{
	/// <summary>
	/// In-app purchase store. ItemGem is the reward shown after a gem purchase.
	/// </summary>
	public class StoreScreen : MonoBehaviour {

		public static StoreScreen Instance;
		public TransitionalObject mainTransition;
		public GameSlyce.RewardItem ItemGem;

		void Start()
		{
			Instance = this;
			gameObject.SetActive(false);
		}

		public void Show()
		{
			SoundManagerDemo.Instance.PlaySound(4);
			Shutters.Instance.Show();
			mainTransition.TriggerTransition();
			MainMenu.Instance.Minimise();
		}

		public void Close()
		{
			Shutters.Instance.Close();
			mainTransition.TriggerFadeOut();
			// MainMenu.Show resets the screen state to Lobby only when no Photon room is joined.
			MainMenu.Instance.Show();
			SoundManagerDemo.Instance.PlaySound(3);
		}
	}
}
