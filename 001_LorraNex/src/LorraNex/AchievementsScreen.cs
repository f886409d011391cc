/*
 * Runs the daily quest panel. Show plays a sound, opens the shutters and transition, and minimises
 * the main menu. It then clears stale daily counters in PlayerPrefs and asks every QuestItem in
 * ListQuest to redraw. Every PlayerPrefs key starts with the player's nickname, so each account on
 * the device keeps its own counters. Close undoes the shutters and transition, brings the main
 * menu back and disables the close button until EnableButtonPresses turns it on again. Start
 * stores the static Instance and hides the object, and other code reaches the screen through that
 * Instance.
 */
using UnityEngine;
using System.Collections.Generic;
using DEngine.Unity;
using DEngine.Common;
using DEngine.Common.GameLogic;
using System;
using UnityEngine.UI;
using DigitalRuby.SoundManagerNamespace;

namespace LorraNex{
	public class AchievementsScreen : MonoBehaviour {

		public static AchievementsScreen Instance;
		public TransitionalObject mainTransition;
		public Animator closeButton;
		/// <summary>
		/// ResetAllDaily builds PlayerPrefs keys from these member names ("Get" + name), so
		/// renaming a member changes which stored key it clears.
		/// </summary>
		public enum eQuestType
		{
			eKillZombie,
			eKillBoss,
			eKillPvP,
			eKillPVE,
			ePlayPvPMatch,
			eWinPvP,
			eUnlockNewMission,
			eLevelUp,
			PurchaseItem,
			eVideoAds,
			eFinishAll
		}

		public enum ItemType
		{
			Gold,
			Gem,
			Weapon,
			Item
		}

		public List<QuestItem> ListQuest;
		public bool isShow;

		private void Start () {
			Instance = this;
			gameObject.SetActive(false);
			closeButton.enabled = false;
		}

		/// <summary>
		/// Compares the stored day string with today's local date in "yyyy/MM/dd" form. On the very
		/// first call no key exists yet, so the method only records today and leaves the counters
		/// alone.
		/// </summary>
		private void ResetAllDaily()
		{
			if(PlayerPrefs.HasKey(DataManager.Instance.User.Base.NickName + "DayLogin"))
			{
				string day = PlayerPrefs.GetString(DataManager.Instance.User.Base.NickName + "DayLogin");
				Debug.Log("quest day "  + day);
				// This is a plain string inequality, so any mismatch triggers a reset, including a
				// clock moved backwards. A device whose clock passes local midnight also resets on
				// the next Show.
				if(day != System.DateTime.Now.ToString("yyyy/MM/dd"))
				{
					Debug.Log("Reset Quest daily");
					PlayerPrefs.SetString(DataManager.Instance.User.Base.NickName + "DayLogin",System.DateTime.Now.ToString("yyyy/MM/dd"));
					PlayerPrefs.SetInt(DataManager.Instance.User.Base.NickName + "KillZombie",0);
					PlayerPrefs.SetInt(DataManager.Instance.User.Base.NickName + "KillBoss",0);
					PlayerPrefs.SetInt(DataManager.Instance.User.Base.NickName + "KillPVE",0);
					PlayerPrefs.SetInt(DataManager.Instance.User.Base.NickName + "KillPVP",0);
					PlayerPrefs.SetInt(DataManager.Instance.User.Base.NickName + "LevelUp",0);
					PlayerPrefs.SetInt(DataManager.Instance.User.Base.NickName + "PlayPVP",0);
					PlayerPrefs.SetInt(DataManager.Instance.User.Base.NickName + "UnlockMission",0);
					PlayerPrefs.SetInt(DataManager.Instance.User.Base.NickName + "WinPVP",0);
					PlayerPrefs.SetInt(DataManager.Instance.User.Base.NickName + "PurchaseItem",0);
					PlayerPrefs.SetInt(DataManager.Instance.User.Base.NickName + "Videoads",0);

					// The per-quest "Get" keys are deleted rather than set to zero, so they do not
					// exist at all afterwards.
					PlayerPrefs.DeleteKey(DataManager.Instance.User.Base.NickName + "Get"   + eQuestType.eKillBoss);
					PlayerPrefs.DeleteKey(DataManager.Instance.User.Base.NickName + "Get"   + eQuestType.eKillPVE);
					PlayerPrefs.DeleteKey(DataManager.Instance.User.Base.NickName + "Get"   + eQuestType.eKillPvP);
					PlayerPrefs.DeleteKey(DataManager.Instance.User.Base.NickName + "Get"   + eQuestType.eKillZombie);
					PlayerPrefs.DeleteKey(DataManager.Instance.User.Base.NickName + "Get"   + eQuestType.eLevelUp);
					PlayerPrefs.DeleteKey(DataManager.Instance.User.Base.NickName + "Get"   + eQuestType.ePlayPvPMatch);
					PlayerPrefs.DeleteKey(DataManager.Instance.User.Base.NickName + "Get"   + eQuestType.eUnlockNewMission);
					PlayerPrefs.DeleteKey(DataManager.Instance.User.Base.NickName + "Get"   + eQuestType.eWinPvP);
					PlayerPrefs.DeleteKey(DataManager.Instance.User.Base.NickName + "Get"   + eQuestType.PurchaseItem);
					PlayerPrefs.DeleteKey(DataManager.Instance.User.Base.NickName + "Get"   + eQuestType.eVideoAds);
				}
			}
			else
			{
				PlayerPrefs.SetString(DataManager.Instance.User.Base.NickName + "DayLogin",System.DateTime.Now.ToString("yyyy/MM/dd"));
			}
		}

		public void Show()
		{
			SoundManagerDemo.Instance.PlaySound(0);

			Shutters.Instance.Show();
			mainTransition.TriggerTransition();
			MainMenu.Instance.Minimise();

			// The reset must come before Refresh so that each QuestItem reads counters that have
			// already been zeroed when it draws.
			ResetAllDaily();
			Refresh();
		}

		public void Refresh()
		{
			foreach(QuestItem Item in ListQuest)
			{
				Item.Show();
			}
		}

		public void ViewVideoReward_click()
		{
			UnityAdsMrg.Instance.ShowAdsReward();
		}

		/// <summary>
		/// The close animator is disabled in Start and again in Close, so the button stays inert
		/// until this call enables it and plays its "Highlighted" state.
		/// </summary>
		public void EnableButtonPresses()
		{
			closeButton.enabled = true;
			closeButton.Play("Highlighted");
		}
		

		public void Close()
		{
			Shutters.Instance.Close();
			mainTransition.TriggerFadeOut();
			MainMenu.Instance.Show();

			closeButton.enabled = false;
			SoundManagerDemo.Instance.PlaySound(3);
		}


	}
}
