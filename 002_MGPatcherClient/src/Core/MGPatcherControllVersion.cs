/*
 * Drives the patcher's startup. Awake copies settings from the MGPatcherData resource and installs
 * a certificate check, and Start hands the version check to a worker thread. That thread reads the
 * installed version from a file under PATH, downloads the server's version list and works out
 * which versions are still pending. Results reach the main thread only through four bool flags,
 * which Update polls, clears and turns into status text and UnityEvent calls. LoadGame then loads
 * a resource bundle and its first scene, and destroys this object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Threading;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using MGPatcherClient;
using MGPatcherClient.ClientLanguages;
using MGPatcherClient.Core.Data;
namespace MGPatcherClient.Core
{
	/// <summary>
	/// Kept alive across scene loads by Awake and destroyed by LoadScene once the game scene has
	/// finished loading.
	/// </summary>
	[System.Serializable]
	public class MGPatcherControllVersion : MonoBehaviour
	{			
		/// <summary>
		/// Each outcome gets its own concrete UnityEvent subclass, because Unity's Inspector can
		/// only serialize a non-generic event type, so listeners can be wired in the editor.
		/// </summary>
		[System.Serializable]
		public class Server_Available : UnityEvent {}
		[System.Serializable]
		public class Server_Not_Available : UnityEvent {}
		[System.Serializable]
		public class Upgrade_Required : UnityEvent {}
		[System.Serializable]
		public class Upgrade_Not_Required : UnityEvent {}
		[System.Serializable]
		public class Error_ : UnityEvent {}
		
		public Server_Available ServerAvailable;
		public Server_Not_Available ServerNotAvailable;
		public Upgrade_Required UpgradeRequired;
		public Upgrade_Not_Required UpgradeNotRequired;
		public Error_ Error;
		
		/// <summary>
		/// Set in Awake, so if several instances exist, the one whose Awake ran last is returned.
		/// </summary>
		static MGPatcherControllVersion _instance;
        public static MGPatcherControllVersion instance
        {
            get
            {
                return _instance;
            }
        }

        string _PATH;
        public string PATH
        {
            get
            {
                return _PATH;
            }
        }

        /// <summary>
        /// The versions still to install, in server order, filled by CheckVersion; empty when
        /// nothing is pending.
        /// </summary>
        string[] versions;
        public string[] Versions
        {
            get
            {
                return versions;
            }
        }

        public string CurrentVersion
        {
            get
            {
                return currentVersion;
            }
        }

        string lastVersion;
        public string LastVersion
        {
            get
            {
                return lastVersion;
            }
        }

        public string currentVersion
        {
            get;
            set;
        }

        public string versionUrl
        {
            get;
            set;
        }

        public string patchesUrl
        {
            get;
            set;
        }

        public string gameName
        {
            get;
            set;
        }

        public string formatPatchName
        {
            get;
            set;
        }

        public bool directUpdate
        {
            get;
            set;
        }

        public int indexStartScene
        {
            get;
            set;
        }
        
        MGPatcherData mgpd;
        
		/// <summary>
		/// The settings are copied into properties before the asset is unloaded, so they outlive
		/// it. The certificate callback is assigned to the static ServicePointManager, so it
		/// applies to every HTTPS request made through it in the process, not just this object's.
		/// </summary>
		private void Awake()
		{	
			_instance = this;

            DontDestroyOnLoad(gameObject);
			_PATH = SetPath();
			Debug.Log ("set app path to " + _PATH);					
            mgpd = (MGPatcherData)Resources.Load("MGPatcherData");
			versionUrl = mgpd.versionUrl;
			patchesUrl = mgpd.patchesUrl;
			gameName = mgpd.gameName;
			directUpdate = mgpd.directUpdate;
			formatPatchName = mgpd.formatPatchName;
			indexStartScene = mgpd.indexStartScene;
			Resources.UnloadAsset (mgpd);
			mgpd = null;
			Resources.UnloadUnusedAssets();
			
			System.Net.ServicePointManager.ServerCertificateValidationCallback = MyRemoteCertificateValidationCallback;
		}
		
		/// <summary>
		/// Every file path used here, including "CurrentVersion" and the resource bundle, is built
		/// from the value returned here, so an override moves all of them.
		/// </summary>
		public virtual string SetPath()
		{				
			string path = Application.persistentDataPath;
			Debug.Log ("data path is " + path);				
			return path;
		}
		
		/// <summary>
		/// Name mismatches or a missing certificate are rejected at once. For other chain errors,
		/// each status other than RevocationStatusUnknown triggers a rebuild with online revocation
		/// checks over the whole chain and a one-minute URL timeout. Any failed rebuild gives
		/// false. A chain whose only statuses are RevocationStatusUnknown, or a connection with no
		/// errors, is accepted.
		/// </summary>
		public bool MyRemoteCertificateValidationCallback(System.Object sender,
		                                                  X509Certificate certificate,
		                                                  X509Chain chain,
		                                                  System.Net.Security.SslPolicyErrors sslPolicyErrors)
		{
			bool isOk = true;
			if ((sslPolicyErrors & (System.Net.Security.SslPolicyErrors.RemoteCertificateNameMismatch | System.Net.Security.SslPolicyErrors.RemoteCertificateNotAvailable)) != 0)
				return false;
			// If there are errors in the certificate chain,
			// look at each error to determine the cause.
			if (sslPolicyErrors != System.Net.Security.SslPolicyErrors.None) {
				for (int i = 0; i < chain.ChainStatus.Length; i++) {
					if (chain.ChainStatus[i].Status != X509ChainStatusFlags.RevocationStatusUnknown) {
						chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;
						chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
						chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan (0, 1, 0);
						chain.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;
						bool chainIsValid = chain.Build ((X509Certificate2)certificate);
						if (!chainIsValid) {
							isOk = false;
						}
					}
				}
			}
			return isOk;
		}
		
		void Start()
		{
			MGProgressPatch.instance.StatusUpdate(LanguageControll.language.CheckVersion + "...");
			// The file read and download block, so they run off the main thread; the thread
			// touches no Unity objects directly and only sets flags for Update.
			Thread th = new Thread(StartProcess);
			th.Start();
		}
		
		/// <summary>
		/// Each flag is cleared before its event fires, so a result is handled exactly once. A
		/// successful check sets both serverAv and one of the update flags, and in the same frame
		/// they fire in the order written here.
		/// </summary>
		void Update()
		{
			if (serverAv)
			{
				serverAv = false;
				ServerAvailable.Invoke();
			}
			if (serverNotAv)
			{
				serverNotAv = false;
				ServerNotAvailable.Invoke();
			}
			if (updateReq)
			{
				updateReq = false;
				MGProgressPatch.instance.StatusUpdate(LanguageControll.language.UpdateR);
				UpgradeRequired.Invoke();
			}
			if (updateNotReq)
			{
				updateNotReq = false;
				MGProgressPatch.instance.StatusUpdate(LanguageControll.language.UpdateNR);
				UpgradeNotRequired.Invoke();
			}
		}
        
        bool serverAv = false;
        bool serverNotAv = false;
        bool updateReq = false;
        bool updateNotReq = false;
		
		void StartProcess()
		{
			try
			{
				Debug.Log(PATH);
				// A failed read is reported but does not stop the download step, and
				// currentVersion keeps its previous value.
				currentVersion = MGVersionControll.LoadVersionFromFile(MGUtils.PathCombine(PATH, "CurrentVersion"));
			}
			catch(System.Exception ex)
			{
				if (MGProgressPatch.instance != null)
					MGProgressPatch.instance.ErrorText(LanguageControll.language.CurrentVersionNotFound + ex);
			}
			if (currentVersion == "")
				if (MGProgressPatch.instance != null)
					MGProgressPatch.instance.ErrorText(LanguageControll.language.CurrentVersionIsEmpty);
			
			try
			{
				string versionsString = MGDownloader.DownloadString(MGUtils.PathCombine(versionUrl, "version"));
				// serverAv is set only after CheckVersion returns, so an exception in either the
				// download or the parsing reports the server as unavailable.
				CheckVersion (versionsString);
				serverAv = true;
			}catch(System.Exception ex)
			{
				if (MGProgressPatch.instance != null)
					MGProgressPatch.instance.ErrorText(LanguageControll.language.CantDownloadVersion + ex);
				serverNotAv = true;
			}
		}
		
		/// <summary>
		/// Takes the versions listed after the installed one. For example, with the list [1.0, 1.1,
		/// 1.2] and 1.0 installed, installedIndex is 0, versions becomes [1.1, 1.2], lastVersion is
		/// 1.2 and updateReq is set. With 1.2 installed, versions is empty, lastVersion stays 1.2
		/// and updateNotReq is set.
		/// </summary>
		private void CheckVersion(string versionsString)
		{
			string[] newVersions = MGVersionControll.TranscriptVersions(versionsString);
			int installedIndex = -1;
			for(int i = 0; i < newVersions.Length; i++)
			{
				if (newVersions[i] == currentVersion)
				{
					installedIndex = i;
					// The loop keeps scanning, so if the version appears twice, the later index
					// wins.
					continue;
				}
			}
			// "start_version", or a list that does not hold the installed version, makes the whole
			// server list pending.
			if (installedIndex != -1 && currentVersion != "start_version")
			{
				if (newVersions.Length != 0)
					versions = new string[newVersions.Length - installedIndex - 1];
				int pendingIndex = 0;
				for(int i = installedIndex + 1; i < newVersions.Length; i++)
				{
					versions[pendingIndex] = newVersions[i];
					pendingIndex++;
				}
			}
			else
			{
				versions = newVersions;
			}
			if (versions.Length != 0)
			{
				lastVersion = versions[versions.Length - 1];
				updateReq = true;
			}
			else
			{
				lastVersion = currentVersion;
				updateNotReq = true;
			}
			if (MGProgressPatch.instance != null)
			{
				MGProgressPatch.instance.SetVersion(currentVersion, lastVersion);
				MGProgressPatch.instance.ProgressBar(1);
			}
		}
		
		/// <summary>
		/// Writes the same file StartProcess reads, so the next check treats this version as
		/// installed.
		/// </summary>
		public void SaveLastVersion(string version)
		{
			MGVersionControll.SaveVersionToFile(MGUtils.PathCombine(PATH, "CurrentVersion"), version);
		}
        
        public void LoadGame()
        {
			Debug.Log ("Load");
            StartCoroutine(LoadGameResources());
        }
        
        /// <summary>
        /// Progress is reported every frame while the bundle loads. The bundle is kept in
        /// gameResources because LoadScene reads its scene paths.
        /// </summary>
        IEnumerator LoadGameResources()
        {
			MGProgressPatch.instance.StatusUpdate ("Loading game resources...");
            AssetBundleCreateRequest loadRequest = AssetBundle.LoadFromFileAsync(MGUtils.PathCombine(PATH, "mgresourcefiles.mg"));
            while (!loadRequest.isDone)
            {
				if (MGProgressPatch.instance != null)
                	MGProgressPatch.instance.ProgressBar(loadRequest.progress);
                yield return null;
            }
            if (loadRequest != null)
            {
                if (loadRequest.isDone)
                {
                    gameResources = loadRequest.assetBundle;
                    if (gameResources == null)
                        Debug.Log("Failed to load mg game resource!");
                    else
                        LoadGameScene();
                }
            }
        }
        
        AssetBundle gameResources;
       
        void LoadGameScene()
        {
            StartCoroutine(LoadScene());
        }
        
        IEnumerator LoadScene()
        {
            if (gameResources != null)
            {
                string[] scenes = gameResources.GetAllScenePaths();
                // Only the first scene path in the bundle is loaded.
                AsyncOperation async = SceneManager.LoadSceneAsync(scenes[0]);
                if (MGProgressPatch.instance != null)
					MGProgressPatch.instance.StatusUpdate("Loading game...");
                if (async != null)
                {
                    while (!async.isDone)
                    {
                        if (MGProgressPatch.instance != null)
							MGProgressPatch.instance.ProgressBar(async.progress);
                        yield return null;
                    }
                    
                    // Removes the patcher object that Awake marked to survive scene loads, once
                    // the game scene is in place.
                    if (async.isDone)
                        DestroyImmediate(gameObject);
                }
            }
            else
                Debug.Log("Failed to load mg game resource!");
        }
	}
}
