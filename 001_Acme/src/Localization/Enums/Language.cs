/*
 * The languages that the strings file's header columns may name.
 */
namespace Acme.Localization.Enums
{
    public enum Language
    {
        English,
        Russian,
        Ukrainian,
        Belarusian,
        German,
        French,
        Spanish,
        Portuguese,
        Italian
    }
}
