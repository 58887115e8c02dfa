/*
 * Builds the search dialog, which reports each edit of its search field through
 * OnSearchTextChanged and exposes the text as SearchText. A gear button toggles a settings
 * section, and each toggle rebuilds the whole composer, so SetupDialog pushes the stored search
 * text and config values back in afterwards. Settings edits write straight into the shared static
 * ModConfig on QuickFindSystem, and closing the dialog saves it.
 */
using System;
using Vintagestory.API.Client;
using Vintagestory.API.Config;
using Vintagestory.API.MathTools;

namespace QuickFind
{
    public class QuickFindDialog : GuiDialog
    {
        public string SearchText { get; private set; } = "";
        public event Action OnSearchTextChanged = null;

        /// <summary>
        /// Decides whether SetupDialog adds the auto-clear and highlight-color rows. It is a field,
        /// so its value survives each rebuild.
        /// </summary>
        bool SettingsOpened = false;

        public QuickFindDialog(ICoreClientAPI capi) : base(capi)
        {
        }

        private void SetupDialog()
        {
            ElementBounds textBounds = ElementStdBounds.AutosizedMainDialog
                .WithAlignment(EnumDialogArea.CenterTop)
                .WithFixedAlignmentOffset(0, 50);

            // search field
            ElementBounds searchInputBounds = ElementBounds.Fixed(0, 30, 400, 35);

            // settings button
            ElementBounds settingsButtonBounds = ElementBounds.Fixed(410, 30, 35, 35);

            // auto clear
            ElementBounds autoClearSettingBounds = ElementBounds.Fixed(0, 80, 90, 30);
            ElementBounds autoClearSwitchBounds = ElementBounds.Fixed(90, 80, 30, 30);

            // highlight color
            ElementBounds highlightColorLabelBounds = ElementBounds.Fixed(140, 80, 120, 30);
            ElementBounds highlightColorButtonBounds = ElementBounds.Fixed(260, 80, 80, 30);

            // The background fits its children, so the dialog grows when the settings rows are
            // added and shrinks when they are removed.
            ElementBounds bgBounds = ElementBounds.Fill.WithFixedPadding(GuiStyle.ElementToDialogPadding / 2);
            bgBounds.BothSizing = ElementSizing.FitToChildren;

            // The gear callback XORs the flag with the button value and then recomposes from
            // scratch, so AddIf sees the new SettingsOpened value.
            SingleComposer = capi.Gui.CreateCompo("quickfinddialog", textBounds)
                .AddShadedDialogBG(bgBounds)
                .AddDialogTitleBar("Quick Find", () => TryClose())
                .BeginChildElements(bgBounds)

                // search
                .AddTextInput(searchInputBounds, (text) => { 
                    // SearchText is stored before the event is raised, because the subscriber
                    // reads SearchText.
                    SearchText = text; 
                    OnSearchTextChanged?.Invoke(); 
                }, null, "search")

                // settings
                .AddIconButton("wpGear", (value) => { SettingsOpened ^= value; SetupDialog(); }, settingsButtonBounds)
                .AddIf(SettingsOpened)

                    // auto clear
                    .AddStaticText("Auto clear", CairoFont.WhiteSmallText(), autoClearSettingBounds)
                    .AddSwitch((value) => { QuickFindSystem.ModConfig.AutoClear = value; }, autoClearSwitchBounds, "autoclear", 30, 4)

                    // highlight color
                    .AddStaticText("Highlight color", CairoFont.WhiteSmallText(), highlightColorLabelBounds)
                    .AddTextInput(highlightColorButtonBounds, (text) => {
                        // A color is accepted only if it is seven characters long and Hex2Doubles
                        // parses it without throwing. For example, "#00FF00" is stored, but "#0F0"
                        // is ignored and the previous value stays.
                        bool valid = true;
                        if (text.Length != 7)
                            valid = false;
                        try
                        { 
                            ColorUtil.Hex2Doubles(text); 
                        }
                        catch (Exception)
                        { 
                            valid = false; 
                        }
                        if(valid) 
                            QuickFindSystem.ModConfig.HighlightColorHex = text; 
                    }, null, "highlightcolor")
                .EndIf()
                .EndChildElements()
                .Compose()
                ;

            // Recomposing creates fresh inputs, so the current values are pushed back in. The
            // switch and color input exist only while SettingsOpened is true, hence the
            // null-conditional calls.
            SingleComposer.GetTextInput("search").SetValue(SearchText);
            SingleComposer.GetSwitch("autoclear")?.SetValue(QuickFindSystem.ModConfig.AutoClear);
            SingleComposer.GetTextInput("highlightcolor")?.SetValue(QuickFindSystem.ModConfig.HighlightColorHex);
        }

        /// <summary>
        /// The dialog has no toggle key of its own; QuickFindSystem opens it from its hotkey
        /// handler.
        /// </summary>
        public override string ToggleKeyCombinationCode => null;
        public override bool PrefersUngrabbedMouse => false;

        public override void OnGuiOpened()
        {
            SetupDialog();
            // Auto-clear runs after SetupDialog has restored the old text, so it must clear both
            // the input element and SearchText.
            if(QuickFindSystem.ModConfig.AutoClear)
            {
                SingleComposer.GetTextInput("search").SetValue("");
                SearchText = "";
            }
            FocusTextInput();
        }

        public override void OnGuiClosed()
        {
            // This saves any settings changed while the dialog was open.
            QuickFindSystem.SaveModConfig(capi);
        }

        public void FocusTextInput()
        {
            // Focusing the dialog and then the search input lets typing go straight into the
            // search field.
            Focus();
            SingleComposer.GetTextInput("search").OnFocusGained();
        }
    }
}
