/*
 * A client-only mod system that highlights item slots whose item names contain the dialog's search
 * text. A hotkey opens or refocuses the dialog. Search edits, the hotkey and a 200 ms tick all run
 * UpdateSearch, which restores the previously highlighted slots and rescans every opened
 * inventory. Each slot's prior background color is kept in weakly attached ItemSlotData, so
 * highlights can be undone when the search changes or the dialog closes. ModConfig is loaded at
 * startup and shared statically with the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vintagestory.API.Client;
using Vintagestory.API.Common;

namespace QuickFind
{
    public class QuickFindSystem : ModSystem
    {
        ICoreClientAPI ClientAPI;

        QuickFindDialog QuickFindDialog;

        /// <summary>
        /// Static so the dialog reads and edits the same instance; LoadModConfig assigns it.
        /// </summary>
        public static ModConfig ModConfig;
        const string MOD_CONFIG_NAME = "quickfindconfig.json";

        public override bool ShouldLoad(EnumAppSide forSide) => forSide == EnumAppSide.Client;

        public override void StartClientSide(ICoreClientAPI api)
        {
            base.StartClientSide(api);
            ClientAPI = api;

            // The default combination is Ctrl+X in the character controls group.
            api.Input.RegisterHotKey("quickfind", "Quick Find", GlKeys.X, HotkeyType.CharacterControls, false, true, false);
            api.Input.SetHotKeyHandler("quickfind", OnQuickFindHotkey);

            QuickFindDialog = new QuickFindDialog(api);
            QuickFindDialog.OnSearchTextChanged += UpdateSearch;
            // Closing restores the color of every highlighted slot, so no highlight is left
            // behind.
            QuickFindDialog.OnClosed += () => { foreach (var slot in FoundItemSlots) { ResetSlotColor(slot); } FoundItemSlots.Clear(); };

            // Re-running the search every 200 ms makes highlights follow items that move, or
            // inventories that open, while the text stays the same.
            api.World.RegisterGameTickListener(
                (deltatime) => { if(QuickFindDialog != null) UpdateSearch(); }, 200
                );

            LoadModConfig(api);
        }

        public static void SaveModConfig(ICoreClientAPI api)
        {
            api.StoreModConfig(ModConfig, MOD_CONFIG_NAME);
        }

        private void LoadModConfig(ICoreClientAPI api)
        {
            try
            {
                ModConfig = api.LoadModConfig<ModConfig>(MOD_CONFIG_NAME);
                if (ModConfig == null)
                {
                    ModConfig = new ModConfig();
                }
                // Writing the config back creates the file with default values on the first run.
                api.StoreModConfig(ModConfig, MOD_CONFIG_NAME);
            }
            catch (Exception)
            {
                // A failed load falls back to defaults without overwriting the file.
                ModConfig = new ModConfig();
            }
        }

        private Boolean OnQuickFindHotkey(KeyCombination key)
        {
            if (QuickFindDialog.IsOpened())
            {
                QuickFindDialog.FocusTextInput();
            }
            else
            {
                QuickFindDialog.TryOpen();
            }

            // The search runs right away, so text kept from a previous session highlights as soon
            // as the dialog opens.
            UpdateSearch();
            return true;
        }

        private void ResetSlotColor(ItemSlot slot)
        {
            slot.HexBackgroundColor = slot.GetCWTData<ItemSlotData>().OriginalColor;
        }

        private void UpdateSearch()
        {
            // Old highlights are undone before the checks below, so a closed dialog or missing
            // inventories leave every slot unhighlighted.
            foreach (var slot in FoundItemSlots)
            {
                ResetSlotColor(slot);
            }
            FoundItemSlots.Clear();

            if (ClientAPI.World.Player.InventoryManager.OpenedInventories == null)
                return;

            if (!QuickFindDialog.IsOpened())
                return;

            foreach(var inventory in ClientAPI.World.Player.InventoryManager.OpenedInventories) 
            {
                foreach(var slot in inventory)
                {
                    var itemSlotData = slot.GetCWTData<ItemSlotData>();
                    // The color is captured before any decision. Earlier highlights were reset
                    // above, so this is the slot's own color.
                    itemSlotData.OriginalColor = slot.HexBackgroundColor;
                    // Empty search text matches nothing. Matching ignores case, so "ingot" matches
                    // "Copper Ingot".
                    if (slot.Empty)
                    {
                        ResetSlotColor(slot);
                    }
                    else if(QuickFindDialog.SearchText != "" && slot.Itemstack.GetName().ToLower().Contains(QuickFindDialog.SearchText.ToLower()))
                    {
                        slot.HexBackgroundColor = ModConfig.HighlightColorHex;
                        FoundItemSlots.Add(slot);
                    }
                    else
                    {
                        ResetSlotColor(slot);
                    }
                }
            }
        }

        /// <summary>
        /// These are the slots highlighted by the latest search, and the only ones whose colors
        /// need restoring.
        /// </summary>
        List<ItemSlot> FoundItemSlots = new List<ItemSlot>();
    }
}
