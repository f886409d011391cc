/*
 * Shows three rank lists, each as LeaderboardEntry rows in its own container. Show draws whatever
 * DataManager already holds, then requests all three lists from the server. LoadRank redraws from
 * DataManager whenever it is called again. FillRank does the shared work and takes a selector for
 * the number each row shows.
 */
using System;
using System.Collections.Generic;
using DEngine.Common.GameLogic;
using DigitalRuby.SoundManagerNamespace;
using LorraNex;
using UnityEngine;

/// <summary>
/// Leaderboards: top level, top PvP and top boss lists, each into its own container. The lists
/// arrive in NetControl's UpdateRank event, which calls LoadRank.
/// </summary>
public class LeaderboardsScreen : MonoBehaviour
{
	public static LeaderboardsScreen Instance;
	public TransitionalObject mainTransition;
	public GameObject EntryPrefab;
	public Transform ContainerLevel, ContainerPvP, ContainerBoss;
	public bool isShow;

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
		LoadRank();
		// Rank types 0 level, 1 PvP, 2 boss; 1 = global.
		for(int i = 0; i < 3; i++)
		{
			DataManager.Instance.NetworkObj.RequestUpdateRank(i, 1);
		}
	}

	public void Close()
	{
		isShow = false;
		Shutters.Instance.Close();
		mainTransition.TriggerFadeOut();
		MainMenu.Instance.Show();
		SoundManagerDemo.Instance.PlaySound(3);
	}

	public void LoadRank()
	{
		// Each row shows the level for the level list, total wins for PvP and boss kills for the
		// boss list, with the last two cast to int.
		FillRank(ContainerLevel, DataManager.Instance.ListTopLevel, u => u.Base.Level);
		FillRank(ContainerPvP, DataManager.Instance.ListTopPvP, u => (int)u.Base.TotalWin);
		FillRank(ContainerBoss, DataManager.Instance.ListTopBoss, u => (int)u.Base.BossKill);
	}

	void FillRank(Transform container, List<UserGameGun> users, Func<UserGameGun, int> value)
	{
		// Old rows go first, so each reload replaces the list instead of duplicating it. A row's
		// rank is its list position plus one.
		Helper.DestroyAllChild(container);
		for(int i = 0; i < users.Count; i++)
		{
			GameObject go = Instantiate(EntryPrefab);
			go.transform.SetParent(container);
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			go.SetActive(true);
			go.GetComponent<LeaderboardEntry>().SetData(users[i], i + 1, value(users[i]), true);
		}
	}
}
