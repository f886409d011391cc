/*
 * Lists the user's friends as leaderboard rows under Container. Show opens the panel over the
 * minimised main menu and draws the cached FriendList at once. It then asks the server for a fresh
 * list, and Close reverses the transitions. Start sets the static Instance and hides the object,
 * so Instance is null until that Start has run.
 */
using System.Collections.Generic;
using DEngine.Common.GameLogic;
using DigitalRuby.SoundManagerNamespace;
using LorraNex;
using UnityEngine;

/// <summary>
/// Friend list from DataManager.User.FriendList: rows of LeaderboardEntry showing level, online
/// state (timeLabel) and the room the friend is in (scoreLabel).
/// </summary>
public class FriendPanel : MonoBehaviour
{
	public static FriendPanel Instance;
	public TransitionalObject mainTransition;
	public GameObject EntryPrefab;
	public Transform Container;
	public bool isShow;
	static readonly string[] OnlineText = { "Offline", "Online", "In room" };

	void Start()
	{
		Instance = this;
		gameObject.SetActive(false);
	}

	public void Show()
	{
		isShow = true;
		SoundManagerDemo.Instance.PlaySound(4);
		Shutters.Instance.Show();
		mainTransition.TriggerTransition();
		MainMenu.Instance.Minimise();
		LoadFriend();
		// Not global (0): the answer refreshes the friend list.
		DataManager.Instance.NetworkObj.RequestUpdateRank(0, 0);
	}

	public void Close()
	{
		isShow = false;
		Shutters.Instance.Close();
		mainTransition.TriggerFadeOut();
		MainMenu.Instance.Show();
		SoundManagerDemo.Instance.PlaySound(3);
	}

	public void LoadFriend()
	{
		// Earlier rows are destroyed first, so a repeated call redraws the list instead of
		// appending to it.
		Helper.DestroyAllChild(Container);
		List<UserGameGun> friends = DataManager.Instance.User.FriendList;
		for(int i = 0; i < friends.Count; i++)
		{
			GameObject go = Instantiate(EntryPrefab);
			go.transform.SetParent(Container);
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			go.SetActive(true);
			LeaderboardEntry entry = go.GetComponent<LeaderboardEntry>();
			entry.SetData(friends[i], i + 1, friends[i].Base.Level);
			// Base.Online indexes OnlineText, so it must be 0, 1 or 2, and 2 shows "In room".
			entry.timeLabel.text = OnlineText[friends[i].Base.Online];
			entry.scoreLabel.text = friends[i].Base.RoomName;
		}
	}
}
