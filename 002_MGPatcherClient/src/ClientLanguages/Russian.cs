/*
 * Supplies the Russian interface texts, each a constant Cyrillic literal returned unchanged.
 * LanguageControll.language returns a new Russian instance when the selected Languages value is
 * Russian, which is the first value its if-chain checks.
 */
namespace MGPatcherClient.ClientLanguages
{
    public class Russian : LanguageBase
    {
        /// <summary>
        /// MGProgressPatch's version label puts "current/last" directly after this text, so the
        /// trailing space separates the word from the numbers.
        /// </summary>
        public override string Version
        {
            get
            {
                return "Версия ";
            }
        }
        /// <summary>
        /// There is no trailing space here, the same as UpdateNR and UpdateR in every language
        /// class.
        /// </summary>
        public override string CheckVersion
        {
            get
            {
                return "Проверка версии";
            }
        }
        /// <summary>
        /// MGPatcherUpdater rebuilds the whole status string each frame from this text plus a size
        /// bracket, so only the bracket changes as bytes arrive.
        /// </summary>
        public override string DownloadingFile
        {
            get
            {
                return "Скачивание файла ";
            }
        }
        public override string Open
        {
            get
            {
                return "Открытие ";
            }
        }
        public override string Removing
        {
            get
            {
                return "Удаление ";
            }
        }
        public override string Add
        {
            get
            {
                return "Добавление ";
            }
        }
        public override string Modifing
        {
            get
            {
                return "Изменение ";
            }
        }
        public override string Checking
        {
            get
            {
                return "Проверка ";
            }
        }
        public override string ExtractFile
        {
            get
            {
                return "Извлечение файла ";
            }
        }
        /// <summary>
        /// This text ends in an exclamation mark and then a space, following the trailing-space
        /// pattern of the other status texts.
        /// </summary>
        public override string UpdateDone
        {
            get
            {
                return "Обновление завершено! ";
            }
        }
        public override string UpdateNR
        {
            get
            {
                return "Обновление не требуется";
            }
        }
        public override string UpdateR
        {
            get
            {
                return "Требуется обновление";
            }
        }
        public override string InvalidPatchFile
        {
            get
            {
                return "Патч фаил поврежден ";
            }
        }
        public override string PatcherBrokeClient
        {
            get
            {
                return "Программа сломала игру ";
            }
        }
        public override string CurrentVersionNotFound
        {
            get
            {
                return "Файл текущей версии не существует ";
            }
        }
        public override string CurrentVersionIsEmpty
        {
            get
            {
                return "Нет информации о текущей версии ";
            }
        }
        public override string CantDownloadVersion
        {
            get
            {
                return "Невозможно скачать файл версии ";
            }
        }
    }
}
