// Stand-in for the game's API, not the game: the client API that QuickFind starts with, plus what
// lets a user press a key, open an inventory and run a game tick.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Vintagestory.API.Common;
using Vintagestory.API.Config;

namespace Vintagestory.API.Client
{
    public enum GlKeys { A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    public enum HotkeyType { CharacterControls }

    public record KeyCombination(GlKeys KeyCode, bool Alt, bool Ctrl, bool Shift);

    public class ICoreClientAPI
    {
        public IInputAPI Input = new();
        public IClientWorldAccessor World = new();
        public IGuiAPI Gui = new();

        /// <summary>Reads a settings file as JSON; a missing file gives null.</summary>
        public T LoadModConfig<T>(string filename)
        {
            string path = Path.Combine(GamePaths.ModConfig, filename);
            return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : default;
        }

        public void StoreModConfig<T>(T jsonSerializeableData, string filename)
        {
            Directory.CreateDirectory(GamePaths.ModConfig);
            File.WriteAllText(Path.Combine(GamePaths.ModConfig, filename), JsonConvert.SerializeObject(jsonSerializeableData, Formatting.Indented));
        }
    }

    public class IInputAPI
    {
        public Dictionary<string, KeyCombination> HotKeys = new();
        readonly Dictionary<string, Func<KeyCombination, bool>> handlers = new();

        public void RegisterHotKey(string hotkeyCode, string name, GlKeys key, HotkeyType type, bool altPressed, bool ctrlPressed, bool shiftPressed)
        {
            HotKeys[hotkeyCode] = new KeyCombination(key, altPressed, ctrlPressed, shiftPressed);
        }

        public void SetHotKeyHandler(string hotkeyCode, Func<KeyCombination, bool> handler)
        {
            handlers[hotkeyCode] = handler;
        }

        /// <summary>A key press: calls the handler of the hotkey whose key and modifiers equal it.</summary>
        public bool PressKey(KeyCombination pressed)
        {
            foreach (var (code, key) in HotKeys)
            {
                if (key == pressed && handlers.TryGetValue(code, out var handler))
                    return handler(pressed);
            }
            return false;
        }
    }

    public class IClientWorldAccessor
    {
        public IClientPlayer Player = new();
        public List<Action<float>> TickListeners = new();

        public long RegisterGameTickListener(Action<float> onGameTick, int millisecondInterval)
        {
            TickListeners.Add(onGameTick);
            return TickListeners.Count;
        }

        /// <summary>One game tick: calls every tick listener.</summary>
        public void Tick()
        {
            foreach (var listener in TickListeners)
                listener(0.2f);
        }
    }

    public class IClientPlayer
    {
        public IPlayerInventoryManager InventoryManager = new();
    }

    public class IPlayerInventoryManager
    {
        public List<ItemSlot[]> OpenedInventories = new();
    }
}
