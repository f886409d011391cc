// The match scenes (missions, PvE, boss, PvP) and the prefabs they use.
using System.Collections.Generic;
using LorraNex;
using TacticalAI;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Wave = MissionSpawnManager.Wave;
using RoleSpawn = MissionSpawnManager.RoleSpawn;

public static partial class Scenes
{
	/// <summary>
	/// Scene names shared by the lobby's mission list and choosers and by the match builders
	/// registered under them.
	/// </summary>
	public const string MissionCity = "Mission_City", MissionFactory = "Mission_Factory", PvEForest = "PvE_Forest", PvELab = "PvE_Lab",
		BossArena = "Boss_Arena", BossTower = "Boss_Tower", PvPDust = "PvP_Dust", PvPPort = "PvP_Port";
	/// <summary>The players' avatars that have a prefab "Player&lt;avatar&gt;".</summary>
	public const int Avatars = 4;
	/// <summary>The player's weapons, by the shop's ids: id, fire type, head, torso, limbs damage.</summary>
	public static readonly (int id, PlayerWeapons.FireType fire, int head, int torso, int limbs)[] PrimaryWeapons =
		{ (1, PlayerWeapons.FireType.Normal, 100, 34, 25), (3, PlayerWeapons.FireType.Normal, 120, 40, 30), (4, PlayerWeapons.FireType.Normal, 300, 150, 100), (5, PlayerWeapons.FireType.Shotgun, 240, 180, 120) },
		SecondaryWeapons = { (2, PlayerWeapons.FireType.Normal, 60, 20, 15), (6, PlayerWeapons.FireType.Normal, 90, 35, 25) },
		Grenades = { (16, PlayerWeapons.FireType.Normal, 101, 101, 101) },
		Flashes = { (17, PlayerWeapons.FireType.Normal, 0, 0, 0) };

	/// <summary>
	/// Forwards to MatchScenes.Register, which builds the shared prefabs before binding the match
	/// scenes.
	/// </summary>
	static void RegisterMatchScenes() => MatchScenes.Register();
}

/// <summary>The match scenes' builders (kept apart from the lobby's helpers in Scenes).</summary>
static class MatchScenes
{
	/// <summary>
	/// Local copies of the scene names, so the builders below can use them unqualified.
	/// </summary>
	const string MissionCity = Scenes.MissionCity, MissionFactory = Scenes.MissionFactory, PvEForest = Scenes.PvEForest, PvELab = Scenes.PvELab,
		BossArena = Scenes.BossArena, BossTower = Scenes.BossTower, PvPDust = Scenes.PvPDust, PvPPort = Scenes.PvPPort;
	/// <summary>
	/// Roots made by the build in progress, waiting for Wake to activate them together.
	/// </summary>
	static readonly List<GameObject> roots = new List<GameObject>();
	/// <summary>
	/// Enemy prefabs built once in Register and reused by every scene's waves and spawner. They are
	/// null until Register runs.
	/// </summary>
	static GameObject zombie, cyborg, climber;

	/// <summary>Layer of the enemies' bodies and hit boxes (not walked on by the climber).</summary>
	const int EnemyLayer = 9;

	/// <summary>
	/// Forwards to Scenes.Ui, so the lobby and match builders make UI children the same way.
	/// </summary>
	static T Ui<T>(Transform parent, string name) where T : Component => Scenes.Ui<T>(parent, name);

	public static void Register()
	{
		// A name's index is the integer in "Anim=i". For example, "Anim=3" selects Attack1 and
		// "Anim=5" selects Die, so reordering the array changes which state each number means.
		string[] states = { "Idle", "Run", "HitBody", "Attack1", "Attack2", "Die", "Spawn" };
		for (int i = 0; i < states.Length; i++)
			Animator.ParameterStates["Anim=" + i] = states[i];
		// The death parameter also leads to Die, and both attack states share the Attack tag.
		Animator.ParameterStates["death"] = "Die";
		Animator.StateTags["Attack1"] = Animator.StateTags["Attack2"] = "Attack";
		Animator.StateTags["Die"] = "Die";

		// Avatars 1 to 4 each get a player prefab, named Player1 to Player4.
		for (int a = 1; a <= Scenes.Avatars; a++)
			Host.RegisterPrefab("Player" + a, PlayerPrefab("Player" + a));
		// Registered before the climber below, which loads "ClimberSkill" by that name.
		Host.RegisterPrefab("ClimberSkill", SkillPrefab("ClimberSkill"));
		Host.RegisterPrefab("Rocket", SkillPrefab("Rocket"));
		// The zombie is a 100-health enemy with hit boxes and SetupBone, moving by NavMeshAgent at
		// speed 2.
		zombie = Enemy(Host.NewPrefab("Zombie"), 100).gameObject;
		zombie.AddComponent<NavMeshAgent>().speed = 2f;
		// The cyborg gets a body and cyborgShoot with its Animator, and no zombieAI.
		cyborg = Host.NewPrefab("Cyborg");
		Body(cyborg, "Enemy");
		cyborg.AddComponent<cyborgShoot>().animator = cyborg.AddComponent<Animator>();
		climber = Climber(Host.NewPrefab("Climber"));

		// City and factory missions share BuildMission, Forest and Lab share BuildPvE, and Arena
		// and Tower share BuildBoss. Both PvP maps use the same layout.
		Host.RegisterScene(MissionCity, () => BuildMission(true));
		Host.RegisterScene(MissionFactory, () => BuildMission(false));
		Host.RegisterScene(PvEForest, () => BuildPvE(false));
		Host.RegisterScene(PvELab, () => BuildPvE(true));
		Host.RegisterScene(BossArena, () => BuildBoss(false));
		Host.RegisterScene(BossTower, () => BuildBoss(true));
		Host.RegisterScene(PvPDust, BuildPvP);
		Host.RegisterScene(PvPPort, BuildPvP);
	}

	// ---- helpers ----

	/// <summary>A scene root built inactive, so its scripts wake (as in a scene file) only when the whole scene is there.</summary>
	static GameObject Root(string name, Vector3 pos = default, bool ui = false)
	{
		GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		// Deactivated before any component is added, so no Awake or OnEnable runs while the scene
		// is half built.
		go.SetActive(false);
		go.transform.position = pos;
		roots.Add(go);
		return go;
	}

	static void Wake()
	{
		// Activates every pending root in creation order, iterating over a copy, then empties the
		// list so the next build starts fresh. Every scene builder must end with this call.
		foreach (GameObject go in roots.ToArray()) go.SetActive(true);
		roots.Clear();
	}

	static GameObject Child(GameObject parent, string name, Vector3 localPos = default, bool active = true)
	{
		GameObject go = new GameObject(name);
		// false keeps localPos as given, relative to the parent.
		go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = localPos;
		go.SetActive(active);
		return go;
	}

	static T Box<T>(GameObject parent, string name, Vector3 localPos, Vector3 size) where T : Component
	{
		GameObject go = Child(parent, name, localPos);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<BoxCollider>().size = size;
		// Returns the child's component of type T. Box adds only a MeshRenderer and a BoxCollider,
		// so any other T finds nothing.
		return go.GetComponent<T>();
	}

	static AudioSource Audio(GameObject go) { AudioSource s = go.AddComponent<AudioSource>(); s.playOnAwake = false; return s; }

	static Collider[] Boxes(GameObject body, string name, float y, float height)
	{
		// Each box is 0.5 wide and 0.4 deep, centred at y with the given height. So Head spans
		// 1.55 to 1.85, Torso 0.75 to 1.55 and Limbs 0 to 0.8.
		BoxCollider c = Box<BoxCollider>(body, name, new Vector3(0, y, 0), new Vector3(0.5f, height, 0.4f));
		c.gameObject.layer = EnemyLayer;
		return new Collider[] { c };
	}

	/// <summary>An enemy body: tag, collider, renderer and the head, torso and limbs hit boxes; returns them.</summary>
	static Collider[][] Body(GameObject go, string tag, bool bone = true)
	{
		go.tag = tag;
		go.layer = EnemyLayer;
		CapsuleCollider c = go.AddComponent<CapsuleCollider>();
		c.center = new Vector3(0, 1, 0);
		// Hidden later adds a Timed to this Model child.
		Child(go, "Model").AddComponent<MeshRenderer>();
		// The array order is head, torso, limbs, and callers copy boxes[0], [1] and [2] into
		// fields in that order.
		Collider[][] boxes = { Boxes(go, "Head", 1.7f, 0.3f), Boxes(go, "Torso", 1.15f, 0.8f), Boxes(go, "Limbs", 0.4f, 0.8f) };
		// With bone false the boxes go to callers that put them in their own AI's fields: the
		// climber, the civilian and the boss.
		if (bone)
		{
			SetupBone setup = go.AddComponent<SetupBone>();
			setup.headHitBoxes = boxes[0]; setup.torsoHitBoxes = boxes[1]; setup.limbsHitBoxes = boxes[2];
		}
		return boxes;
	}

	static zombieAI Enemy(GameObject go, float health)
	{
		Body(go, "Enemy");
		zombieAI z = go.AddComponent<zombieAI>();
		// The caller sets health: 100 for zombies and 60 for the car's driver.
		z.Health = health;
		z.animator = go.AddComponent<Animator>();
		return z;
	}

	/// <summary>
	/// Turns the tuples from Scenes into WeaponSets, one per entry in the same order. For example,
	/// (5, Shotgun, 240, 180, 120) gives ID 5 with 240 head damage.
	/// </summary>
	static List<PlayerWeapons.WeaponSet> Weapons((int id, PlayerWeapons.FireType fire, int head, int torso, int limbs)[] list)
	{
		List<PlayerWeapons.WeaponSet> sets = new List<PlayerWeapons.WeaponSet>();
		foreach (var w in list)
			sets.Add(new PlayerWeapons.WeaponSet { ID = w.id, fireType = w.fire, headDamage = w.head, torsoDamage = w.torso, limbsDamage = w.limbs });
		return sets;
	}

	// ---- prefabs ----

	static GameObject PlayerPrefab(string name)
	{
		GameObject p = Host.NewPrefab(name);
		// Tagged Player and given a PhotonView.
		p.tag = "Player";
		p.AddComponent<PhotonView>();
		p.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
		PlayerWeapons w = p.AddComponent<PlayerWeapons>();
		// All four weapon lists come from Scenes, so changing a tuple there changes every avatar.
		w.primaryWeapons = Weapons(Scenes.PrimaryWeapons);
		w.secondaryWeapons = Weapons(Scenes.SecondaryWeapons);
		w.Grenade = Weapons(Scenes.Grenades);
		w.Flash = Weapons(Scenes.Flashes);
		FPSController fps = p.AddComponent<FPSController>();
		p.AddComponent<TargetScript>();
		p.AddComponent<RadarSystem>();
		PlayerNetwork n = p.AddComponent<PlayerNetwork>();
		n.playerWeapons = w;
		n.fpsController = fps;
		n.firstPersonView = Child(p, "FirstPersonView");
		// The camera sits 1.6 above the root, matching the Headbobber's midpoint set below.
		GameObject cam = Child(n.firstPersonView, "PlayerCamera", new Vector3(0, 1.6f, 0));
		n.cameraMouseLook = cam.AddComponent<Camera>();
		w.playerCamera = cam.transform;
		Headbobber bob = cam.AddComponent<Headbobber>();
		bob.controller = fps;
		bob.midpoint = 1.6f;
		// The gun model is a child of the camera, placed right, down and forward of it, so it
		// moves with the view.
		GameObject gun = Child(cam, "Gun", new Vector3(0.2f, -0.2f, 0.5f));
		gun.AddComponent<MeshRenderer>();
		gun.AddComponent<WeaponSway>();
		GameObject bodies = Child(p, "Bodies");
		// Counter and Teror are the team bodies under Bodies. Each is tagged with its own name and
		// gets a renderer and TagFire.
		n.Counter = Child(bodies, "Counter");
		n.Counter.tag = "Counter";
		n.Teror = Child(bodies, "Teror");
		n.Teror.tag = "Teror";
		foreach (GameObject b in new[] { n.Counter, n.Teror })
		{
			b.AddComponent<MeshRenderer>();
			b.AddComponent<TagFire>();
		}
		n.soldierAnimation = Child(p, "Soldier").AddComponent<SoldierAnimation>();
		n.soldierAnimation.animator = n.soldierAnimation.gameObject.AddComponent<Animator>();
		// PosSkill sits 1.5 up and 1 ahead of the player's origin.
		n.posSkill = Child(p, "PosSkill", new Vector3(0, 1.5f, 1)).transform;
		n.shieldEffect = Child(p, "Shield", default, false);
		n.shieldEffect.AddComponent<MeshRenderer>();
		return p;
	}

	static GameObject SkillPrefab(string name)
	{
		GameObject s = Host.NewPrefab(name);
		s.AddComponent<PhotonView>();
		s.AddComponent<MeshRenderer>();
		SkillAbilities a = s.AddComponent<SkillAbilities>();
		// Both skill prefabs built here get expireTime 3.
		a.expireTime = 3;
		a.buffDebuff = new SkillAbilities.BuffDebuff();
		return s;
	}

	/// <summary>A hidden monster's body parts: a Timed on each, listed in a HiddenTimeControl.</summary>
	static Timed Hidden(GameObject monster)
	{
		HiddenTimeControl control = monster.AddComponent<HiddenTimeControl>();
		control.Hiddens = new List<Timed>();
		foreach (string part in new[] { "Shell", "Claws" })
		{
			GameObject p = Child(monster, part);
			p.AddComponent<MeshRenderer>();
			control.Hiddens.Add(p.AddComponent<Timed>());
		}
		// Needs the Model child that Body makes, so Body must run first. The Timed added here is
		// returned for the AI's HidenTime and is not one of the two listed in the control.
		return monster.transform.Find("Model").gameObject.AddComponent<Timed>();
	}

	static GameObject Climber(GameObject c)
	{
		c.AddComponent<PhotonView>();
		// With bone false, ClimberAI takes the hit boxes itself.
		Collider[][] boxes = Body(c, "Enemy", false);
		Timed timed = Hidden(c);
		ClimberAI ai = c.AddComponent<ClimberAI>();
		ai.headHitBoxes = boxes[0]; ai.torsoHitBoxes = boxes[1]; ai.limbsHitBoxes = boxes[2];
		ai.HidenTime = timed;
		// This tuning is shared by the climber prefab and by the boss scene's climber, which is
		// also built by this method.
		ai.Health = 300;
		ai.speed = 2;
		ai.attackRange = 20;
		ai.attackSkillRange = 4;
		ai.damageRange = 3;
		ai.hopHeight = 3;
		ai.jumpTime = 1;
		ai.attackChance = 100;
		// As a layer mask, 1 includes only layer 0, so bodies on EnemyLayer are left out. A
		// blocking mask of 0 includes no layer.
		ai.walkingLayers = 1;
		ai.blockingLayers = 0;
		ai.raycastRangeDetection = 1.2f;
		ai.animator = c.AddComponent<Animator>();
		ai.posHead = Child(c, "PosHead", new Vector3(0, 1.7f, 0.2f)).transform;
		ai.SkillPos = Child(c, "SkillPos", new Vector3(0, 1, 1)).transform;
		ai.EffectSkilPrefab = Resources.Load("ClimberSkill") as GameObject;
		return c;
	}

	// ---- the match's common objects ----

	static Transform Floor()
	{
		// The floor box is 1 tall and centred at y −0.51, so its top is at −0.01, just under the y
		// = 0 where spawns stand.
		GameObject floor = Root("Floor", new Vector3(0, -0.51f, 0));
		floor.AddComponent<BoxCollider>().size = new Vector3(400, 1, 400);
		return floor.transform;
	}

	/// <summary>The mission HUD: controls, wave counter, head-shot banner and the respawn dialog.</summary>
	static UIGamePlay Hud(bool vehicle)
	{
		GameObject canvas = Root("UIGamePlay", default, true);
		((RectTransform)canvas.transform).sizeDelta = new Vector2(1280, 720);
		UIGamePlay ui = canvas.AddComponent<UIGamePlay>();
		// All controls go under Controls, where Vehicle later finds GasBtn by name.
		ui.ParentUIControl = Child(canvas, "Controls");
		Ui<Button>(ui.ParentUIControl.transform, "FireBtn");
		ui.WaveText = Ui<Text>(canvas.transform, "WaveText");
		ui.HeadShotBanner = Ui<Image>(canvas.transform, "HeadShot").gameObject;
		ui.HeadShotBanner.SetActive(false);
		ui.HeadShotBanner.GetComponent<Image>().sprite = new Sprite("HeadShot");
		// Only vehicle HUDs get DriveBtn and GasBtn, and Vehicle needs both. That is why
		// BuildMission passes the same flag to Hud and to its Vehicle call.
		if (vehicle)
		{
			ui.DriveBtn = Ui<Button>(ui.ParentUIControl.transform, "DriveBtn").gameObject;
			RCC_UIController gas = Ui<RCC_UIController>(ui.ParentUIControl.transform, "GasBtn");
			gas.IsGas = true;
		}
		// Unlike Scenes.Dialog, this respawn dialog wires OK and Cancel directly and has no input
		// field or lock button.
		ConfirmDialogueScreen d = Ui<ConfirmDialogueScreen>(canvas.transform, "RespawnDialog");
		d.mainTransition = d.gameObject.AddComponent<TransitionalObject>();
		d.Tittle = Ui<Text>(d.transform, "Title");
		d.Msg = Ui<Text>(d.transform, "Msg");
		d.OKBtn = Ui<Button>(d.transform, "OKBtn").gameObject;
		d.OkLabel = Ui<Text>(d.OKBtn.transform, "Label");
		d.CancelBtn = Ui<Button>(d.transform, "CancelBtn").gameObject;
		d.CancelLabel = Ui<Text>(d.CancelBtn.transform, "Label");
		d.OKBtn.GetComponent<Button>().onClick.AddListener(d.OKClick);
		d.CancelBtn.GetComponent<Button>().onClick.AddListener(d.Close);
		d.Inputs = new List<InputField>();
		ui.Dialog = d;
		return ui;
	}

	/// <summary>The match controller, its intro camera and spawn points, the mission manager and the end banners.</summary>
	static (GamePlayControler gp, MissionSpawnManager msm) Match(int id, UIGamePlay ui, params Vector3[] spawns)
	{
		GameObject go = Root("GamePlay");
		GamePlayControler gp = go.AddComponent<GamePlayControler>();
		gp.ZeroStrikeX = Audio(go);
		gp.SndStar = new AudioClip("star"); gp.KillNormalDie = new AudioClip("die"); gp.headShot = new AudioClip("headshot");
		gp.ctWin = new AudioClip("ctwin"); gp.tWin = new AudioClip("twin");
		gp.cameraIntro = Root("IntroCamera", new Vector3(0, 8, -12));
		gp.cameraIntro.AddComponent<Camera>();
		// Spawn points are children of the GamePlay root at the given positions, named SpawnPoint1
		// onward.
		gp.PosSpawnA = new List<Transform>();
		for (int i = 0; i < spawns.Length; i++)
			gp.PosSpawnA.Add(Child(go, "SpawnPoint" + (i + 1), spawns[i]).transform);
		// Random spawning is on only with two or more points. The boss scene passes one, so it is
		// off there.
		gp.SpawnRandomPoint = spawns.Length > 1;
		gp.IntroObjects = new List<GameObject>();
		// The start and defeat banners are Texts on the HUD that start hidden.
		gp.StartGO = Ui<Text>(ui.transform, "StartBanner").gameObject;
		gp.StartGO.GetComponent<Text>().text = "Start !";
		gp.StartGO.SetActive(false);
		gp.DefeatGO = Ui<Text>(ui.transform, "Defeat").gameObject;
		gp.DefeatGO.GetComponent<Text>().text = "Defeat";
		gp.DefeatGO.SetActive(false);

		GameObject m = Root("MissionSpawnManager");
		MissionSpawnManager msm = m.AddComponent<MissionSpawnManager>();
		// id is the mission number. The PvE and boss scenes pass 0.
		msm.IDMission = id;
		// Waves, protected objects and allies start empty, and the scene builders fill them.
		msm.ListWave = new List<Wave>();
		msm.ListProtect = new List<GameObject>();
		msm.ListAlly = new List<GameObject>();
		// The completion popup has three star images and starts hidden, and the boss victory text
		// also starts hidden.
		CompletePopup done = Ui<CompletePopup>(ui.transform, "CompletePopup");
		done.textTimeScore = Ui<Text>(done.transform, "TimeScore");
		done.textGold = Ui<Text>(done.transform, "Gold");
		done.Stars = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			done.Stars[i] = Ui<Image>(done.transform, "Star" + (i + 1)).gameObject;
			done.Stars[i].GetComponent<Image>().sprite = new Sprite("Star");
		}
		done.gameObject.SetActive(false);
		msm.Completed = done;
		msm.BossCompleted = Ui<Text>(ui.transform, "BossCompleted").gameObject;
		msm.BossCompleted.GetComponent<Text>().text = "Victory";
		msm.BossCompleted.SetActive(false);
		return (gp, msm);
	}

	static Wave MakeWave(int id, GameObject spawnParent, GameObject prefab, float timeSpawn, params Vector3[] at)
	{
		// Each position becomes a RoleSpawn point under spawnParent, named Spawn<id>_<n> with n
		// counting from 0 within this call. All points share the prefab and timeSpawn.
		Wave w = new Wave { WaveID = id, ListSpawn = new List<RoleSpawn>() };
		foreach (Vector3 p in at)
			w.ListSpawn.Add(new RoleSpawn { RolePrefab = prefab, PosSpawn = Child(spawnParent, "Spawn" + id + "_" + w.ListSpawn.Count, p).transform, timeSpawn = timeSpawn });
		return w;
	}

	// ---- scenes ----

	/// <summary>A mission scene; its mission number is the one the player started (DataManager.CurrentMission).</summary>
	static void BuildMission(bool city)
	{
		// Without DataManager, or with CurrentMission at 0 or less, the city uses 1 and the
		// factory 11. These are the first values ListSceneMission gives each scene.
		int id = DataManager.Instance != null && DataManager.Instance.CurrentMission > 0 ? DataManager.Instance.CurrentMission : city ? 1 : 11;
		Floor();
		UIGamePlay ui = Hud(city);
		var (gp, msm) = Match(id, ui, new Vector3(0, 0, 0), new Vector3(2, 0, 0));
		GameObject spawns = Root("MobSpawns");
		// Wave 0 has two zombies at time 0 and a third with timeSpawn 5, merged in from a second
		// MakeWave call. Wave 1 adds two more.
		Wave first = MakeWave(0, spawns, zombie, 0, new Vector3(-10, 0, 20), new Vector3(10, 0, 20));
		first.ListSpawn.AddRange(MakeWave(0, spawns, zombie, 5, new Vector3(0, 0, 25)).ListSpawn);
		msm.ListWave.Add(first);
		msm.ListWave.Add(MakeWave(1, spawns, zombie, 0, new Vector3(-15, 0, 25), new Vector3(15, 0, 25)));
		msm.MinuteStar = 2;
		msm.RequireKillStar = 5;
		msm.RequireHeadShot = 2;
		// The city adds a civilian to protect and the vehicles. The factory instead turns on
		// respawn and adds an allied soldier.
		if (city)
		{
			GameObject civilian = Root("Civilian", new Vector3(4, 0, 4));
			// Tagged Untagged and built without SetupBone, so the civilian is not an Enemy, and
			// NPCAI takes its hit boxes.
			Collider[][] boxes = Body(civilian, "Untagged", false);
			NPCAI npc = civilian.AddComponent<NPCAI>();
			npc.Health = 100;
			npc.headHitBoxes = boxes[0]; npc.torsoHitBoxes = boxes[1]; npc.limbsHitBoxes = boxes[2];
			npc.animator = civilian.AddComponent<Animator>();
			npc.Agent = civilian.AddComponent<NavMeshAgent>();
			// The flee centre is its own root, 10 behind the origin, with a radius of 8.
			npc.RandomPointCenter = Root("FleeCenter", new Vector3(0, 0, -10)).transform;
			npc.RadiusFlee = 8;
			msm.ListProtect.Add(civilian);
			Vehicle(gp, ui);
		}
		else
		{
			msm.RespawnMode = true;
			msm.SupportAlly = true;
			// PrimaryWeapons[1] is the tuple with id 3, so the factory's mission gun is shop item
			// 3.
			msm.GunMission = Scenes.PrimaryWeapons[1].id;
			GameObject ally = Root("AllySoldier", new Vector3(-3, 0, 2));
			ally.tag = "Untagged";
			ally.AddComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
			ally.AddComponent<MeshRenderer>();
			ally.AddComponent<TargetScript>().myTeamID = 1;
			ally.AddComponent<HealthScript>();
			ally.AddComponent<BaseScript>().myIdleBehaviour = BaseScript.IdleBehaviour.Wander;
			msm.ListAlly.Add(ally);
		}
		GameObject barrel = Root("Barrel", new Vector3(-4, 0.5f, 6));
		barrel.AddComponent<BoxCollider>();
		barrel.AddComponent<MeshRenderer>();
		// Every mission gets a 50-health barrel.
		barrel.AddComponent<HealthObj>().Health = 50;
		Wake();
	}

	/// <summary>The motorbike the player may ride (UpDraft) and an enemy car driven by a zombie, with its turret and wreck.</summary>
	static void Vehicle(GamePlayControler gp, UIGamePlay ui)
	{
		GameObject motor = Root("Motor", new Vector3(0, 0, -10));
		motor.AddComponent<MeshRenderer>();
		// The player is shown at the motorbike seat, 0.8 above the bike.
		gp.PosShowPlayer = Child(motor, "MotorSeat", new Vector3(0, 0.8f, 0)).transform;
		// The intro rider starts hidden and is listed in IntroObjects.
		GameObject intro = Child(motor, "MotorIntro", default, false);
		Child(intro, "Rider").AddComponent<MeshRenderer>();
		intro.AddComponent<AutoRotate>();
		gp.IntroObjects.Add(intro);
		// DriveBtn exists only in a vehicle HUD, and it calls UpDraft.
		ui.DriveBtn.GetComponent<Button>().onClick.AddListener(gp.UpDraft);

		GameObject car = Root("EnemyCar", new Vector3(20, 0.75f, 10));
		car.AddComponent<BoxCollider>().size = new Vector3(2, 1.5f, 4);
		Rigidbody body = car.AddComponent<Rigidbody>();
		body.mass = 1200;
		RCC_CarControllerV3 drive = car.AddComponent<RCC_CarControllerV3>();
		// The enemy car gets a fixed steer input of 0.5 and an AI top speed of 20.
		drive.steerInput = 0.5f;
		car.AddComponent<RCC_AICarController>().maximumSpeed = 20;
		// The HUD's gas button is pointed at the enemy car's controller.
		ui.ParentUIControl.transform.Find("GasBtn").GetComponent<RCC_UIController>().controllerMobile = drive;
		GameObject seat = Child(car, "Seat", new Vector3(0, 0.2f, 0));
		GameObject turret = Child(car, "Turret", new Vector3(0, 1, -1));
		turret.AddComponent<MeshRenderer>();
		// DriverAttach links the seat, the driver position, the turret and the zombie driver,
		// which is built as a separate root.
		DriverAttach da = car.AddComponent<DriverAttach>();
		da.ParentDriver = seat;
		da.PosSpawn = Child(car, "DriverPos", new Vector3(-0.4f, 0.3f, 0.5f));
		da.TurretControl = turret.AddComponent<WSP_TurretController>();
		da.ListObjAttach = new List<GameObject> { turret };
		da.CanFlee = da.CanFollowToDestroy = true;
		zombieAI driver = Enemy(Root("Driver", new Vector3(26, 0, 10)), 60);
		driver.attackRange = 0;
		da.DriverObj = driver.gameObject;
		ExplosionObj ex = car.AddComponent<ExplosionObj>();
		// ExplosionObj starts disabled, with the car, a door and a wheel in ExploGos and the
		// headlights in DisableGO.
		ex.enabled = false;
		ex.Power = 4000;
		ex.r = 6;
		ex.Obj = new List<GameObject>();
		ex.ExploGos = new List<GameObject> { car, Child(car, "Door", new Vector3(1, 0, 0)), Child(car, "Wheel", new Vector3(1, -0.5f, 1.5f)) };
		ex.DisableGO = new List<GameObject> { Child(car, "Headlights", new Vector3(0, 0, 2)) };
		GameObject crate = Child(car, "Crate", new Vector3(0, 1.25f, -1.5f));
		crate.AddComponent<BoxCollider>();
		crate.AddComponent<Rigidbody>().mass = 20;

		// The crosshair targets the car's transform, using the intro camera and the HUD canvas's
		// RectTransform.
		CrossHairSearch aim = Ui<CrossHairSearch>(ui.transform, "CrossHair");
		aim.gameObject.AddComponent<Image>().sprite = new Sprite("CrossHair");
		aim.Target = car.transform;
		aim.Cam = gp.cameraIntro.GetComponent<Camera>();
		aim.CanvasTranform = ui.GetComponent<RectTransform>();
		aim.RectTranform = aim.GetComponent<RectTransform>();
	}

	/// <summary>A PvE map: waves of mobs that wander, fought as a mission with the PvE reward.</summary>
	static void BuildPvE(bool cyborgs)
	{
		Floor();
		UIGamePlay ui = Hud(false);
		// PvE reuses the mission manager with id 0 and sets IsBossMode and EnemyWander.
		var (_, msm) = Match(0, ui, new Vector3(0, 0, 0), new Vector3(0, 0, 3));
		msm.IsBossMode = true;
		msm.EnemyWander = true;
		GameObject spawns = Root("MobSpawns");
		msm.ListWave.Add(MakeWave(0, spawns, zombie, 0, new Vector3(-8, 0, 15), new Vector3(8, 0, 15)));
		msm.ListWave.Add(MakeWave(1, spawns, zombie, 0, new Vector3(0, 0, 20), new Vector3(12, 0, 18), new Vector3(-12, 0, 18)));
		// Lab adds one cyborg to wave 0, so wave 0 has three enemies there and two in Forest.
		if (cyborgs)
			msm.ListWave[0].ListSpawn.AddRange(MakeWave(0, spawns, cyborg, 0, new Vector3(0, 0, 18)).ListSpawn);
		Wake();
	}

	/// <summary>A boss map: the hiding boss and a climber; the tower also has a climber spawner (Return).</summary>
	static void BuildBoss(bool tower)
	{
		Floor();
		UIGamePlay ui = Hud(false);
		var (_, msm) = Match(0, ui, new Vector3(0, 0, 0));
		msm.IsBossMode = true;

		// The boss uses the climber's pieces: a body without SetupBone, the hidden parts and a
		// Timed for HidenTime.
		GameObject boss = Root("Boss", new Vector3(0, 0, 25));
		boss.AddComponent<PhotonView>();
		Collider[][] boxes = Body(boss, "Enemy", false);
		Timed timed = Hidden(boss);
		BossHide b = boss.AddComponent<BossHide>();
		b.headHitBoxes = boxes[0]; b.torsoHitBoxes = boxes[1]; b.limbsHitBoxes = boxes[2];
		b.HidenTime = timed;
		b.Health = 1000;
		b.MinTimeVisible = 3; b.MaxTimeVisible = 6; b.MinTimeInvisible = 2; b.MaxTimeInvisible = 4;
		b.TimeCheckAttack = 4;
		b.AttackRate = 50;
		b.TimeNewPath = 5;
		b.RotationSpeed = 3;
		b.animator = boss.AddComponent<Animator>();
		b.Agent = boss.AddComponent<NavMeshAgent>();
		b.Agent.speed = 3;
		b.PosSwitchTo = new List<Transform>();
		b.PosSkill = Child(boss, "PosSkill", new Vector3(0, 1, 2)).transform;
		// The boss's skill prefab is the same ClimberSkill the climber loads.
		b.SkillPrefab = Resources.Load("ClimberSkill") as GameObject;
		// The boss and the climber reach the mission manager through ListMobs, not through waves.
		msm.ListMobs.Add(boss);

		msm.ListMobs.Add(Climber(Root("Climber", new Vector3(10, 0.5f, 15))));
		if (tower)
		{
			// The tower adds a root named "target" at the origin and a SimpleSpawner of the
			// climber prefab built in Register.
			Root("target", new Vector3(0, 0, 0));
			Root("ClimberSpawner", new Vector3(-10, 0, 15)).AddComponent<SimpleSpawner>().prefab = climber;
		}
		Wake();
	}

	/// <summary>A PvP map: the reference points that InitGamePlay turns into the room controller, spawn lists and grenade spots; the HUD.</summary>
	static void BuildPvP()
	{
		Floor();
		GameObject refs = Root("_ReferencePoints");
		Child(refs, "WelcomeCamera", new Vector3(0, 10, -20)).AddComponent<Camera>();
		GameObject nades = Child(refs, "Hegrenades");
		Child(nades, "Hegrenade1", new Vector3(-5, 0, 0));
		Child(nades, "Hegrenade2", new Vector3(5, 0, 0));
		GameObject spawns = Child(refs, "SpawnPoints");
		GameObject normal = Child(refs, "SpawnPointsNormal");
		// Four spawn points per team, at x −20 and 20 and z 3, 6, 9 and 12.
		for (int i = 1; i <= 4; i++)
		{
			Child(spawns, "TeamASpawn" + i, new Vector3(-20, 0, i * 3));
			Child(spawns, "TeamBSpawn" + i, new Vector3(20, 0, i * 3));
		}
		// Eight normal points per team, at x −25 and 25 and z 2 to 16 in steps of 2.
		for (int i = 1; i <= 8; i++)
		{
			Child(normal, "TeamANormal" + i, new Vector3(-25, 0, i * 2));
			Child(normal, "TeamBNormal" + i, new Vector3(25, 0, i * 2));
		}

		// The room controller is a prefab, not a root. It holds the win sounds, the match chat and
		// a PhotonView, and InitGamePlay receives it as roomControllerPrefab.
		GameObject rcPrefab = Host.NewPrefab("RoomController");
		RoomController rc = rcPrefab.AddComponent<RoomController>();
		rc.ZeroStrikeX = Audio(rcPrefab);
		rc.ctWin = new AudioClip("ctwin");
		rc.tWin = new AudioClip("twin");
		rc.mc = rcPrefab.AddComponent<MatchChat>();
		rcPrefab.AddComponent<PhotonView>();
		rc.mc.ChatWindow = Child(rcPrefab, "ChatWindow", default, false);
		// The chat from Scenes.Chat sits under a hidden ChatWindow, and its ChatSend button gets
		// its listener only after Wake.
		rc.mc.Chat = Scenes.Chat(rc.mc.ChatWindow.transform);
		Ui<Button>(rc.mc.Chat.transform, "ChatSend");
		GameObject spotPrefab = Host.NewPrefab("GrenadeSpot");
		spotPrefab.AddComponent<GrenadeSpot>();
		InitGamePlay init = Root("InitGamePlay").AddComponent<InitGamePlay>();
		init.roomControllerPrefab = rcPrefab;
		init.GrenadeSpotPrefab = spotPrefab;

		// The PvP HUD has a hidden item menu and a hidden win image with both team sprites. Its
		// viewer, item and chat buttons are wired to UIPvP.
		GameObject canvas = Root("UIPvP", default, true);
		UIPvP ui = canvas.AddComponent<UIPvP>();
		ui.MenuItemPanel = Child(canvas, "MenuItemPanel", default, false);
		ui.ItemShield = Ui<Image>(ui.MenuItemPanel.transform, "ItemShield");
		ui.ItemFlyCam = Ui<Image>(ui.MenuItemPanel.transform, "ItemFlyCam");
		ui.ItemStealth = Ui<Image>(ui.MenuItemPanel.transform, "ItemStealth");
		ui.ImageWin = Ui<Image>(canvas.transform, "ImageWin");
		ui.ImageWin.gameObject.SetActive(false);
		ui.CTWinSprite = new Sprite("CounterWin");
		ui.TerriotWinSprite = new Sprite("TerroristWin");
		ui.ViewerBtn = Ui<Button>(canvas.transform, "ViewerBtn").gameObject;
		ui.ViewerBtn.GetComponent<Button>().onClick.AddListener(ui.Viewer_click);
		Ui<Button>(canvas.transform, "ItemBtn").onClick.AddListener(ui.OpenItemMenu);
		Ui<Button>(canvas.transform, "ChatBtn").onClick.AddListener(ui.OpenChat_click);
		RectTransform round = Ui<RectTransform>(canvas.transform, "RoundHow");
		ui.roundTimeText = Ui<Text>(round, "RoundTime");
		ui.roundCounterText = Ui<Text>(round, "CounterAlive");
		ui.roundCounterScoreText = Ui<Text>(round, "CounterScore");
		ui.roundTerorScoreText = Ui<Text>(round, "TerorScore");
		ui.roundTerorText = Ui<Text>(round, "TerorAlive");
		// Activation comes before the chat wiring below, which reads the chat through
		// GameSettings.
		Wake();
		// The send button of the chat in the room controller InitGamePlay made, wired as in the prefab.
		MatchChat mc = GameSettings.rc.mc;
		mc.Chat.transform.Find("ChatSend").GetComponent<Button>().onClick.AddListener(mc.Send_click);
	}
}
