/*
 * Supplies the Turkish interface texts. LanguageControll.language returns a new Turkish instance
 * when the selected value is Languages.Turkish, which is dropdown index 4 in MGProgressPatch. Each
 * getter returns a fixed literal, and unlike most classes here, the completion and error texts end
 * in a full stop.
 */
namespace MGPatcherClient.ClientLanguages
{
    public class Turkish : LanguageBase
    {
        /// <summary>
        /// This class uses its own word here rather than the English one. MGProgressPatch still
        /// appends "current/last" after it.
        /// </summary>
        public override string Version
        {
            get
            {
                return "Versiyon ";
            }
        }
        public override string CheckVersion
        {
            get
            {
                return "Versiyon kontrol ediliyor";
            }
        }
        /// <summary>
        /// MGPatcherUpdater appends the size bracket after this space. Halfway through a 2048-byte
        /// file it reads "[2.00 KB/1.00 KB] ".
        /// </summary>
        public override string DownloadingFile
        {
            get
            {
                return "Dosya İndiriliyor ";
            }
        }
        public override string Open
        {
            get
            {
                return "Aç ";
            }
        }
        public override string Removing
        {
            get
            {
                return "Siliniyor ";
            }
        }
        public override string Add
        {
            get
            {
                return "Ekle ";
            }
        }
        public override string Modifing
        {
            get
            {
                return "Düzenleniyor ";
            }
        }
        public override string Checking
        {
            get
            {
                return "Kontrol Ediliyor ";
            }
        }
        public override string ExtractFile
        {
            get
            {
                return "Dosyayı çıkart ";
            }
        }
        /// <summary>
        /// This text ends in a full stop and then a space, the same pattern every error text below
        /// uses.
        /// </summary>
        public override string UpdateDone
        {
            get
            {
                return "Güncelleme tamamlandı. ";
            }
        }
        /// <summary>
        /// UpdateNR and UpdateR end in a full stop with no space after it, matching the
        /// no-trailing-space pattern of CheckVersion.
        /// </summary>
        public override string UpdateNR
        {
            get
            {
                return "Güncelleme yok.";
            }
        }
        public override string UpdateR
        {
            get
            {
                return "Güncelleme gerekli.";
            }
        }
        public override string InvalidPatchFile
        {
            get
            {
                return "Yalnış patch dosyası. ";
            }
        }
        public override string PatcherBrokeClient
        {
            get
            {
                return "Oyun dosyaları hatalı. ";
            }
        }
        public override string CurrentVersionNotFound
        {
            get
            {
                return "Versiyon dosyası kayıp. ";
            }
        }
        public override string CurrentVersionIsEmpty
        {
            get
            {
                return "Versiyon dosyası boş. ";
            }
        }
        public override string CantDownloadVersion
        {
            get
            {
                return "Versiyon dosyası kayıp. ";
            }
        }
    }
}
