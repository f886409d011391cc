/*
 * Runs the login screen: on start it checks the client version against the server, then walks
 * through the asset-bundle packs listed on the server so each is cached, and finally opens the
 * game network connection. The steps are chained coroutines: CheckVersionApk starts
 * DownloadSceneBunlde, which fills DataManager.Instance.listPack and starts
 * StartLoadDatabaseFromCache once per pack, one after another. The button handlers check the form
 * input and pass credentials to DataManager.Instance.NetworkObj, showing the Loading panel while a
 * reply is awaited.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class LoginPanel : MonoBehaviour
{
    public GameObject RegisterPanel;
    public InputField txtEmailLogin;
    public InputField txtPassLogin;
    public InputField txtEmailRegister;
    public InputField txtPassRegister;
    public InputField txtRePassRegister;
    public InputField txtNickName;
    public InputField txtNickNameFB;
    public TransitionalObject mainTransition;
    public TransitionalObject FBTransition;

    public GameObject mLoginPanel;
    public static LoginPanel Instance;
    // Use this for initialization
    void Start()
    {
        // Exposes this panel through a static field that is set here in Start, so it stays null
        // until the panel's first Start runs.
        Instance = this;
        CheckVesionPanel.Show("Checking version...");
        StartCoroutine(CheckVersionApk());
        // Prefills the login email saved by LoginClick on an earlier run.
        if (PlayerPrefs.HasKey("emailLogin"))
        {
            txtEmailLogin.text = PlayerPrefs.GetString("emailLogin");
        }
    }
    public string VersionClient;
    public Loading CheckVesionPanel;
    public Text txtProcess;
    bool NeedUpdateClient = false;
    /// <summary>
    /// Counts the packs already handled and is also the index of the next pack in listPack.
    /// </summary>
    int CountPackLoaded;
    // Update is called once per frame
    void Update()
    {

    }
    public void OpenRegisterFB()
    {
        FBTransition.TriggerTransition();
    }
    public void OpenRegister()
    {
        mainTransition.TriggerTransition();
    }
    public void QuitRegister()
    {
        mainTransition.TriggerFadeOut();
    }

    public void LoginClick()
    {
        Loading.Instance.Show("Waiting...");
        // Marks this as an email login, as opposed to the Facebook sign-up path.
        DataManager.Instance.LoginFB = false;
        DataManager.Instance.NetworkObj.SendSignIn(txtEmailLogin.text, txtPassLogin.text);
        PlayerPrefs.SetString("emailLogin", txtEmailLogin.text);
    }

    public void FBSignUp()
    {
        Debug.Log("txtNickName.text " + txtNickName.text);
        // A nickname made only of spaces is rejected too, since its trimmed text is empty.
        if (txtNickNameFB.text == string.Empty || txtNickNameFB.text.Trim() == string.Empty)
        {
            LorraNex.ConfirmDialogueScreen.Instance.Show("Nickname is not empty!", true, false, "Ok", "", null, "");
            return;
        }
        Loading.Instance.Show("Waiting...");
        // Registers with the Facebook email, full name and id from fbmanager and the typed
        // nickname, where an email sign-up sends its password and "0".
        DataManager.Instance.NetworkObj.SendReigister(fbmanager.Instance.email,
             fbmanager.Instance.fullname,
             txtNickNameFB.text, DataManager.Instance.CountryDetect, fbmanager.Instance.MyIDFB);
    }
    public void SignUp_click()
    {
        Debug.Log("txtEmailRegister.text " + txtEmailRegister.text);

        Debug.Log("txtNickName.text " + txtNickName.text);
        // Email runs first, so an empty email gets the invalid-email message, because the pattern
        // needs at least one character before the @.
        if (!ValidateEmail(txtEmailRegister.text))
        {
            LorraNex.ConfirmDialogueScreen.Instance.Show("Email is invalid ! \n\n Please input your email !", true, false, "Ok", "", null, "");
            return;


        }
        else if (txtEmailRegister.text == string.Empty || txtPassRegister.text == string.Empty ||
           txtNickName.text == string.Empty || txtNickName.text.Trim() == string.Empty || txtPassRegister.text.Trim() == string.Empty)
        {
            LorraNex.ConfirmDialogueScreen.Instance.Show("The field is not empty!", true, false, "Ok", "", null, "");
            return;
        }
        else if (txtPassRegister.text != txtRePassRegister.text)
        {
            LorraNex.ConfirmDialogueScreen.Instance.Show("Password and ReEnter Password must be the same!", true, false, "Ok", "", null, "");
            return;
        }
        Loading.Instance.Show("Waiting...");
        DataManager.Instance.NetworkObj.SendReigister(txtEmailRegister.text,
          txtPassRegister.text,
          txtNickName.text, DataManager.Instance.CountryDetect, "0");
    }


    public bool ValidateEmail(string email)
    {

        Regex reg = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
        Match match = reg.Match(email);
        if (match.Success)
            return true;
        else
            return false;
    }
    IEnumerator CheckVersionApk()
    {
        // Waits two seconds before asking the server for the version.
        yield return new WaitForSeconds(2);
        string url = "http://" + DataManager.Instance.ServerAddress + "/LegendOfGun/versionClient.txt";
        WWW www = new WWW(url);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            LorraNex.ConfirmDialogueScreen.Instance.Show("Cannot connect to server , please check your network and try again !", true, false, "OK", "", null, "");
            yield break;
        }
        // Trims the server text, so "1.0\n" compares equal to a VersionClient of "1.0"; any other
        // difference counts as an update.
        var version = www.text.Trim();
        if (version != VersionClient)
        {
            Debug.Log("need update apk !");
            NeedUpdateClient = true;
            LorraNex.ConfirmDialogueScreen.Instance.Show("Good news ,Go to store for update!", true, false, "Update", "", this.gameObject, "GotoPlayStore");
        }
        else
        {
            NeedUpdateClient = false;
            CheckVesionPanel.Close();
            // Bundle loading starts only when the versions match.
            StartCoroutine(DownloadSceneBunlde());
        }
    }
    IEnumerator DownloadSceneBunlde()
    {

        string url = "http://" + DataManager.Instance.ServerAddress + "/LegendOfGun/PackBundle.xml";
        WWW www = new WWW(url);
        yield return www;

        string Content = www.text.Trim();
        var doc = new XmlDocument();
        // Setting XmlResolver to null stops the document from resolving external resources while
        // it is parsed.
        doc.XmlResolver = null;
        Debug.Log("Content " + Content);
        doc.LoadXml(Content);
        XmlNodeList aNodes = doc.SelectNodes("/BundleCollection/BundlePack/Pack");

        foreach (XmlNode node in aNodes)
        {
            PackBundle Pack = new PackBundle();
            Pack.Name = node.Attributes["name"].Value;
            // int.Parse throws on a missing number or one that is not an integer, which ends this
            // coroutine.
            Pack.Version = int.Parse(node.SelectSingleNode("Version").InnerText);
            Pack.size = int.Parse(node.SelectSingleNode("Size").InnerText);
            DataManager.Instance.listPack.Add(Pack);
            Debug.Log("Pack " + Pack.Name);
        }
        // Loads the first pack, so the XML must list at least one Pack; each later pack is started
        // by the pack before it.
        StartCoroutine(StartLoadDatabaseFromCache(DataManager.Instance.listPack[0]));
    }

    IEnumerator StartLoadDatabaseFromCache(PackBundle Pack)
    {
        txtProcess.text = "Update Data...";
        Debug.Log(Pack.Name);
        // Unity keeps the bundle cached under Pack.Version, so it downloads again only when that
        // number changes.
        WWW www = WWW.LoadFromCacheOrDownload("http://" + DataManager.Instance.ServerAddress + "/LegendOfGun/" + Pack.Name + ".android.unity3d", Pack.Version);
        while (!www.isDone)
        {
            var m_CurrentValue = (www.progress) * 100;
            // Progress 0.37 shows "37% 1/3" for the first of three packs; while progress is zero
            // the plain "Update Data..." text stays.
            if( (int)m_CurrentValue!=0){
                txtProcess.text = string.Format("Update Data ...{0}% {1}/{2} \n (Only update when there are changes) ",(int)m_CurrentValue,(CountPackLoaded+1),DataManager.Instance.listPack.Count) ;
            }
            yield return null;
        }
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            yield return null;

        }
        AssetBundle myLoadedAssetBundle = www.assetBundle;
        // Unloads the bundle at once; the files stay cached for the version given above.
        if (myLoadedAssetBundle != null)
            myLoadedAssetBundle.Unload(true);
        www.Dispose();
        www.Dispose();
      
        CountPackLoaded++;
        // With three packs, after the third the count is 3 and the chain stops.
        if (CountPackLoaded < DataManager.Instance.listPack.Count)
            StartCoroutine(StartLoadDatabaseFromCache(DataManager.Instance.listPack[CountPackLoaded]));
        else
        {
            txtProcess.transform.parent.gameObject.SetActive(false);

            // Once every pack is cached, a new NetControl replaces NetworkObj and connects to the
            // server on port 2001.
            DataManager.Instance.NetworkObj = new NetControl();
            DataManager.Instance.NetworkObj.Connect(DataManager.Instance.ServerAddress + ":2001", "CLWorld");
        }
    }
    public void GotoPlayStore()
    {
        Debug.Log("go to play store");
        Application.OpenURL("market://details?id=com.example.game");
    }
}
