using System.Collections.Generic;
using DEngine.Common.GameLogic;
using UnityEngine;
using UnityEngine.UI;

namespace LorraNex{
	/// <summary>
	/// The lobby's main menu: its button panel, the header (avatar, nick, level), the 3-D weapon
	/// previews and the loading screen that loads a scene whose bundle is cached.
	/// </summary>
	public class MainMenu : MonoBehaviour {

		public static MainMenu Instance;
		public TransitionalObject mainTransition;
		public Image Avatar;
		public Text NickName;
		public Text Level;
		public List<ItemWeapon> ListWeapon;
		public LoadingScene LoadingScreen;

		void Awake()
		{
			Instance = this;
		}

		void Start()
		{
			// The shop's equip and the mission screen read the equipped weapons.
			DataManager.Instance.GetWeaponEquiped();
			LoadAvatar(DataManager.Instance.User);
			DataManager.Instance.ScreenState = DataManager.eScreenState.Lobby;
		}

		public void Show()
		{
			// Back in the lobby. A screen's Close that runs as its match's room is made (PVEMap, ConquestBossMgr)
			// keeps that screen's state for the match.
			if(!PhotonNetwork.inRoom)
				DataManager.Instance.ScreenState = DataManager.eScreenState.Lobby;
			mainTransition.TriggerTransition();
		}

		public void Minimise()
		{
			mainTransition.TriggerFadeOut();
		}

		public void LoadAvatar(UserGameGun user)
		{
			Avatar.sprite = ResoureManager.Instance.Avatar[user.Base.Avatar];
			NickName.text = user.Base.NickName;
			Level.text = user.Base.Level.ToString();
		}

		/// <summary>
		/// OK of the invite dialog (NetControl) reaches this by SendMessage.
		/// </summary>
		public void JoinInvite()
		{
			RoomListSearch.Instance.Show();
			StartCoroutine(RoomListSearch.Instance.JoinByName(DataManager.Instance.RoomNameInvite));
		}
	}
}
