/*
 * Maps the language selected on MGProgressPatch to the matching LanguageBase subclass.
 */
using MGPatcherClient.Core;

namespace MGPatcherClient.ClientLanguages
{
    /// <summary>
    /// MGProgressPatch casts dropdown indices straight to this enum, so index 0 is English and
    /// index 5 is Spanich.
    /// </summary>
    public enum Languages
    {
        English,
        Russian,
        French,
        German,
        Turkish,
        Spanich
    }
    public class LanguageControll
    {
        /// <summary>
        /// Each access reads MGProgressPatch.instance and builds a new object. English is returned
        /// for Languages.English and for any value that matches no branch.
        /// </summary>
        public static LanguageBase language
        {
            get
            {
                if (MGProgressPatch.instance.language == Languages.Russian)
                    return new Russian();
                else if (MGProgressPatch.instance.language == Languages.French)
                    return new France();
                else if (MGProgressPatch.instance.language == Languages.German)
                    return new German();
                else if (MGProgressPatch.instance.language == Languages.Turkish)
                    return new Turkish();
                else if (MGProgressPatch.instance.language == Languages.Spanich)
                    return new Spanich();
                return new English();
            }
        }
    }
}
