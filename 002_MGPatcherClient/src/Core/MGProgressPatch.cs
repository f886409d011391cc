/*
 * Holds the launcher's display state and copies it into the UI each frame. Other code stores
 * status, progress, error and version values through the public setters, and Update writes them
 * into whichever Text and Image fields are assigned. The class also keeps the selected Languages
 * value that LanguageControll reads, and forwards the update and play buttons to MGPatcherUpdater
 * and MGPatcherControllVersion.
 */
using UnityEngine;
using UnityEngine.UI;
using MGPatcherClient.ClientLanguages;

namespace MGPatcherClient.Core
{
    public class MGProgressPatch : MonoBehaviour
    {
        public Languages language = Languages.English;
        static MGProgressPatch _instance;
        public static MGProgressPatch instance => _instance;
        string Status { get; set; }
        float Progress { get; set; }
        string Error { get; set; }
        string CurrentVersion { get; set; }
        string LastVersion { get; set; }
        public Text progressText;
        public Text statusUpdateText;
        public Text versionText;
        public Text errorText;
        public Image progressBar;
        public Dropdown languageMenu;

        void Awake()
        {
            _instance = this;
        } 

        public void OnChangeLanguage(int value)
        {
            // When a dropdown is assigned, its index overrides the passed value. Both are cast
            // straight to Languages, so the option order must follow the enum order.
            language = (Languages)value;
            if (languageMenu != null)
            {
                language = (Languages)languageMenu.value;
            }
        }

        public void ErrorText(object mess) {
            // Error is only set here, so the latest message stays on screen; a null argument
            // throws when ToString is called.
            Error = "ERROR: " + mess.ToString();  
        }

        public void SetVersion(string currentVersion, string lastVersion)
        {
            CurrentVersion = currentVersion;
            LastVersion = lastVersion;
        }

        public void ProgressBar(float progress)
        {
            Progress = progress;
        }

        public void StatusUpdate(string status)
        {
            Status = status;
        }

        void Update()
        {
            if(errorText != null && Error != null) errorText.text = Error;

            // A Progress of 0.456 shows "45%"; above 1, the bar shows full and the text shows
            // "100%".
            int progress = (int)(Progress * 100);
            if (Progress <= 1)
            {
                if (progressBar) progressBar.fillAmount = Progress;
                if (progressText) progressText.text = progress.ToString() + "%";
            }
            else
            {
                if (progressBar) progressBar.fillAmount = 1;
                if (progressText) progressText.text = "100%";
            }
            if(versionText != null && CurrentVersion != null && LastVersion != null)versionText.text = LanguageControll.language.Version + CurrentVersion + "/" + LastVersion;
            if(statusUpdateText != null && Status != null) statusUpdateText.text = Status;

            
        }

        public void OnClickUpdate()
        {
            MGPatcherUpdater.instance.StartUpdate();
        }

        public void OnClickPlay()
        {
            MGPatcherControllVersion.instance.LoadGame();
        }

    }
}
