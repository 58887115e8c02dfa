/*
 * Holds the highlight color and the auto-clear flag.
 */
using System;

namespace QuickFind
{
    public class ModConfig
    {
        public string HighlightColorHex = "#00FF00";
        public Boolean AutoClear = true;
    }
}
