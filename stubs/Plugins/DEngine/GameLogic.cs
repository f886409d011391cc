// Stand-in for the DEngine framework's game data classes (not DEngine): game objects, the user record of this game and its owned items.
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace DEngine.Common.GameLogic
{
	[JsonDerivedType(typeof(UserGameCL), "UserGameCL")]
	[JsonDerivedType(typeof(UserGameGun), "UserGameGun")]
	public abstract class GameObj
	{
		public int Id;
	}

	public class GameObjList : List<GameObj> { }

	public class UserGameCL : GameObj { }

	public class UserGameGun : GameObj
	{
		public UserGameGunBase Base = new UserGameGunBase();
		public List<UserRoleCL> UserRoles = new List<UserRoleCL>();
		public List<UserGameGun> FriendList = new List<UserGameGun>();
		public string MissionXml;
	}

	public class UserGameGunBase
	{
		public string NickName;
		public int Level, LevelRank, Gold, Gems, MissionUnlock, Avatar;
		public int ZombieKills, EnemyKills, DestroyBase, BossKill, TotalWin, TotalLost;
		// 0 offline, 1 online, 2 in the room RoomName.
		public int Online;
		public string RoomName = "";
		public int Chest1, Chest2, Chest3;
	}

	public class UserRoleCL
	{
		public UserRoleBase Base = new UserRoleBase();
		public UserRoleAttrib Attrib = new UserRoleAttrib();
	}

	public class UserRoleBase
	{
		public int RoleId, ElemID, Slot, UseTimes;
		public string UnlockTime, UnlockExprires;
	}

	public class UserRoleAttrib
	{
		// Days of use left (9999 = forever) and the stock of a counted item.
		public int TimeRequest, Count;
	}
}
