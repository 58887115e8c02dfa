// Stand-in for the game's API, not the game: where mod settings are kept.
namespace Vintagestory.API.Config
{
    public static class GamePaths
    {
        public static string ModConfig = "ModConfig";
    }
}
