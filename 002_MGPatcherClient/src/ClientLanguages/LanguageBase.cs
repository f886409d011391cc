/*
 * Declares the set of interface texts that every client language must supply, one read-only string
 * per status or error message. LanguageControll returns one subclass typed as this base, so
 * display code reads texts without knowing the language.
 */
namespace MGPatcherClient.ClientLanguages
{
    public abstract class LanguageBase
    {
        /// <summary>
        /// MGProgressPatch puts this text in front of the "current/last" pair in its version label.
        /// </summary>
        public abstract string Version { get; }
        public abstract string CheckVersion { get; }
        public abstract string DownloadingFile { get; }
        public abstract string Open { get; }
        public abstract string Removing { get; }
        public abstract string Add { get; }
        public abstract string Modifing { get; }
        public abstract string Checking { get; }
        public abstract string ExtractFile { get; }
        public abstract string UpdateDone { get; }
        public abstract string UpdateNR { get; }
        public abstract string UpdateR { get; }
        public abstract string InvalidPatchFile { get; }
        public abstract string PatcherBrokeClient { get; }
        public abstract string CurrentVersionNotFound { get; }
        public abstract string CurrentVersionIsEmpty { get; }
        public abstract string CantDownloadVersion { get; }
    }
}
