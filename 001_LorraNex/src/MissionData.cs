/*
 * Plain data holder for one mission's name, id, descriptions, rewards and star count.
 */
using System;
using UnityEngine;

public class MissionData
{
	public String MissionName;
	public int IDMission;
	public String Desc;
	public String DescStar;
	public String DescStarTime;
	public int GemsReward;
	public int GoldReward;
	public int Star;
}
