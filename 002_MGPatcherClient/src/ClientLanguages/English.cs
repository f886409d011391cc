/*
 * Supplies the English interface texts as fixed literals behind LanguageBase's read-only
 * properties. LanguageControll.language returns a new English instance for Languages.English and
 * for any value its if-chain does not match, so these texts are also the fallback. Most literals
 * end in a space so that text appended after them stays separated.
 */
namespace MGPatcherClient.ClientLanguages
{
   public class English : LanguageBase
    {
        /// <summary>
        /// MGProgressPatch puts this before the "current/last" pair, so with versions 1.0 and 1.2
        /// the label reads "Version 1.0/1.2". The trailing space keeps the word apart from the
        /// numbers.
        /// </summary>
        public override string Version
        {
            get
            {
                return "Version ";
            }
        }
        /// <summary>
        /// Unlike most texts here it has no trailing space; UpdateNR and UpdateR are the other two
        /// like it.
        /// </summary>
        public override string CheckVersion
        {
            get
            {
                return "Checking version";
            }
        }
        /// <summary>
        /// MGPatcherUpdater appends a size bracket right after this text. For a 10 MB file that is
        /// half done, the status reads "Downloading file [10.00 MB/5.00 MB] ", with the total
        /// first.
        /// </summary>
        public override string DownloadingFile
        {
            get
            {
                return "Downloading file ";
            }
        }
        public override string Open
        {
            get
            {
                return "Open ";
            }
        }
        public override string Removing
        {
            get
            {
                return "Removing ";
            }
        }
        public override string Add
        {
            get
            {
                return "Add ";
            }
        }
        public override string Modifing
        {
            get
            {
                return "Modifing ";
            }
        }
        public override string Checking
        {
            get
            {
                return "Checking ";
            }
        }
        public override string ExtractFile
        {
            get
            {
                return "Extract file ";
            }
        }
        public override string UpdateDone
        {
            get
            {
                return "Update done ";
            }
        }
        public override string UpdateNR
        {
            get
            {
                return "Update not required";
            }
        }
        public override string UpdateR
        {
            get
            {
                return "Update required";
            }
        }
        public override string InvalidPatchFile
        {
            get
            {
                return "Invalid patch file ";
            }
        }
        public override string PatcherBrokeClient
        {
            get
            {
                return "Program broke game ";
            }
        }
        public override string CurrentVersionNotFound
        {
            get
            {
                return "Current version file not found ";
            }
        }
        public override string CurrentVersionIsEmpty
        {
            get
            {
                return "Current version is empty ";
            }
        }
        public override string CantDownloadVersion
        {
            get
            {
                return "Can't download version ";
            }
        }
    }
}
