/*
 * Plays the match scenes with the state the lobby leaves behind. Enter reaches the lobby,
 * disconnects, switches Photon to offline mode and creates a room (carrying PvP properties when
 * given). It then fetches the map's bundle, stores it in DataManager.AssetBunldeCached and loads
 * the scene, as the loading screen would. Other tests start from ReadyLobby and click the lobby's
 * own buttons, so the real loading path runs. Spawned waits for the local player, and Hit feeds a
 * hit box the same int array a weapon would, so kill, headshot, damage and reward counts can be
 * checked exactly. The last tests call private rule methods by reflection with chosen inputs.
 */
using System.Linq;
using LorraNex;
using TacticalAI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>The match scenes: missions, PvE, boss and PvP maps, enemies and the vehicle, entered with the state the lobby leaves.</summary>
public class MatchTests : GameTest
{
	/// <summary>
	/// Nick is the account, the prefix of the PlayerPrefs counters such as Nick + "KillZombie", and
	/// part of the room name.
	/// </summary>
	const string Nick = "tester";

	/// <summary>The lobby's state, then the scene loaded as the loading screen loads it: an offline room (PvP: a room with its mode), the map's bundle cached.</summary>
	void Enter(string scene, int mission = 0, Hashtable room = null)
	{
		ToLobby(Nick);
		// The mission number is set before the scene loads; maps without missions keep 0.
		DataManager.Instance.CurrentMission = mission;
		// The lobby's connection is dropped, and the test waits for that before switching to
		// offline mode, so offline mode starts from a disconnected state.
		PhotonNetwork.Disconnect();
		Assert.True(Host.RunUntil(() => !PhotonNetwork.connected, 5));
		PhotonNetwork.offlineMode = true;
		PhotonNetwork.CreateRoom("match" + Nick, new RoomOptions { customRoomProperties = room }, null);
		// The bundle is asked for at version 1 through the cache. Its assetBundle is handed to
		// DataManager before LoadScene.
		WWW www = WWW.LoadFromCacheOrDownload(Web.Url + "LegendOfGun/" + scene + ".android.unity3d", 1);
		Assert.True(Host.RunUntil(() => www.isDone, 10));
		DataManager.Instance.AssetBunldeCached = www.assetBundle;
		Host.LoadScene(scene);
	}

	static GamePlayControler Gp => GamePlayControler.Instance;

	PlayerNetwork Spawned()
	{
		// Waits up to 5 s for the controller, the local player and the end of any respawn wait,
		// and fails here if the player never spawns.
		Assert.True(Host.RunUntil(() => Gp != null && Gp.ourPlayer != null && !MissionSpawnManager.Instance.WaitForRespawn, 5));
		return Gp.ourPlayer;
	}

	/// <summary>A weapon's hit on a body part's hit box, at a point relative to the body (what the weapon script would call).</summary>
	static void Hit(GameObject mob, int weapon, HitBoxZombie.BodyPart part, Vector3 local = default)
	{
		// Takes the first hit box with the wanted body part and throws if the mob has none.
		HitBoxZombie box = mob.GetComponentsInChildren<HitBoxZombie>().First(b => b.bodyPart == part);
		// The array holds weapon, body part, a side slot starting at 0 that Damage fills in, and
		// the shooter's player ID. The point sits 0.3 units in front of the given local point.
		box.Damage(new[] { weapon, (int)part, 0, PhotonNetwork.player.ID }, mob.transform.TransformPoint(local + new Vector3(0, 0, 0.3f)));
	}

	[Fact]
	public void MissionWavesKillsAndCompletion()
	{
		Enter(Scenes.MissionCity, 1);
		// Mission 1 spawns the player on a team A spawn point with primary weapon 0. Round 1 of 2
		// has two zombies, not counting the car's Driver.
		PlayerNetwork me = Spawned();
		Assert.Equal("Player1(Clone)", me.name);
		Assert.Contains(Gp.PosSpawnA, p => p.position == me.transform.position);
		Assert.Equal(0, me.playerWeapons.selectedPrimary);
		Assert.Equal("Round 1/2", TextOf("WaveText"));
		Assert.Equal(2, Object.FindObjectsOfType<zombieAI>().Count(z => z.name != "Driver"));
		int kills = 0;
		Assert.True(Host.RunUntil(() =>
		{
			// Dead zombies and zombies without a hit box are skipped, so each zombie is worked on
			// once. Zombies 1, 3 and 5 take a head hit and the others a torso hit, each followed
			// by two torso hits.
			foreach (zombieAI z in Object.FindObjectsOfType<zombieAI>().Where(z => z.name != "Driver" && z.Health > 0 && z.GetComponentInChildren<HitBoxZombie>() != null))
			{
				Hit(z.gameObject, 0, kills % 2 == 0 ? HitBoxZombie.BodyPart.Head : HitBoxZombie.BodyPart.Torso);
				Hit(z.gameObject, 0, HitBoxZombie.BodyPart.Torso);
				Hit(z.gameObject, 0, HitBoxZombie.BodyPart.Torso);
				kills++;
			}
			return GameObject.Find("CompletePopup") != null;
		}, 20));
		// Five kills with head hits on the 1st, 3rd and 5th give 3 headshots. Gold is 10 plus 2
		// per headshot, so "+16"; TimeScore under ten minutes starts "00:0", and the mission
		// unlock moves to 2.
		Assert.Equal(5, Gp.CountKill);
		Assert.Equal(3, Gp.HeadShot);
		Assert.Equal("00:0", TextOf("TimeScore").Substring(0, 4));
		Assert.Equal(3, Gp.Star);
		Assert.Equal("+" + (10 + 3 * 2), TextOf("Gold"));
		Assert.Equal(2, DataManager.Instance.User.Base.MissionUnlock);
		Assert.Equal(5, PlayerPrefs.GetInt(Nick + "KillZombie"));
	}

	[Fact]
	public void DeathEndsInDefeatWithAnAdEveryFourthAndEscapeLeaves()
	{
		// CountMatch starts at 3, so this defeat is the fourth match, and the counter must go back
		// to 0.
		PlayerPrefs.SetInt("CountMatch", 3);
		Enter(Scenes.MissionCity, 2);
		PlayerNetwork me = Spawned();
		// 100 damage from source -1 kills the player. Escape on the defeat screen must return to
		// the lobby and leave the room.
		me.DealDmgZombie(100, -1);
		Assert.True(Host.RunUntil(() => GameObject.Find("Defeat") != null, 5));
		Assert.Equal(0, PlayerPrefs.GetInt("CountMatch"));
		Assert.False(GameObject.Find("CompletePopup"));
		Program.Run("key Escape");
		Assert.True(Host.RunUntil(() => Scene(Scenes.Lobby) && MainMenu.Instance != null, 5));
		Assert.False(PhotonNetwork.inRoom);
	}

	[Fact]
	public void ProtectedCivilianDeathIsDefeatAndMotorNeedsNearness()
	{
		Enter(Scenes.MissionCity, 3);
		PlayerNetwork me = Spawned();
		// Far from the motor, the drive button only shows a message. One unit from the seat,
		// UpDraft mounts it: the intro shows, the player object is hidden and the controls are
		// removed.
		Program.Run("click DriveBtn OnPointerClick");
		Assert.Equal("Go to near motor !", Object.FindObjectOfType<msgFly>().TxtMsg.text);
		me.transform.position = GameObject.Find("MotorSeat").transform.position + Vector3.right;
		Program.Run("click GamePlay UpDraft");
		Assert.NotNull(GameObject.Find("MotorIntro"));
		Assert.False(me.gameObject.activeSelf);
		Assert.Null(GameObject.Find("Controls"));
		GameObject civilian = GameObject.Find("Civilian");
		Hit(civilian, 3, HitBoxZombie.BodyPart.Head);
		// Weapon 3 on the head takes 240 / 6 = 40, leaving 60. Three more hits kill the protected
		// civilian, which must end in defeat.
		Assert.Equal(100 - 240 / 6, civilian.GetComponent<NPCAI>().Health);
		for (int i = 0; i < 3; i++) Hit(civilian, 3, HitBoxZombie.BodyPart.Head);
		Assert.True(Host.RunUntil(() => GameObject.Find("Defeat") != null, 5));
	}

	[Fact]
	public void RespawnModeCountsDownOrRespawnsForTwoGems()
	{
		Enter(Scenes.MissionFactory, 11);
		PlayerNetwork me = Spawned();
		// Mission 11 starts with primary weapon 1. After 200 damage the respawn dialog shows a
		// countdown starting at 1.
		Assert.Equal(1, me.playerWeapons.selectedPrimary);
		me.DealDmgZombie(200, -1);
		Host.RunFrames(2);
		Assert.Equal("You want to respawn now ?", TextOf("Msg"));
		Assert.StartsWith("Respawn time: 1", TextOf("Title"));
		int gems = DataManager.Instance.User.Base.Gems;
		Program.Run("click RespawnDialog OKClick");
		// Respawning now costs 2 gems and brings a new, living player object.
		Assert.Equal(gems - 2, DataManager.Instance.User.Base.Gems);
		PlayerNetwork second = Spawned();
		Assert.NotSame(me, second);
		Assert.False(second.playerKilled);

		// With only 1 gem, OK shows "Out of gems" instead. The countdown must still bring a new
		// player within 25 s, with no defeat.
		DataManager.Instance.User.Base.Gems = 1;
		second.DealDmgZombie(200, -1);
		Host.RunFrames(2);
		Program.Run("click RespawnDialog OKClick");
		Assert.Equal("Out of gems", Object.FindObjectsOfType<msgFly>().Last().TxtMsg.text);
		Assert.True(Host.RunUntil(() => Gp.ourPlayer != second && Gp.ourPlayer != null, 25));
		Assert.Null(GameObject.Find("Defeat"));
	}

	[Fact]
	public void DeadAlliesEndTheMissionInDefeat()
	{
		Enter(Scenes.MissionFactory, 12);
		Spawned();
		Host.RunFrames(2);
		// In mission 12 the ally's death alone ends the mission in defeat.
		GameObject.Find("AllySoldier").GetComponent<HealthScript>().Damage1(100);
		Assert.True(Host.RunUntil(() => GameObject.Find("Defeat") != null, 5));
	}

	[Theory]
	[InlineData(0f, 0.5f, 1)]
	[InlineData(0f, -0.5f, 2)]
	[InlineData(-0.5f, 0f, 3)]
	[InlineData(0.5f, 0f, 4)]
	public void HitBoxGivesTheSideOfTheHit(float x, float z, int side)
	{
		Enter(Scenes.MissionCity, 1);
		Spawned();
		GameObject civilian = GameObject.Find("Civilian");
		HitBoxZombie box = civilian.GetComponentsInChildren<HitBoxZombie>().First();
		// Called directly rather than through Hit, so the point has no 0.3 offset. Half a unit
		// ahead, behind, left or right of the civilian at height 1 makes Damage write side 1, 2, 3
		// or 4 into values[2].
		int[] values = { 0, 1, 0, PhotonNetwork.player.ID };
		box.Damage(values, civilian.transform.TransformPoint(new Vector3(x, 1, z)));
		Assert.Equal(side, values[2]);
	}

	/// <summary>
	/// The boss and the climber lose the same health for the same hit. Weapon 0 takes 100 on the
	/// head, 34 on the torso and 25 on the limbs. Weapon 3 takes 40 on the head, weapon 9 takes
	/// nothing, and weapon -7 takes 7 on the torso.
	/// </summary>
	[Theory]
	[InlineData(0, HitBoxZombie.BodyPart.Head, 100)]
	[InlineData(0, HitBoxZombie.BodyPart.Torso, 34)]
	[InlineData(0, HitBoxZombie.BodyPart.Limbs, 25)]
	[InlineData(3, HitBoxZombie.BodyPart.Head, 40)]
	[InlineData(9, HitBoxZombie.BodyPart.Head, 0)]
	[InlineData(-7, HitBoxZombie.BodyPart.Torso, 7)]
	public void DamageFollowsWeaponAndBodyPart(int weapon, HitBoxZombie.BodyPart part, int damage)
	{
		Enter(Scenes.BossArena);
		Spawned();
		GameObject boss = GameObject.Find("Boss"), climber = GameObject.Find("Climber");
		float boss0 = boss.GetComponent<BossHide>().Health, climber0 = climber.GetComponent<ClimberAI>().Health;
		Hit(boss, weapon, part);
		Hit(climber, weapon, part);
		Assert.Equal(boss0 - damage, boss.GetComponent<BossHide>().Health);
		Assert.Equal(climber0 - damage, climber.GetComponent<ClimberAI>().Health);
	}

	[Fact]
	public void BossHidesShowsWandersAttacksAndDiesOnce()
	{
		Enter(Scenes.BossArena);
		Spawned();
		BossHide boss = Object.FindObjectOfType<BossHide>();
		Renderer shell = boss.transform.Find("Shell").GetComponent<Renderer>();
		// The shell shows within 2 s and hides within 8 s more. The boss then moves and, within 40
		// s, goes into attack2 with the player as its target.
		Assert.True(Host.RunUntil(() => shell.enabled, 2));
		Assert.True(Host.RunUntil(() => !shell.enabled, 8));
		Vector3 start = boss.transform.position;
		Assert.True(Host.RunUntil(() => boss.transform.position != start, 6));
		Assert.True(Host.RunUntil(() => boss.State == zombieAI.eState.attack2 && boss.target == Gp.ourPlayer.transform, 40));
		// BombDmgLong leaves 970 health and brings the shell back. BombDmg with 969 still leaves
		// the boss in attack2.
		boss.BombDmgLong(PhotonNetwork.player.ID);
		Assert.Equal(970, boss.Health);
		Assert.True(shell.enabled);
		boss.BombDmg(PhotonNetwork.player.ID, 969);
		Assert.Equal(zombieAI.eState.attack2, boss.State);
		// Two finishing blows, a default BombDmg and a head hit, must still count a single kill
		// and a single BossKill, and the body must be removed within 5 s.
		boss.BombDmg(PhotonNetwork.player.ID);
		Hit(boss.gameObject, 0, HitBoxZombie.BodyPart.Head);
		Assert.Equal(zombieAI.eState.Die, boss.State);
		Assert.Equal(1, Gp.CountKill);
		Assert.Equal(1, DataManager.Instance.User.Base.BossKill);
		Assert.True(Host.RunUntil(() => boss == null, 5));
	}

	/// <summary>The climber casts its skill first (its distance is still 0); the end of its attack animation (an animation event, called here) lets it crawl and hop: one hop, though it outlasts the 1 s attack timer.</summary>
	[Fact]
	public void ClimberCastsItsSkillCrawlsHopsAndHurts()
	{
		Enter(Scenes.BossArena);
		PlayerNetwork me = Spawned();
		ClimberAI climber = Object.FindObjectOfType<ClimberAI>();
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<SkillAbilities>() != null, 3));
		SkillAbilities skill = Object.FindObjectOfType<SkillAbilities>();
		// The skill is cast on team "0" at the local player with ad 50 while the climber is in
		// attack2.
		Assert.Equal("0", skill.team);
		Assert.Same(me.gameObject, skill.destinationGameObj);
		Assert.Equal(50, skill.ad);
		Assert.Equal(zombieAI.eState.attack2, climber.State);
		climber.SkillFinish();
		Vector3 start = climber.transform.position;
		Host.RunFrames(3);
		Assert.NotEqual(start, climber.transform.position);
		// The player is put 8 units ahead and half a unit below, and jumpTime 3 lets a hop start.
		me.transform.position = climber.transform.position + new Vector3(0, -0.5f, 8);
		climber.jumpTime = 3;
		Assert.True(Host.RunUntil(() => climber.hopping, 3));
		float top = 0;
		// The peak height is tracked until the player is hurt. It must be between 3 and 3.5, and
		// the landing takes 20 health, leaving 80.
		Assert.True(Host.RunUntil(() => { top = System.Math.Max(top, climber.transform.position.y); return me.HealthGet < 100; }, 6));
		Assert.InRange(top, 3f, 3.5f);
		Assert.Equal(80, me.HealthGet);
		// A default BombDmg leaves 199. BombDmg with 299 followed by BombDmgLong kills the
		// climber, counting one kill.
		climber.BombDmg(PhotonNetwork.player.ID);
		Assert.Equal(199, climber.Health);
		climber.BombDmg(PhotonNetwork.player.ID, 299);
		climber.BombDmgLong(PhotonNetwork.player.ID);
		Assert.Equal(zombieAI.eState.Die, climber.State);
		Assert.Equal(1, Gp.CountKill);
	}

	/// <summary>Monsters wired with the legacy Animation (the climber without a hidden timer) play their clips on.</summary>
	[Fact]
	public void LegacyAnimationClipsPlayOn()
	{
		Enter(Scenes.BossArena);
		Spawned();
		BossHide boss = Object.FindObjectOfType<BossHide>();
		ClimberAI climber = Object.FindObjectOfType<ClimberAI>();
		// Clearing the Animator and adding legacy Animation components makes the scripts fall back
		// to named clips.
		boss.animator = climber.animator = null;
		boss.Anim = boss.gameObject.AddComponent<Animation>();
		climber.Anim = climber.gameObject.AddComponent<Animation>();
		boss.IdleAnim = boss.WalkAnim = climber.WalkAnim = "Walk";
		climber.AttackAnim = "Attack";
		climber.HidenTime = null;
		Host.RunSeconds(0.5f);
		// After 0.5 s the clip time is between 0.3 and 0.7, so the walk clip started once and kept
		// playing rather than restarting each frame.
		Assert.InRange(boss.Anim["Walk"].time, 0.3f, 0.7f);
		Assert.True(Host.RunUntil(() => climber.Anim.IsPlaying("Attack"), 3));
		climber.SkillFinish();
		Host.RunSeconds(0.5f);
		Assert.InRange(climber.Anim["Walk"].time, 0.3f, 0.7f);
	}

	[Fact]
	public void SpawnerMakesAClimberOnReturn()
	{
		Enter(Scenes.BossTower);
		Spawned();
		// Return makes the spawner create a second climber, aimed at the "target" object with a
		// speed from 5 to 14.
		Program.Run("key Return");
		ClimberAI made = Object.FindObjectsOfType<ClimberAI>().Single(c => c.name != "Climber");
		Assert.Same(GameObject.Find("target").transform, made.target);
		Assert.InRange(made.speed, 5, 14);
	}

	[Fact]
	public void CyborgShootsThePlayerAndDiesCountingOneKill()
	{
		Enter(Scenes.PvELab);
		PlayerNetwork me = Spawned();
		cyborgShoot cyborg = Object.FindObjectOfType<cyborgShoot>();
		Assert.True(Host.RunUntil(() => me.HealthGet < 100, 3));
		// Each cyborg shot takes 5 health. The second head hit lands on an already dead cyborg, so
		// one kill and one headshot are counted.
		Assert.Equal(95, me.HealthGet);
		Hit(cyborg.gameObject, 0, HitBoxZombie.BodyPart.Head);
		Hit(cyborg.gameObject, 0, HitBoxZombie.BodyPart.Head);
		Assert.Equal((1, 1), (Gp.CountKill, Gp.HeadShot));
		Assert.True(Host.RunUntil(() => cyborg == null, 4));
	}

	[Fact]
	public void CivilianFleesNearbyZombies()
	{
		Enter(Scenes.MissionCity, 1);
		Spawned();
		NPCAI npc = Object.FindObjectOfType<NPCAI>();
		zombieAI z = Object.FindObjectsOfType<zombieAI>().First(x => x.name != "Driver");
		// A wandering zombie one unit in front of the civilian makes it switch to run within one
		// frame and move within five frames.
		z.AIType = enumAIType.Wander;
		z.transform.position = npc.transform.position + Vector3.forward;
		Host.Frame();
		Assert.Equal(NPCAI._stateNPC.run, npc.State);
		Vector3 at = npc.transform.position;
		Host.RunFrames(5);
		Assert.NotEqual(at, npc.transform.position);
	}

	/// <summary>The lobby of a level 3 player who has finished mission 5, connected to the Photon master.</summary>
	void ReadyLobby()
	{
		// A level 3 account with MissionUnlock 6, so missions up to 5 are finished, and the test
		// waits for the Photon master connection.
		Server.Register(Nick + "@mail.com", "secret", Nick);
		Server.GetAccount(Nick).User.Base.Level = 3;
		Server.GetAccount(Nick).User.Base.MissionUnlock = 6;
		ToLobby(Nick);
		Assert.True(Host.RunUntil(() => PhotonNetwork.connected, 5));
	}

	/// <summary>
	/// Searches inactive objects too and returns the first match; it throws if there is none.
	/// </summary>
	static T Find<T>() where T : Component => Host.AllGameObjects(true).Select(g => g.GetComponent<T>()).First(c => c != null);

	static void KillAll()
	{
		// Hits every living zombieAI or cyborgShoot that has a hit box once on the head with
		// weapon 0.
		foreach (MonoBehaviour m in Object.FindObjectsOfType<MonoBehaviour>().Where(m => (m is zombieAI || m is cyborgShoot) && m.GetComponentInChildren<HitBoxZombie>()))
			if (m is zombieAI z ? z.Health > 0 : ((cyborgShoot)m).Health > 0)
				Hit(m.gameObject, 0, HitBoxZombie.BodyPart.Head);
	}

	[Fact]
	public void LoadingScreenFetchesTheBundleOnceAndOpensTheMission()
	{
		ReadyLobby();
		string bundle = "GET /LegendOfGun/Mission_City.android.unity3d";
		int fetched = Web.Requests.Count(r => r == bundle);
		Program.Run("click MissionsButton OnPointerClick");
		Program.Run("click Stage1 Stage_click");
		Program.Run("click MissionInfo Play_click");
		var seen = new System.Collections.Generic.HashSet<string>();
		// Every loading text is recorded until the mission scene and its spawn manager exist.
		bool ok = Host.RunUntil(() => { seen.Add(TextOf("LoadingSceneText") ?? ""); return Scene(Scenes.MissionCity) && MissionSpawnManager.Instance != null; }, 20);
		Assert.True(ok);
		Assert.Contains(seen, t => t.StartsWith("Loading ... "));
		Assert.Contains("Loading Complete !", seen);
		Assert.Equal(1, MissionSpawnManager.Instance.IDMission);
		// The click path fetches the city bundle at most once, and it has been fetched once in
		// total.
		Assert.InRange(Web.Requests.Count(r => r == bundle) - fetched, 0, 1);
		Assert.Equal(1, Web.Requests.Count(r => r == bundle));
		// The loading screen itself leaves Photon offline and inside a room.
		Assert.True(PhotonNetwork.offlineMode && PhotonNetwork.inRoom);
	}

	[Fact]
	public void PvEStartedFromTheLobbyCountsKillsAndGivesTheReward()
	{
		ReadyLobby();
		Program.Run("click PvEButton OnPointerClick");
		Program.Run("click PvEMap Start_Mission");
		Assert.True(Host.RunUntil(() => Scene(Scenes.PvEForest) && Gp != null && Gp.ourPlayer != null, 20));
		Assert.True(Host.RunUntil(() => { KillAll(); return GameObject.Find("BossCompleted") != null; }, 20));
		// The five PvE kills reach PlayerPrefs. Chest1 becomes 10 locally at once and on the
		// server within three frames.
		Assert.Equal(5, PlayerPrefs.GetInt(Nick + "KillPVE"));
		Assert.Equal(10, DataManager.Instance.User.Base.Chest1);
		Host.RunFrames(3);
		Assert.Equal(10, Server.GetAccount(Nick).User.Base.Chest1);
	}

	[Fact]
	public void BossStartedFromTheLobbyCountsTheBossKills()
	{
		ReadyLobby();
		Program.Run("click BossButton OnPointerClick");
		Program.Run("click BossMgr Start_Mission");
		bool ok = Host.RunUntil(() => Scene(Scenes.BossArena) && Gp != null && Gp.ourPlayer != null, 20);
		Assert.True(ok);
		// Bomb damage large enough to kill the boss and the climber gives two boss kills, in
		// PlayerPrefs and on the server.
		Object.FindObjectOfType<BossHide>().BombDmg(PhotonNetwork.player.ID, 1000);
		Object.FindObjectOfType<ClimberAI>().BombDmg(PhotonNetwork.player.ID, 300);
		Assert.True(Host.RunUntil(() => GameObject.Find("BossCompleted") != null, 10));
		Assert.Equal(2, PlayerPrefs.GetInt(Nick + "KillBoss"));
		Assert.Equal(2, Server.GetAccount(Nick).User.Base.BossKill);
		Assert.Equal(10, DataManager.Instance.User.Base.Chest1);
	}

	[Fact]
	public void PvPRoomSpawnsShowsTheWinnerUsesItemsSpectatesAndChats()
	{
		// A TDM room with a 2 s round. Roles 20, 23 and 24 are added with a count of 2 before
		// GetWeaponEquiped, so the shield, fly camera and stealth items are available.
		Enter(Scenes.PvPDust, 0, PvPRoom("TDM", 2f));
		foreach (int id in new[] { 20, 23, 24 })
		{
			var role = new DEngine.Common.GameLogic.UserRoleCL();
			role.Base.RoleId = id; role.Base.ElemID = 3; role.Base.Slot = 1; role.Attrib.Count = 2;
			DataManager.Instance.User.UserRoles.Add(role);
		}
		DataManager.Instance.GetWeaponEquiped();
		Host.RunFrames(2);
		RoomController rc = GameSettings.rc;
		// Team A and B have 4 spawn points and 8 normal points each. Both grenade spots point at
		// the same RoomController, and the player spawns on team 1 at a team A spawn point.
		Assert.Equal(new[] { 4, 4, 8, 8 }, new[] { rc.teamASpawnPoints.Count, rc.teamBSpawnPoints.Count, rc.teamANormalPoints.Count, rc.teamBNormalPoints.Count });
		Assert.All(Object.FindObjectsOfType<GrenadeSpot>(), g => Assert.Same(rc, g.rc));
		Assert.Equal(2, Object.FindObjectsOfType<GrenadeSpot>().Length);
		Assert.Equal(1, rc.ourPlayer.playerTeam);
		Assert.Contains(rc.teamASpawnPoints, p => p.position == rc.ourPlayer.transform.position);

		Program.Run("click UIPvP OpenItemMenu");
		Assert.Equal(1f, Find<UIPvP>().ItemShield.color.a);
		Program.Run("click UIPvP Shield_click");
		Program.Run("click UIPvP FlyCam_click");
		Program.Run("click UIPvP Stealth_click");
		// Each item is clicked twice. The first use takes one from its count of 2 and dims its
		// button to 0.35 alpha; the second click must leave the count at 1.
		foreach (string item in new[] { "Shield", "FlyCam", "Stealth" }) Program.Run("click UIPvP " + item + "_click");
		UIPvP ui = UIPvP.Instance;
		Assert.All(new[] { ui.ItemShield, ui.ItemFlyCam, ui.ItemStealth }, i => Assert.Equal(0.35f, i.color.a, 3));
		Assert.All(DataManager.Instance.ThirdWeaponsSet, r => Assert.Equal(1, r.Attrib.Count));
		Assert.True(rc.ourPlayer.shieldEffect.activeSelf);
		Assert.NotNull(Object.FindObjectOfType<SkillAbilities>());

		// When the round ends the counter side wins, showing its image and clip, and SoundBas
		// becomes 1.
		Assert.True(Host.RunUntil(() => GameObject.Find("ImageWin") != null, 5));
		Assert.Equal("CounterWin", ui.ImageWin.sprite.name);
		Assert.Same(rc.ctWin, rc.ZeroStrikeX.clip);
		Assert.Equal(1, rc.SoundBas);
		Program.Run("click UIPvP OpenChat_click");
		Program.Run("type ChatInput gg");
		Program.Run("click ChatSend OnPointerClick");
		Assert.Equal("gg", TextOf("ChatText"));
		PlayerNetwork me = rc.ourPlayer;
		// Spectating destroys the local player and sets the team to 0.
		Program.Run("click UIPvP Viewer_click");
		Host.Frame();
		Assert.True(me == null && rc.ourPlayer == null);
		Assert.Equal(0, GameSettings.ourTeam);
	}

	[Fact]
	public void GrenadesWinMissionOneFromTheLobbyAndTheServerKeepsIt()
	{
		ToLobby(Nick);
		Program.Run("click MissionsButton OnPointerClick");
		Program.Run("click Stage1 Stage_click");
		Program.Run("click MissionInfo Play_click");
		Assert.True(Host.RunUntil(() => Scene(Scenes.MissionCity) && Gp != null && Gp.ourPlayer != null, 20));
		zombieAI first = Object.FindObjectsOfType<zombieAI>().First(z => z.name == "Zombie(Clone)");
		// BombDmgLong leaves the first zombie at 70. Default BombDmg sent to every living zombie
		// then wins the mission: 5 kills, 3 stars and "+10", with no headshots.
		first.BombDmgLong(PhotonNetwork.player.ID);
		Assert.Equal(70, first.Health);
		Assert.True(Host.RunUntil(() =>
		{
			foreach (zombieAI z in Object.FindObjectsOfType<zombieAI>().Where(z => z.name == "Zombie(Clone)" && z.Health > 0))
				z.gameObject.SendMessage("BombDmg", PhotonNetwork.player.ID);
			return GameObject.Find("CompletePopup") != null;
		}, 30));
		Assert.Equal((5, 3, "+10"), (Gp.CountKill, Gp.Star, TextOf("Gold")));
		Program.Run("key Escape");
		Assert.True(Host.RunUntil(() => Scene(Scenes.Lobby) && MainMenu.Instance != null, 5));
		// Back in the lobby, mission 2 is unlocked and stage 1 shows three stars. The server keeps
		// the unlock, the kills and the star record.
		Program.Run("click MissionsButton OnPointerClick");
		Assert.Equal("2", TextOf("CurrentMission"));
		Assert.False(MissionMgr.Instance.ListStage[1].LockObj.activeSelf);
		Assert.Equal(3, MissionMgr.Instance.ListStage[0].Stars.Count(s => s.activeSelf));
		var account = Server.GetAccount(Nick);
		Assert.Equal((2, 5), (account.User.Base.MissionUnlock, account.User.Base.ZombieKills));
		Assert.Contains("<Star>3</Star>", account.MissionXml);
	}

	static Hashtable PvPRoom(string mode, float roundDuration) => new Hashtable { { "MapName", Scenes.PvPDust }, { "GameMode", mode }, { "RoundDuration", roundDuration } };

	[Fact]
	public void GunfightEndsAtItsRoundsAndTheServerPaysTheBet()
	{
		Hashtable room = PvPRoom("Gunfight", 1f);
		// A Gunfight with 3 rounds and a bet of 2000 gold, with a 1 s round.
		room["Rounds"] = 3; room["Gold"] = 2000;
		Enter(Scenes.PvPDust, 0, room);
		Host.RunFrames(2);
		// An enemy player with team data 2 is spawned and killed by the local player.
		PhotonNetwork.Instantiate("Player1", Vector3.zero, Quaternion.identity, 0, new object[] { 2 }).GetComponent<PlayerNetwork>().DealDmgZombie(100, PhotonNetwork.player.ID);
		// The counter score must reach 3 with the terrorist score at 0, and the match must then
		// return to the lobby.
		Assert.True(Host.RunUntil(() => TextOf("CounterScore") == "3", 20));
		Assert.Equal("0", TextOf("TerorScore"));
		Assert.True(Host.RunUntil(() => Scene(Scenes.Lobby) && MainMenu.Instance != null, 10));
		Assert.False(PhotonNetwork.inRoom);
		var b = Server.GetAccount(Nick).User.Base;
		// The server account ends with 4000 gold, one win, no losses and one enemy kill, and the
		// profile shows the same.
		Assert.Equal((4000, 1, 0, 1), (b.Gold, b.TotalWin, b.TotalLost, b.EnemyKills));
		Program.Run("click ProfileButton OnPointerClick");
		Assert.Equal((4000, "1"), (DataManager.Instance.User.Base.Gold, TextOf("InfoWins")));
	}

	[Fact]
	public void EscapeLeavesAPvPMatchShowingItsRoundTime()
	{
		Enter(Scenes.PvPDust, 0, PvPRoom("TDM", 600f));
		Host.RunSeconds(1.5f);
		// In a 600 s TDM round, 1.5 s in, the timer reads "09:59" with one counter alive and no
		// score.
		Assert.Equal(("09:59", "1", "0"), (TextOf("RoundTime"), TextOf("CounterAlive"), TextOf("CounterScore")));
		Program.Run("key Escape");
		Assert.True(Host.RunUntil(() => Scene(Scenes.Lobby) && MainMenu.Instance != null, 5));
		Assert.False(PhotonNetwork.inRoom);
	}

	[Fact]
	public void CarCarriesItsDriverAndExplodesWhenHeDies()
	{
		Enter(Scenes.MissionCity, 1);
		Spawned();
		GameObject car = GameObject.Find("EnemyCar");
		GameObject driver = GameObject.Find("Driver");
		// The driver is a child of the car's Seat. A head hit kills him, which must stop the car
		// controller within 8 s.
		Assert.Same(car.transform.Find("Seat"), driver.transform.parent);
		Hit(driver, 0, HitBoxZombie.BodyPart.Head);
		Assert.True(Host.RunUntil(() => !car.GetComponent<RCC_CarControllerV3>().enabled, 8));
		// The explosion sets maximum speed to 0, throws the crate, gives the door a Rigidbody,
		// makes the wheel 500 mass and turns the headlights off.
		Assert.Equal(0, car.GetComponent<RCC_AICarController>().maximumSpeed);
		Assert.NotEqual(Vector3.zero, car.transform.Find("Crate").GetComponent<Rigidbody>().velocity);
		Assert.NotNull(car.transform.Find("Door").GetComponent<Rigidbody>());
		Assert.Equal(500, car.transform.Find("Wheel").GetComponent<Rigidbody>().mass);
		Assert.False(car.transform.Find("Headlights").gameObject.activeSelf);

		RCC_UIController gas = GameObject.Find("GasBtn").GetComponent<RCC_UIController>();
		// Held for 0.5 s, gas input reaches 1. 0.2 s after release it is partly down, and after 3
		// more seconds it rests at 0.2 rather than 0.
		Host.PointerDown(gas);
		Host.RunSeconds(0.5f);
		Assert.Equal(1f, In(gas));
		Host.PointerUp(gas);
		Host.RunSeconds(0.2f);
		Assert.InRange(In(gas), 0.21f, 0.99f);
		Host.RunSeconds(3f);
		Assert.Equal(0.2f, In(gas), 3);
	}

	[Fact]
	public void SmallBehaviours()
	{
		Enter(Scenes.MissionCity, 1);
		PlayerNetwork me = Spawned();
		// The motor intro must turn, the gun must sway left with Mouse X, and the camera must move
		// off height 1.6 while walking.
		Transform motor = GameObject.Find("Motor").transform.Find("MotorIntro");
		motor.gameObject.SetActive(true);
		Quaternion r0 = motor.rotation;
		Transform gun = me.transform.Find("FirstPersonView/PlayerCamera/Gun"), cam = gun.parent;
		Vector3 gun0 = gun.localPosition;
		Host.SetAxis("Mouse X", 1);
		Host.SetAxis("Vertical", 1);
		Host.RunFrames(10);
		Assert.NotEqual(r0, motor.rotation);
		Assert.True(gun.localPosition.x < gun0.x);
		Assert.NotEqual(1.6f, cam.localPosition.y);
		Host.SetAxis("Vertical", 0);
		me.Counter.SetActive(true);
		// Seven and a half seconds after the counter object is shown, its tag must be "Null".
		Host.RunSeconds(7.6f);
		Assert.Equal("Null", me.Counter.tag);
		RectTransform aim = GameObject.Find("CrossHair").GetComponent<RectTransform>();
		Vector2 a0 = aim.anchoredPosition;
		// Moving the enemy car 5 units must move the crosshair on the next frame.
		GameObject.Find("EnemyCar").transform.position += new Vector3(5, 0, 0);
		Host.Frame();
		Assert.NotEqual(a0, aim.anchoredPosition);
	}

	// ---- the rules the jobs rest on ----

	static float In(RCC_UIController b) => (float)typeof(RCC_UIController).GetField("input", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(b);

	/// <summary>
	/// CheckStar is invoked directly on set counts. TimeStart is moved back by the given minutes
	/// plus one second, so the score text reads "MM:01". Gold is 10 per mission number plus 2 per
	/// headshot: mission 3 with 2 headshots gives 30 + 4 = 34, and mission 1 with 4 gives 18.
	/// </summary>
	[Theory]
	[InlineData(1, 0, 0, 0, 2, 10)]
	[InlineData(3, 5, 0, 0, 3, 30)]
	[InlineData(3, 5, 2, 0, 3, 34)]
	[InlineData(1, 0, 4, 3, 2, 18)]
	[InlineData(2, 0, 0, 2, 1, 20)]
	public void StarsAndGold(int mission, int kills, int heads, int minutes, int stars, int gold)
	{
		Enter(Scenes.MissionCity, mission);
		Spawned();
		Gp.CountKill = kills;
		Gp.HeadShot = heads;
		Gp.TimeStart = System.DateTime.Now.AddMinutes(-minutes).AddSeconds(-1);
		typeof(MissionSpawnManager).GetMethod("CheckStar", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(MissionSpawnManager.Instance, null);
		Assert.Equal(stars, Gp.Star);
		Assert.Equal(gold, Gp.GoldReward);
		Assert.Equal(string.Format("{0:00}:01", minutes), MissionSpawnManager.Instance.Completed.textTimeScore.text);
	}

	/// <summary>
	/// AIDriver is invoked directly with a target at the given angle and distance. At full driver
	/// health the speed is 36 ahead at 20 units, 20 ahead at 5 and 14 behind at 20. At health 20 it
	/// is 36 ahead at 5, 26 behind at 5 and 20 behind at 20.
	/// </summary>
	[Theory]
	[InlineData(0, 20, 100, 36)]
	[InlineData(0, 5, 100, 20)]
	[InlineData(180, 20, 100, 14)]
	[InlineData(0, 5, 20, 36)]
	[InlineData(180, 5, 20, 26)]
	[InlineData(180, 20, 20, 20)]
	public void CarSpeedFollowsTheTargetsSideAndDistance(float angle, float distance, float driverHealth, float speed)
	{
		Enter(Scenes.MissionCity, 1);
		Host.RunSeconds(1.2f);
		GameObject car = GameObject.Find("EnemyCar");
		DriverAttach da = car.GetComponent<DriverAttach>();
		da.TurretControl.targetTag = "";
		da.TurretControl.CurrentTargetTransform = new GameObject("Target").transform;
		da.TurretControl.CurrentTargetTransform.position = car.transform.position + Quaternion.Euler(0, angle, 0) * car.transform.forward * distance;
		da.DriverObj.GetComponent<zombieAI>().Health = driverHealth;
		typeof(DriverAttach).GetMethod("AIDriver", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(da, null);
		Assert.Equal(speed, car.GetComponent<RCC_AICarController>().maximumSpeed, 3);
	}

	[Fact]
	public void ButtonInputRisesWhilePressedAndFallsByGravity()
	{
		// A bare brake button rises to about 0.6 in 0.2 s of pressing and drops to 0 within 0.2 s
		// of release. Disabling it while pressed also clears its input and pressing state.
		RCC_UIController brake = new GameObject("Brake").AddComponent<RCC_UIController>();
		brake.OnPress(true);
		Host.RunSeconds(0.2f);
		Assert.Equal(0.6f, In(brake), 1);
		brake.OnPress(false);
		Host.RunSeconds(0.2f);
		Assert.Equal(0f, In(brake));
		brake.OnPress(true);
		Host.RunSeconds(0.2f);
		brake.gameObject.SetActive(false);
		Assert.Equal(0f, In(brake));
		Assert.False(brake.pressing);
	}

	[Theory]
	[InlineData(10, 3)]
	[InlineData(7, 7)]
	[InlineData(100, 1)]
	public void HelperSplitsSumToTheNumber(int number, int parts)
	{
		// Split must give exactly the requested number of parts summing to the number, and divider
		// must also sum to it.
		Assert.Equal(number, Helper.Split(number, parts).Sum());
		Assert.Equal(parts, Helper.Split(number, parts).Length);
		Assert.Equal(number, Helper.divider(number, parts).Sum());
	}

	[Theory]
	[InlineData("Enemy", "Player", true)]
	[InlineData("Enemy", "Building", false)]
	[InlineData("Player", "Building", true)]
	[InlineData("Player", "Wall", true)]
	[InlineData("Player", "torre_player", false)]
	[InlineData("Neutral", "Player", false)]
	public void HelperTagRules(string team, string tag, bool enemy)
	{
		Assert.Equal(enemy, Helper.CheckTagEnemy(team, tag));
		// Wall counts as an enemy for a Player team but is not in the list; otherwise the list and
		// the check agree.
		Assert.Equal(enemy && tag != "Wall", Helper.listTagEnemy(team).Contains(tag));
	}
}
