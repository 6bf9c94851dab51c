/*
 * Lists banner places; numbering starts at 1, so a default zero value names none.
 */
using JetBrains.Annotations;

namespace Acme.Advertising 
{
    [PublicAPI]
    public enum BannerPlace
    {
        Loading = 1,
        Map = 2,
        Settings = 3,
        Death = 4,
        QuitGame = 5
    }
}
