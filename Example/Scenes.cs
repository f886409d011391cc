// The start's scenes: what the Unity editor's scene files hold (objects, components and the
// values set in the inspector), built in code and registered with the engine stand-in.
using System;
using MGPatcherClient.Core;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	public const string Launcher = "MGPatcher";

	/// <summary>
	/// Registers the launcher scene under the Launcher name, with BuildLauncher as the method that
	/// builds it, and then registers the game's scenes through RegisterGame.
	/// </summary>
	public static void RegisterAll()
	{
		Host.RegisterScene(Launcher, BuildLauncher);
		RegisterGame();
	}

	/// <summary>A child object holding one UI component.</summary>
	public static T Ui<T>(Transform parent, string name) where T : Component
	{
		// The RectTransform is passed to the constructor so that the UI component added below has
		// a rect transform from the start.
		GameObject go = new GameObject(name, typeof(RectTransform));
		// With worldPositionStays set to false, the child keeps its own local position and scale
		// instead of being moved to hold its world placement.
		go.transform.SetParent(parent, false);
		return go.AddComponent<T>();
	}

	static void BuildLauncher()
	{
		GameObject go = new GameObject("MGPatcher", typeof(RectTransform));
		Transform ui = go.transform;
		MGProgressPatch progress = go.AddComponent<MGProgressPatch>();
		progress.progressText = Ui<Text>(ui, "ProgressText");
		progress.statusUpdateText = Ui<Text>(ui, "StatusText");
		progress.versionText = Ui<Text>(ui, "VersionText");
		progress.errorText = Ui<Text>(ui, "ErrorText");
		progress.progressBar = Ui<Image>(ui, "ProgressBar");
		progress.languageMenu = Ui<Dropdown>(ui, "LanguageMenu");
		// Enum.GetNames returns the names ordered by their values, so each option's index in the
		// dropdown matches that name's position in Languages.
		foreach (string l in Enum.GetNames(typeof(MGPatcherClient.ClientLanguages.Languages)))
			progress.languageMenu.options.Add(new Dropdown.OptionData(l));
		progress.languageMenu.onValueChanged.AddListener(progress.OnChangeLanguage);
		Button update = Ui<Button>(ui, "UpdateButton");
		Button play = Ui<Button>(ui, "PlayButton");
		// Both buttons start hidden. The version check later shows exactly one of them, and
		// UpdateDone swaps Update for Play.
		update.gameObject.SetActive(false);
		play.gameObject.SetActive(false);
		update.onClick.AddListener(progress.OnClickUpdate);
		play.onClick.AddListener(progress.OnClickPlay);

		MGPatcherControllVersion version = go.AddComponent<MGPatcherControllVersion>();
		// Every event object is assigned before the AddListener calls below, because those calls
		// need an instance to attach to.
		version.ServerAvailable = new MGPatcherControllVersion.Server_Available();
		version.ServerNotAvailable = new MGPatcherControllVersion.Server_Not_Available();
		version.UpgradeRequired = new MGPatcherControllVersion.Upgrade_Required();
		version.UpgradeNotRequired = new MGPatcherControllVersion.Upgrade_Not_Required();
		version.Error = new MGPatcherControllVersion.Error_();
		version.UpgradeRequired.AddListener(() => update.gameObject.SetActive(true));
		version.UpgradeNotRequired.AddListener(() => play.gameObject.SetActive(true));

		MGPatcherUpdater updater = go.AddComponent<MGPatcherUpdater>();
		updater.ServerAvailable = new MGPatcherUpdater.Server_Available();
		updater.ServerNotAvailable = new MGPatcherUpdater.Server_Not_Available();
		updater.DownloadProcess = new MGPatcherUpdater.Download_Process();
		updater.UpdateDone = new MGPatcherUpdater.Update_Done();
		updater.Error = new MGPatcherUpdater.Error_();
		// When an update finishes, the Update button is hidden and the Play button is shown, so
		// the player can start the game.
		updater.UpdateDone.AddListener(() => { Debug.Log("UpdateDone"); update.gameObject.SetActive(false); play.gameObject.SetActive(true); });
	}
}
