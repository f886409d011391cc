/*
 * Supplies the interface texts that LanguageControll.language returns for Languages.Spanich, the
 * last enum value at index 5, which MGProgressPatch gets from dropdown option 5. A new Spanich
 * instance is built on each read. Some texts here carry more than a label, such as the prompt in
 * UpdateDone and the extra clauses in UpdateNR and UpdateR.
 */
namespace MGPatcherClient.ClientLanguages
{
    public class Spanich : LanguageBase
    {
        /// <summary>
        /// This is the same literal as the English one. Once both versions are set, the label reads
        /// like "Version 1.0/1.2".
        /// </summary>
        public override string Version
        {
            get
            {
                return "Version ";
            }
        }
        /// <summary>
        /// There is no trailing space here, as with UpdateNR and UpdateR.
        /// </summary>
        public override string CheckVersion
        {
            get
            {
                return "Comprobando version";
            }
        }
        /// <summary>
        /// When the file length is unknown, the updater shows only the bytes downloaded so far.
        /// After 524288 bytes that is this text plus "[512.00 KB]".
        /// </summary>
        public override string DownloadingFile
        {
            get
            {
                return "Descargando archivo ";
            }
        }
        public override string Open
        {
            get
            {
                return "Abrir ";
            }
        }
        public override string Removing
        {
            get
            {
                return "Borrando ";
            }
        }
        public override string Add
        {
            get
            {
                return "Añadir ";
            }
        }
        public override string Modifing
        {
            get
            {
                return "Modificando ";
            }
        }
        public override string Checking
        {
            get
            {
                return "Comprobando ";
            }
        }
        public override string ExtractFile
        {
            get
            {
                return "Extraiendo archivos ";
            }
        }
        /// <summary>
        /// This text is longer than the UpdateDone text of the other classes and still ends in a
        /// trailing space.
        /// </summary>
        public override string UpdateDone
        {
            get
            {
                return "Actualizacion completada! Pulse Jugar ";
            }
        }
        public override string UpdateNR
        {
            get
            {
                return "Última  versión, instalada! no se requiere actualizar";
            }
        }
        public override string UpdateR
        {
            get
            {
                return "Existe una nueva versión, se requiere actualizar";
            }
        }
        /// <summary>
        /// This text includes guidance and, like the other error texts in this class, ends with a
        /// space.
        /// </summary>
        public override string InvalidPatchFile
        {
            get
            {
                return "Actualizacion invalida, contacte con soporte ";
            }
        }
        public override string PatcherBrokeClient
        {
            get
            {
                return "El programa detubo el juego ";
            }
        }
        public override string CurrentVersionNotFound
        {
            get
            {
                return "Versión actual del archivo no encontrado ";
            }
        }
        public override string CurrentVersionIsEmpty
        {
            get
            {
                return "La versión actual está vacía ";
            }
        }
        public override string CantDownloadVersion
        {
            get
            {
                return "No se puede descargar la versión ";
            }
        }
    }
}
