// HOST SIDE, NOT DEngine API. Stand-in for the game's DEngine server (not the real server): an in-process server registered under an
// address that keeps accounts in memory, answers zones, register and sign-in, applies what changes the user (a PvP match's result is
// answered with the user in a BattleResult event), and sends friend and rank events. The host or a test can make it send events as
// another user's action would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using DEngine.Common;
using DEngine.Common.GameLogic;
using ExitGames.Client.Photon;

namespace DEngine.Server
{
	// The server's starting values for a new account and its fixed settings, kept in this one place.
	public static class ServerDefaults
	{
		public const int Level = 1, LevelRank = 0, Gold = 2000, Gems = 20, Avatar = 1, MissionUnlock = 1;
		public const string MissionXml = "<Missions></Missions>";
		// Starting items: { RoleId, ElemID (1 primary, 2 secondary, 3 counted item), Slot (0 = not equipped), TimeRequest (days, 9999 = forever), Count }.
		public static readonly int[][] Roles = { new[] { 1, 1, 1, 9999, 0 }, new[] { 2, 2, 1, 9999, 0 } };
		public static readonly string[] Zones = { "World 1" };
		public const int RankListSize = 50;
		public const string DateFormat = "yyyy/MM/dd HH:mm:ss";
	}

	// An account: the sign-in data stays here; User is what the client receives.
	public class Account
	{
		public string Email, Password, FacebookId, Country;
		public UserGameGun User;
		public string MissionXml = ServerDefaults.MissionXml;
		public readonly List<int> Friends = new List<int>();
	}

	public class GameServer
	{
		static readonly Dictionary<string, GameServer> servers = new Dictionary<string, GameServer>();

		internal class Session
		{
			internal GameServer server;
			internal bool closed;
			internal Account account;
			internal readonly Queue<object> inbox = new Queue<object>();
		}

		readonly string address;
		readonly List<Session> sessions = new List<Session>();
		readonly Dictionary<Guid, string> zones = ServerDefaults.Zones.ToDictionary(z => Guid.NewGuid(), z => z);
		public readonly List<Account> Accounts = new List<Account>();

		GameServer(string address) { this.address = address; }

		// Starts a server at the address (an earlier one there is stopped); accounts live as long as the server object.
		public static GameServer Start(string address)
		{
			if (servers.TryGetValue(address, out var old)) old.Stop();
			return servers[address] = new GameServer(address);
		}

		public static GameServer Find(string address) => servers.TryGetValue(address ?? "", out var s) ? s : null;

		// Stops the server: every connection drops (the clients get OnDisconnect on their next frame).
		public void Stop()
		{
			DropConnections();
			if (Find(address) == this) servers.Remove(address);
		}

		internal Session Open()
		{
			var s = new Session { server = this };
			sessions.Add(s);
			return s;
		}

		public void DropConnections()
		{
			foreach (var s in sessions.ToList()) Close(s);
		}

		void Close(Session s)
		{
			s.closed = true;
			s.inbox.Clear();
			sessions.Remove(s);
			if (s.account != null && !sessions.Any(x => x.account == s.account)) NotifyLogout(s.account.User.Base.NickName);
		}

		// ---- accounts (also for the host and tests) ----
		public Account GetAccount(string nickName) => Accounts.FirstOrDefault(a => a.User.Base.NickName == nickName);
		Account ById(int id) => Accounts.FirstOrDefault(a => a.User.Id == id);

		public Account Register(string email, string password, string nickName, string facebookId = null, string country = "")
		{
			if (!string.IsNullOrEmpty(email) && Accounts.Any(a => a.Email == email)) return null;
			if (string.IsNullOrEmpty(nickName) || GetAccount(nickName) != null) return null;
			var user = new UserGameGun { Id = Accounts.Count == 0 ? 1 : Accounts.Max(a => a.User.Id) + 1 };
			var b = user.Base;
			b.NickName = nickName; b.Level = ServerDefaults.Level; b.LevelRank = ServerDefaults.LevelRank; b.Gold = ServerDefaults.Gold;
			b.Gems = ServerDefaults.Gems; b.Avatar = ServerDefaults.Avatar; b.MissionUnlock = ServerDefaults.MissionUnlock;
			foreach (var r in ServerDefaults.Roles)
				user.UserRoles.Add(NewRole(r[0], r[1], r[3], r[4], r[2]));
			var acc = new Account { Email = email, Password = password, FacebookId = facebookId == "0" ? null : facebookId, Country = country, User = user };
			Accounts.Add(acc);
			return acc;
		}

		static UserRoleCL NewRole(int roleId, int elem, int days, int count, int slot)
		{
			var role = new UserRoleCL();
			role.Base.RoleId = roleId; role.Base.ElemID = elem; role.Base.Slot = slot;
			role.Attrib.TimeRequest = days; role.Attrib.Count = count;
			role.Base.UnlockTime = DateTime.Now.ToString(ServerDefaults.DateFormat);
			if (days != 9999) role.Base.UnlockExprires = DateTime.Now.AddDays(days).ToString(ServerDefaults.DateFormat);
			return role;
		}

		// Makes friendNick a friend of nickName (one way, as the game's add-friend request does).
		public bool AddFriend(string nickName, string friendNick)
		{
			var a = GetAccount(nickName); var f = GetAccount(friendNick);
			if (a == null || f == null || a == f || a.Friends.Contains(f.User.Id)) return false;
			a.Friends.Add(f.User.Id);
			return true;
		}

		// ---- events as another user's action would send them (host and tests) ----
		public void NotifyLogin(string nickName) => FriendStatus(nickName, 1, "", EventCode.NotifyLogin);
		public void NotifyLogout(string nickName) => FriendStatus(nickName, 0, "", EventCode.NotifyLogout);
		public void NotifyLeaveRoom(string nickName) => FriendStatus(nickName, 1, "", EventCode.NotifyLeaveRoom);
		public void NotifyJoinChallengeRoom(string nickName, string roomName) => FriendStatus(nickName, 2, roomName, EventCode.NotifyJoinChallengeRoom);

		// fromNick invites toNick (who must be signed in) to a room.
		public void NotifyInviteChallengeRoom(string fromNick, string roomName, string toNick)
		{
			foreach (var s in sessions.Where(s => s.account != null && s.account.User.Base.NickName == toNick))
				SendEvent(s, EventCode.NotifyInviteChallengeRoom, ParameterCode.Content, fromNick, ParameterCode.Content2, roomName);
		}

		// Sets the user's status and tells every signed-in user who has him as a friend.
		void FriendStatus(string nickName, int online, string roomName, EventCode code)
		{
			var acc = GetAccount(nickName);
			if (acc == null) return;
			acc.User.Base.Online = online;
			acc.User.Base.RoomName = roomName;
			foreach (var s in sessions.Where(s => s.account != null && s.account.Friends.Contains(acc.User.Id)))
				if (code == EventCode.NotifyJoinChallengeRoom)
					SendEvent(s, code, ParameterCode.NickName, nickName, ParameterCode.Content, roomName);
				else
					SendEvent(s, code, ParameterCode.NickName, nickName);
		}

		static void SendEvent(Session s, EventCode code, params object[] pairs)
		{
			var e = new EventData { Code = (byte)code };
			for (int i = 0; i < pairs.Length; i += 2) e.Parameters[(byte)(ParameterCode)pairs[i]] = pairs[i + 1];
			s.inbox.Enqueue(e);
		}

		static void Respond(Session s, OperationCode op, ErrorCode error, params object[] pairs)
		{
			var r = new OperationResponse { OperationCode = (byte)op, ReturnCode = (short)error, DebugMessage = error == ErrorCode.NoError ? "" : error.ToString() };
			for (int i = 0; i < pairs.Length; i += 2) r.Parameters[(byte)(ParameterCode)pairs[i]] = pairs[i + 1];
			s.inbox.Enqueue(r);
		}

		// ---- requests ----
		internal void Handle(Session s, byte operationCode, Dictionary<byte, object> p)
		{
			var op = (OperationCode)operationCode;
			switch (op)
			{
				case OperationCode.GetZonesList:
					Respond(s, op, ErrorCode.NoError, ParameterCode.ZonesList, zones.ToDictionary(z => z.Key.ToString(), z => z.Value));
					break;
				case OperationCode.RegisterXCT:
				{
					string email = Str(p, ParameterCode.Email), nick = Str(p, ParameterCode.NickName);
					if (!string.IsNullOrEmpty(email) && Accounts.Any(a => a.Email == email)) { Respond(s, op, ErrorCode.EmailExist); break; }
					var acc = Register(email, Str(p, ParameterCode.Password), nick, Str(p, ParameterCode.Content2), Str(p, ParameterCode.Content));
					if (acc == null) Respond(s, op, ErrorCode.NickExist);
					else Respond(s, op, ErrorCode.NoError, ParameterCode.Value, acc.User.Id);
					break;
				}
				case OperationCode.SignInXCT:
					SignIn(s, p);
					break;
				case OperationCode.Do:
					if (s.account != null && p.TryGetValue((byte)ParameterCode.SubOperationCode, out var sub)) Do(s, (SubCode)sub, p);
					break;
			}
		}

		void SignIn(Session s, Dictionary<byte, object> p)
		{
			string login = Str(p, ParameterCode.Email);
			var mode = p.TryGetValue((byte)ParameterCode.SignIn, out var m) ? (int)m : 0;
			var acc = mode == 0 ? Accounts.FirstOrDefault(a => a.Email == login && a.Password == Str(p, ParameterCode.Password))
				: mode == 4 && !string.IsNullOrEmpty(login) ? Accounts.FirstOrDefault(a => a.FacebookId == login) : null;
			if (acc == null) { Respond(s, OperationCode.SignInXCT, ErrorCode.UserNameNotExistOrPasswordNotCorret); return; }
			s.account = acc;
			NotifyLogin(acc.User.Base.NickName);
			var friends = acc.Friends.Select(ById).Where(f => f != null).Select(f => f.User).ToArray();
			Respond(s, OperationCode.SignInXCT, ErrorCode.NoError, ParameterCode.Data, Serialization.Save(acc.User, true),
				ParameterCode.Content, acc.MissionXml, ParameterCode.List, Serialization.Save(friends, true));
		}

		void Do(Session s, SubCode sub, Dictionary<byte, object> p)
		{
			var acc = s.account;
			var b = acc.User.Base;
			switch (sub)
			{
				case SubCode.UpExp:
					b.Gold += Int(p, ParameterCode.Value);
					b.Gems += Int(p, ParameterCode.Value2);
					break;
				case SubCode.FreeNPC:
					AddRole(acc.User, Int(p, ParameterCode.Value), Int(p, ParameterCode.Value2), Int(p, ParameterCode.Value3), Int(p, ParameterCode.Value4));
					break;
				case SubCode.SetSlot:
				{
					var role = Role(acc.User, Int(p, ParameterCode.RoleId));
					if (role == null) break;
					int slot = Int(p, ParameterCode.Value);
					if (slot > 0 && role.Base.ElemID < 3)
						foreach (var other in acc.User.UserRoles.Where(r => r.Base.ElemID == role.Base.ElemID)) other.Base.Slot = 0;
					role.Base.Slot = slot;
					break;
				}
				case SubCode.UpdateItemToUser:
				{
					var role = Role(acc.User, Int(p, ParameterCode.Value));
					if (role == null) break;
					int used = Math.Min(Int(p, ParameterCode.Value2), role.Attrib.Count);
					role.Attrib.Count -= used;
					role.Base.UseTimes += used;
					if (role.Attrib.Count == 0) role.Base.Slot = 0;
					break;
				}
				case SubCode.UpdateKill:
					b.EnemyKills += Int(p, ParameterCode.Value);
					b.BossKill += Int(p, ParameterCode.Value2);
					b.ZombieKills += Int(p, ParameterCode.Value3);
					b.DestroyBase += Int(p, ParameterCode.Value4);
					break;
				case SubCode.UpdateMission:
				{
					int mission = (int)Num(p, ParameterCode.X), stars = (int)Num(p, ParameterCode.Y);
					if (mission >= 1)
					{
						b.MissionUnlock = Math.Max(b.MissionUnlock, mission + 1);
						acc.MissionXml = SetStars(acc.MissionXml, mission, stars);
					}
					b.ZombieKills += Int(p, ParameterCode.Value);
					b.EnemyKills += Int(p, ParameterCode.Value2);
					b.BossKill += Int(p, ParameterCode.Value3);
					b.DestroyBase += Int(p, ParameterCode.Value4);
					break;
				}
				case SubCode.BattleResult: // a PvP match's end: "Win" or "Lose", our kills, the gold won (or lost) and the mode
				{
					if (Str(p, ParameterCode.Content) == "Win") b.TotalWin++; else b.TotalLost++;
					b.EnemyKills += Int(p, ParameterCode.Value);
					b.Gold += Int(p, ParameterCode.Value2);
					SendEvent(s, EventCode.Do, ParameterCode.SubOperationCode, SubCode.BattleResult, ParameterCode.Content, Str(p, ParameterCode.Content2),
						ParameterCode.Value, Serialization.Save(acc.User, true));
					break;
				}
				case SubCode.UpdateSlotChest:
				{
					int chest = Int(p, ParameterCode.Value), n = Int(p, ParameterCode.Value2);
					if (chest == 1) b.Chest1 += n; else if (chest == 2) b.Chest2 += n; else if (chest == 3) b.Chest3 += n;
					break;
				}
				case SubCode.Avata:
					b.Avatar = Int(p, ParameterCode.Value);
					break;
				case SubCode.LoadBuildingEnemy: // this game's "I joined room Content"
					NotifyJoinChallengeRoom(b.NickName, Str(p, ParameterCode.Content));
					break;
				case SubCode.LeaveRoom:
					NotifyLeaveRoom(b.NickName);
					break;
				case SubCode.InviteBattle:
					NotifyInviteChallengeRoom(b.NickName, Str(p, ParameterCode.Content2), Str(p, ParameterCode.Content));
					break;
				case SubCode.AddFriend:
				{
					int add = Int(p, ParameterCode.Value), id = Int(p, ParameterCode.Value2);
					var friend = id >= 0 ? ById(id) : GetAccount(Str(p, ParameterCode.Content));
					if (add < 0) { if (friend != null) acc.Friends.Remove(friend.User.Id); break; }
					if (friend == null || friend == acc) SendEvent(s, EventCode.AddFriend, ParameterCode.Value, -1);
					else if (acc.Friends.Contains(friend.User.Id)) SendEvent(s, EventCode.AddFriend, ParameterCode.Value, -2);
					else
					{
						acc.Friends.Add(friend.User.Id);
						SendEvent(s, EventCode.AddFriend, ParameterCode.Value, 2, ParameterCode.Data, Serialization.Save(friend.User, true));
					}
					break;
				}
				case SubCode.UpdateRank:
				{
					int rankType = Int(p, ParameterCode.Value), global = Int(p, ParameterCode.Value2);
					var pool = global == 1 ? Accounts : acc.Friends.Select(ById).Where(f => f != null);
					Func<UserGameGun, int> key = rankType == 1 ? u => u.Base.TotalWin : rankType == 2 ? u => u.Base.BossKill : u => u.Base.Level;
					var top = pool.Select(a => a.User).OrderByDescending(key).ThenBy(u => u.Id).Take(ServerDefaults.RankListSize).ToArray();
					SendEvent(s, EventCode.UpdateRank, ParameterCode.Value, global, ParameterCode.Value2, rankType, ParameterCode.DataList, Serialization.Save(top, true));
					break;
				}
			}
		}

		static UserRoleCL Role(UserGameGun user, int roleId) => user.UserRoles.FirstOrDefault(r => r.Base.RoleId == roleId);

		// A bought item: a new role, more days (9999 = forever) for a weapon, or more stock for a counted item.
		static void AddRole(UserGameGun user, int roleId, int days, int elem, int count)
		{
			var role = Role(user, roleId);
			if (role == null) { user.UserRoles.Add(NewRole(roleId, elem, days, count, 0)); return; }
			if (role.Base.ElemID >= 3) role.Attrib.Count += count;
			else if (days == 9999) { role.Attrib.TimeRequest = 9999; role.Base.UnlockExprires = null; }
			else if (role.Attrib.TimeRequest <= 0)
			{
				role.Attrib.TimeRequest = days;
				role.Base.UnlockTime = DateTime.Now.ToString(ServerDefaults.DateFormat);
				role.Base.UnlockExprires = DateTime.Now.AddDays(days).ToString(ServerDefaults.DateFormat);
			}
			else if (role.Attrib.TimeRequest != 9999)
			{
				role.Attrib.TimeRequest += days;
				var from = DateTime.TryParse(role.Base.UnlockExprires, out var t) ? t : DateTime.Now;
				role.Base.UnlockExprires = from.AddDays(days).ToString(ServerDefaults.DateFormat);
			}
		}

		// The N-th /Missions/MissionUnlock node holds mission N's best star count.
		static string SetStars(string xml, int mission, int stars)
		{
			var doc = new XmlDocument();
			doc.LoadXml(xml);
			var nodes = doc.SelectNodes("/Missions/MissionUnlock");
			for (int i = nodes.Count; i < mission; i++)
			{
				var node = doc.CreateElement("MissionUnlock");
				node.AppendChild(doc.CreateElement("Star")).InnerText = "0";
				doc.DocumentElement.AppendChild(node);
			}
			var star = doc.SelectNodes("/Missions/MissionUnlock")[mission - 1].SelectSingleNode("Star");
			star.InnerText = Math.Max(int.Parse(star.InnerText), stars).ToString();
			return doc.OuterXml;
		}

		static string Str(Dictionary<byte, object> p, ParameterCode c) => p.TryGetValue((byte)c, out var v) ? v as string : null;
		static int Int(Dictionary<byte, object> p, ParameterCode c) => p.TryGetValue((byte)c, out var v) && v is int i ? i : 0;
		static float Num(Dictionary<byte, object> p, ParameterCode c) => p.TryGetValue((byte)c, out var v) ? Convert.ToSingle(v) : 0f;
	}
}
