/*
 * Supplies the German interface texts for LanguageControll.language, which builds a new German
 * instance each time MGProgressPatch.instance.language equals Languages.German. The getters return
 * fixed literals with no formatting. Callers such as MGPatcherUpdater and MGProgressPatch append
 * sizes and version numbers after these texts themselves.
 */
namespace MGPatcherClient.ClientLanguages
{
 /// <summary>
 /// Callers use this class only through LanguageBase. Adding a text means declaring it abstract
 /// there and overriding it in every language class.
 /// </summary>
 public   class German : LanguageBase
    {
        /// <summary>
        /// This is the same literal as in the English class. With CurrentVersion "2.0" and
        /// LastVersion "2.1", the label reads "Version 2.0/2.1".
        /// </summary>
        public override string Version
        {
            get
            {
                return "Version ";
            }
        }
        /// <summary>
        /// There is no trailing space here, nor in UpdateNR or UpdateR.
        /// </summary>
        public override string CheckVersion
        {
            get
            {
                return "Überprüfe Version";
            }
        }
        /// <summary>
        /// When the HEAD request returns a length, the updater appends "[total/done] ". A quarter
        /// of the way through a 1 GB file, that is "[1.00 GB/256.00 MB] ".
        /// </summary>
        public override string DownloadingFile
        {
            get
            {
                return "Lade Datei herunter ";
            }
        }
        public override string Open
        {
            get
            {
                return "Öffnen ";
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
                return "Füge hinzu ";
            }
        }
        public override string Modifing
        {
            get
            {
                return "Modifiziere ";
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
                return "Extrahiere Datei ";
            }
        }
        public override string UpdateDone
        {
            get
            {
                return "Update fertig ";
            }
        }
        public override string UpdateNR
        {
            get
            {
                return "Update nicht erforderlich";
            }
        }
        public override string UpdateR
        {
            get
            {
                return "Update erforderlich";
            }
        }
        public override string InvalidPatchFile
        {
            get
            {
                return "Ungültige Patch Datei ";
            }
        }
        public override string PatcherBrokeClient
        {
            get
            {
                return "Programm hat Spiel beschädigt ";
            }
        }
        public override string CurrentVersionNotFound
        {
            get
            {
                return "Aktuelle Versions-Datei nicht gefunden ";
            }
        }
        public override string CurrentVersionIsEmpty
        {
            get
            {
                return "Aktuelle Version ist leer ";
            }
        }
        public override string CantDownloadVersion
        {
            get
            {
                return "Kann die Version nicht herunterladen ";
            }
        }
    }
}
