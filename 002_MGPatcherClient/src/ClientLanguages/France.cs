/*
 * Supplies the French-language interface texts. LanguageControll.language returns a new France
 * instance whenever MGProgressPatch.instance.language is Languages.French. Each property returns
 * one fixed literal, and LanguageControll builds a new instance on every read, so a language
 * switch shows up on the next read with no reload.
 */
namespace MGPatcherClient.ClientLanguages
{
    /// <summary>
    /// Callers get this class only as LanguageBase, so they see these overrides and nothing
    /// specific to France.
    /// </summary>
    public class France : LanguageBase
    {
        /// <summary>
        /// This is the same literal as the English one. MGProgressPatch follows it directly with
        /// the current and last version, as in "Version 1.0/1.2".
        /// </summary>
        public override string Version
        {
            get
            {
                return "Version ";
            }
        }
        /// <summary>
        /// This is one of three texts with no trailing space; UpdateNR and UpdateR are the other
        /// two.
        /// </summary>
        public override string CheckVersion
        {
            get
            {
                return "Vérification de la version";
            }
        }
        /// <summary>
        /// The trailing space keeps this text apart from the bracket that MGPatcherUpdater appends.
        /// When the file length is unknown, that bracket holds only the bytes so far, e.g. "[3.50
        /// MB]".
        /// </summary>
        public override string DownloadingFile
        {
            get
            {
                return "Filet de dovnloading ";
            }
        }
        public override string Open
        {
            get
            {
                return "Ouvert ";
            }
        }
        public override string Removing
        {
            get
            {
                return "Remuving ";
            }
        }
        public override string Add
        {
            get
            {
                return "L'add ";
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
                return "Chekking ";
            }
        }
        public override string ExtractFile
        {
            get
            {
                return "Extrait de filet ";
            }
        }
        public override string UpdateDone
        {
            get
            {
                return "Mise à jour dong ";
            }
        }
        public override string UpdateNR
        {
            get
            {
                return "Pas de mise à jour nécessaire";
            }
        }
        public override string UpdateR
        {
            get
            {
                return "Mise à jour requise";
            }
        }
        public override string InvalidPatchFile
        {
            get
            {
                return "Invalide patch fichier ";
            }
        }
        public override string PatcherBrokeClient
        {
            get
            {
                return "Programme cassé jeu ";
            }
        }
        public override string CurrentVersionNotFound
        {
            get
            {
                return "Actuel fichier de version non trouvée ";
            }
        }
        public override string CurrentVersionIsEmpty
        {
            get
            {
                return "La version actuelle est vide ";
            }
        }
        public override string CantDownloadVersion
        {
            get
            {
                return "Vous ne pouvez pas télécharger la version ";
            }
        }
    }
}
