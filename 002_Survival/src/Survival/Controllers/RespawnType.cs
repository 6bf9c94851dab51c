/*
 * How the player respawned, as stored in the player save.
 */
namespace Survival.Controllers
{
    public enum RespawnType
    {
        NewGame,
        Dublon,
        Video
    }
}
