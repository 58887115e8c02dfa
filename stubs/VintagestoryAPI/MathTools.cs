// Stand-in for the game's API, not the game: the colour parsing that QuickFind checks its colour with.
using System.Globalization;
using System.Linq;

namespace Vintagestory.API.MathTools
{
    public static class ColorUtil
    {
        /// <summary>Parses "#RRGGBB" into its red, green and blue channels from 0 to 1.</summary>
        public static double[] Hex2Doubles(string hex)
        {
            return new[] { 1, 3, 5 }.Select(i => int.Parse(hex.Substring(i, 2), NumberStyles.HexNumber) / 255.0).ToArray();
        }
    }
}
