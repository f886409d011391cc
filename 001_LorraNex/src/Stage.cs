using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One mission button of the stage map; its place in MissionMgr.ListStage is its mission number
/// minus one.
/// </summary>
public class Stage : MonoBehaviour
{
	public GameObject LockObj;
	public List<GameObject> Stars;
	bool unlocked;

	public void LockStage()
	{
		unlocked = false;
		LockObj.SetActive(true);
		foreach(GameObject star in Stars)
		{
			star.SetActive(false);
		}
	}

	public void ActiveStage(int stars)
	{
		unlocked = true;
		LockObj.SetActive(false);
		for(int i = 0; i < Stars.Count; i++)
		{
			Stars[i].SetActive(i < stars);
		}
	}

	public void Stage_click()
	{
		if(unlocked)
		{
			MissionInfo.Instance.Show(MissionMgr.Instance.ListStage.IndexOf(this) + 1);
		}
	}
}
