/*
 * Downloads a scene's asset bundle, cached by the pack version listed in DataManager, then loads
 * that scene asynchronously while updating a label and a slider. StartLoad shows the object and
 * runs LoadThread, which stores the bundle in DataManager before loading the scene. When waiting
 * for all players, the scene is held back, the local player's "Finish" custom property is set, and
 * the scene appears only once ActiveScene is called. A download error hides the object and ends
 * the load.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

public class LoadingScene : Photon.MonoBehaviour
{
    public UnityEngine.UI.Text TextLoad;
    public UnityEngine.UI.Slider slider;

    public string SceneName;

    private AsyncOperation async;

    /// <summary>
    /// Set in Awake, so it points at the most recently awakened instance.
    /// </summary>
    public static LoadingScene Instance;

    private bool WaitAllPlayer;

    private bool SendFinish;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Hidden until StartLoad turns it on; Instance is already set by Awake.
        this.gameObject.SetActive(false);
    }

    public void StartLoad(string sceneName, bool waitAllPlayer = false)
    {
        this.gameObject.SetActive(true);
        WaitAllPlayer = waitAllPlayer;
        SendFinish = false;
        gameObject.SetActive(true);
        SceneName = sceneName;
        StartCoroutine(LoadThread());
    }

    IEnumerator LoadThread()
    {
        var Pack = DataManager.Instance.listPack.Where(p => p.Name == SceneName).FirstOrDefault();

        Debug.Log("load ");
        var www=WWW.LoadFromCacheOrDownload("http://" + DataManager.Instance.ServerAddress + "/LegendOfGun/" + Pack.Name + ".android.unity3d",Pack.Version);
        while (!www.isDone)
        {
            yield return null;
        }
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            gameObject.SetActive(false);
            yield break;
        }
        DataManager.Instance.AssetBunldeCached = www.assetBundle;
        www.Dispose();

        async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(SceneName);
        // While activation is held, progress stops at 0.9 rather than reaching 1, which is why the
        // loop below ends there.
        async.allowSceneActivation = false;

        while (async.progress < 0.9f)
        {
            // Maps progress 0 to 0.9 onto the first half of the bar, so progress 0.45 gives 0.25,
            // shown as "25"; the bar then jumps to 1 when loading finishes.
            var scaledPerc = 0.5f * async.progress / 0.9f;

            TextLoad.text = "Loading ... " + (100*scaledPerc).ToString("F0");
            slider.value = scaledPerc;
            Debug.Log("progress " + async.progress);
            
            yield return null;
        }
        if (!WaitAllPlayer)
        {
            async.allowSceneActivation = true;
        }
        TextLoad.text = "Loading Complete !";
        slider.value = 1;
        // SendFinish limits the property update to once per StartLoad call.
        if (WaitAllPlayer && !SendFinish)
        {
            SendFinish = true;
            ExitGames.Client.Photon.Hashtable h = new ExitGames.Client.Photon.Hashtable();
            h.Add("Finish", 1);
            PhotonNetwork.player.SetCustomProperties(h);

        }
        TextLoad.text = "Loading Complete !";
    }

    [PunRPC]
    void LoadFinished()
    {
    }

    public void ActiveScene()
    {
        // Works only after LoadThread has reached the scene load, since async is assigned there.
        async.allowSceneActivation = true;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
