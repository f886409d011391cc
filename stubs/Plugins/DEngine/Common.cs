// Stand-in for the DEngine framework's shared definitions (not DEngine): operation, parameter, sub-operation, error and event codes,
// the Serialization of its data classes (JSON, optionally gzip-packed) and GameZone.
using System;
using System.IO;
using System.IO.Compression;
using System.Text.Json;

namespace DEngine.Common
{
	public enum OperationCode : byte { Authenticate = 1, Do, GetZonesList, RegisterXCT, SignInXCT, CrossSend }

	public enum ErrorCode : short { NoError = 0, EmailExist, NickExist, UserNameNotExistOrPasswordNotCorret }

	public enum ParameterCode : byte
	{
		SubOperationCode = 1, Content, Content2, Content3, Value, Value2, Value3, Value4, Data, DataList, List,
		NickName, Email, Password, Mail, SignIn, VirtualServer, RoleId, X, Y, Z, ZonesList
	}

	public enum SubCode : byte
	{
		LoadBuildingEnemy = 1, LoadTown, CheckGift, Package, ConquestList, QuitBattle, RemoveLog, BattleResult, PurchaseVerify,
		UnlockedNextArena, UpdateSlotChest, OpenSlotChest, UpExpHero, UpExp, UpdateArena, FreeNPC, UpLevelCard, SetSlot,
		CreateClan, RequestClan, ViewClan, JoinClan, LeaveClan, EditClan, Invite, ChatClan,
		BattleReady, BattleStart, BattleTroopTrainingReceive, KickUser, RequestAIBattle, SpawmLog, LoadBattleById, InviteBattle,
		AcceptBattle, CreateBattle, ShareBattleResult, RequestAiPvP,
		AddFriendList, UpdateTutorial, SaveBuildTown, CreateTroopTranning, ApplyingCardOwnBarrack, FBInvite, UpdateMission,
		UpdateItemToUser, UpdateKill, UpdateRank, AddFriend, Avata, LeaveRoom
	}

	public enum EventCode : byte
	{
		NotifyInviteChallengeRoom = 1, NotifyJoinChallengeRoom, NotifyLeaveRoom, NotifyLogin, NotifyLogout, Battle, SortBattle,
		BattleReady, AddFriend, RefreshUser, StaminaCurrent, RecoverStamina, StartBattle, Do, LeaveClan, StaticBattle, UpdateRank,
		StaticTrainTroop, BattleTroopTraining
	}

	public static class Serialization
	{
		static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

		public static byte[] Save<T>(T value, bool packed)
		{
			var json = JsonSerializer.SerializeToUtf8Bytes(value, Options);
			if (!packed) return json;
			var ms = new MemoryStream();
			using (var gz = new GZipStream(ms, CompressionLevel.Fastest)) gz.Write(json, 0, json.Length);
			return ms.ToArray();
		}

		public static T Load<T>(byte[] data, bool packed)
		{
			if (data == null || data.Length == 0) return default(T);
			if (!packed) return JsonSerializer.Deserialize<T>(data, Options);
			using (var gz = new GZipStream(new MemoryStream(data), CompressionMode.Decompress)) return JsonSerializer.Deserialize<T>(gz, Options);
		}

		public static T[] LoadArray<T>(byte[] data, bool packed) => Load<T[]>(data, packed);
	}

	// One zone of the game server; the server describes each zone by its name.
	public class GameZone
	{
		public Guid ServerId { get; set; }
		public string ZoneName;

		public void InitData(string data) => ZoneName = (data ?? "").Trim();
	}
}
