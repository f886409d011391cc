/*
 * Fills one leaderboard row. SetData sets the labels and avatar and keeps the user, and the Info
 * and Invite buttons then act on that stored user.
 */
using UnityEngine;
using DEngine.Unity;
using DEngine.Common;
using DEngine.Common.GameLogic;
using UnityEngine.UI;

namespace LorraNex{
	public class LeaderboardEntry : MonoBehaviour {

		public Text rankLabel;
		public Text nameLabel;
		public Text multiplierLabel;
		public Text timeLabel;
		public Text scoreLabel;
		public Image Avatar;
		private UserGameGun UserItem;
		public GameObject InfoBtn,InviteBtn;

		public void SetData(UserGameGun User,int Index,int valueRank,bool colorRank = false)
		{
			UserItem = User;
			rankLabel.text = Index.ToString();
			nameLabel.text = User.Base.NickName;
			multiplierLabel.text = valueRank.ToString();
			// Base.Avatar is used directly as an index into ResoureManager's Avatar collection, so
			// it must be within that collection's range.
			Avatar.sprite = ResoureManager.Instance.Avatar[UserItem.Base.Avatar];

			// Ranks 1, 2 and 3 are coloured yellow, blue and magenta. Any other index leaves the
			// label colour as it already was.
			if(colorRank)
			{
				if(Index == 1)
				{
					rankLabel.color = Color.yellow;
				}

				if(Index == 2)
				{
					rankLabel.color = Color.blue;
				}

				if(Index == 3)
				{
					rankLabel.color = Color.magenta;
				}
			}
		}

		public void ViewInfo()
		{
			Debug.Log("view info");
			InfoPlayer.Instance.Show(UserItem);
		}

		public void InviteRoom()
		{
			// Reads PhotonNetwork.room.Name, so the caller must already be in a room.
			DataManager.Instance.NetworkObj.SendInviteRoom(PhotonNetwork.room.Name,UserItem.Base.NickName);

			string stMsg = "Invite <color=green>" + UserItem.Base.NickName + "</color>";
			// The floating message goes over the PvP UI when UIPvP.Instance exists, and over the
			// main menu's parent otherwise.
			ResoureManager.Instance.ShowMsgTextFLy(stMsg,	 UIPvP.Instance ? UIPvP.Instance.transform : MainMenu.Instance.transform.parent, -1);
		}
	}
}
