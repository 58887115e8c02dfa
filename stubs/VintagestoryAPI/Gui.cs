// Stand-in for the game's API, not the game: dialogs and their composed elements. It draws nothing;
// bounds, fonts, static text and backgrounds only exist and chain. It keeps the opened dialogs and,
// in each composer, the elements with their handlers, so a user can type into and click them.
using System;
using System.Collections.Generic;

namespace Vintagestory.API.Client
{
    public enum EnumDialogArea { CenterTop }

    public enum ElementSizing { FitToChildren }

    public static class GuiStyle
    {
        public static double ElementToDialogPadding = 20;
    }

    public class CairoFont
    {
        public static CairoFont WhiteSmallText() => new();
    }

    public class ElementBounds
    {
        public ElementSizing BothSizing;
        public static ElementBounds Fill => new();
        /// <summary>
        /// Fixed drops its position and size in this stub, whereas the game's bounds keep them.
        /// </summary>
        public static ElementBounds Fixed(double x, double y, double width, double height) => new();
        public ElementBounds WithAlignment(EnumDialogArea area) => this;
        public ElementBounds WithFixedAlignmentOffset(double x, double y) => this;
        public ElementBounds WithFixedPadding(double padding) => this;
    }

    public static class ElementStdBounds
    {
        public static ElementBounds AutosizedMainDialog => new();
    }

    public class IGuiAPI
    {
        public List<GuiDialog> OpenedGuis = new();

        /// <summary>
        /// The dialog name and bounds are ignored here, while the game's composer is built with
        /// both.
        /// </summary>
        public GuiComposer CreateCompo(string dialogName, ElementBounds bounds) => new();
    }

    public abstract class GuiDialog
    {
        protected ICoreClientAPI capi;
        public GuiComposer SingleComposer;
        public event Action OnClosed;

        public GuiDialog(ICoreClientAPI capi) { this.capi = capi; }

        public abstract string ToggleKeyCombinationCode { get; }
        public virtual bool PrefersUngrabbedMouse => true;

        public bool IsOpened() => capi.Gui.OpenedGuis.Contains(this);

        public bool TryOpen()
        {
            capi.Gui.OpenedGuis.Add(this);
            OnGuiOpened();
            return true;
        }

        public bool TryClose()
        {
            capi.Gui.OpenedGuis.Remove(this);
            OnGuiClosed();
            OnClosed?.Invoke();
            return true;
        }

        public virtual void OnGuiOpened() { }
        public virtual void OnGuiClosed() { }
        public void Focus() { }
    }

    public class GuiElementTextInput
    {
        readonly Action<string> onTextChanged;
        public string Text = "";
        public bool Focused;

        public GuiElementTextInput(Action<string> onTextChanged) { this.onTextChanged = onTextChanged; }

        public void SetValue(string text)
        {
            Text = text;
            onTextChanged(text);
        }

        public void OnFocusGained() { Focused = true; }
    }

    /// <summary>A switch, or an icon button that toggles: a click flips it and calls its handler.</summary>
    public class GuiElementSwitch
    {
        readonly Action<bool> onToggle;
        public bool On;

        public GuiElementSwitch(Action<bool> onToggle) { this.onToggle = onToggle; }

        public void SetValue(bool on) { On = on; }

        public void Click()
        {
            On = !On;
            onToggle(On);
        }
    }

    public class GuiComposer
    {
        readonly Dictionary<string, object> elements = new();
        bool leftOut;
        /// <summary>The close button of the title bar.</summary>
        public Action OnTitleBarClose;

        GuiComposer Add(string key, object element)
        {
            if (!leftOut)
                elements[key] = element;
            return this;
        }

        public GuiComposer AddShadedDialogBG(ElementBounds bounds) => this;
        public GuiComposer BeginChildElements(ElementBounds bounds) => this;
        public GuiComposer EndChildElements() => this;
        public GuiComposer AddStaticText(string text, CairoFont font, ElementBounds bounds) => this;
        /// <summary>
        /// Compose builds and draws nothing in this stub, unlike the game, which renders the
        /// composed elements.
        /// </summary>
        public GuiComposer Compose() => this;

        public GuiComposer AddDialogTitleBar(string text, Action onClose)
        {
            OnTitleBarClose = onClose;
            return this;
        }

        public GuiComposer AddIf(bool condition)
        {
            leftOut = !condition;
            return this;
        }

        public GuiComposer EndIf()
        {
            leftOut = false;
            return this;
        }

        public GuiComposer AddTextInput(ElementBounds bounds, Action<string> onTextChanged, CairoFont font, string key) => Add(key, new GuiElementTextInput(onTextChanged));
        public GuiComposer AddSwitch(Action<bool> onToggle, ElementBounds bounds, string key, double size, double padding) => Add(key, new GuiElementSwitch(onToggle));
        /// <summary>Kept under its icon name, as it has no key.</summary>
        public GuiComposer AddIconButton(string icon, Action<bool> onToggle, ElementBounds bounds) => Add(icon, new GuiElementSwitch(onToggle));

        public GuiElementTextInput GetTextInput(string key) => elements.GetValueOrDefault(key) as GuiElementTextInput;
        public GuiElementSwitch GetSwitch(string key) => elements.GetValueOrDefault(key) as GuiElementSwitch;
    }
}
