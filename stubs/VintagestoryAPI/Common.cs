// Stand-in for the game's API, not the game: the mod system and the item slots that QuickFind uses.
using Vintagestory.API.Client;

namespace Vintagestory.API.Common
{
    public enum EnumAppSide { Server, Client, Universal }

    public abstract class ModSystem
    {
        public virtual bool ShouldLoad(EnumAppSide forSide) => true;
        public virtual void StartClientSide(ICoreClientAPI api) { }
    }

    public class ItemStack
    {
        readonly string name;
        public ItemStack(string name) { this.name = name; }
        public string GetName() => name;
    }

    public class ItemSlot
    {
        public ItemStack Itemstack;
        public bool Empty => Itemstack == null;
        public string HexBackgroundColor;
    }
}
