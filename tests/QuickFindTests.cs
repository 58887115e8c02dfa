using QuickFind;
using Vintagestory.API.Client;
using Vintagestory.API.Common;
using Vintagestory.API.Config;
using Xunit;

// One class, so the tests run one at a time: the mod's settings are static.
public class QuickFindTests : IDisposable
{
    readonly string configFile;
    ICoreClientAPI capi;

    public QuickFindTests()
    {
        // The settings path is static and shared, so it is set before Start so that every load and
        // store in this test goes to a fresh, empty folder.
        GamePaths.ModConfig = Directory.CreateTempSubdirectory().FullName;
        configFile = Path.Combine(GamePaths.ModConfig, "quickfindconfig.json");
        Start();
    }

    public void Dispose() => Directory.Delete(GamePaths.ModConfig, true);

    void Start()
    {
        capi = new ICoreClientAPI();
        var mod = new QuickFindSystem();
        if (mod.ShouldLoad(EnumAppSide.Client))
            mod.StartClientSide(capi);
    }

    GuiComposer Composer => capi.Gui.OpenedGuis.Single().SingleComposer;
    void CtrlX() => capi.Input.PressKey(new KeyCombination(GlKeys.X, false, true, false));
    void Type(string text) => Composer.GetTextInput("search").SetValue(text);
    void Gear() => Composer.GetSwitch("wpGear").Click();
    void Close() => Composer.OnTitleBarClose();

    ItemSlot[] Open(params string[] names)
    {
        // Birch log always starts with its own colour, #AA0000, so a test can see highlighting
        // replace that colour and clearing put it back; a null name gives an empty slot.
        var slots = names.Select(name => new ItemSlot { Itemstack = name == null ? null : new ItemStack(name), HexBackgroundColor = name == "Birch log" ? "#AA0000" : null }).ToArray();
        capi.World.Player.InventoryManager.OpenedInventories.Add(slots);
        return slots;
    }

    static string[] Colors(ItemSlot[] slots) => slots.Select(slot => slot.HexBackgroundColor).ToArray();

    [Fact]
    public void LoadsOnTheClientOnlyAndRegistersOnStart()
    {
        Assert.False(new QuickFindSystem().ShouldLoad(EnumAppSide.Server));
        Assert.Equal(new KeyCombination(GlKeys.X, false, true, false), capi.Input.HotKeys["quickfind"]);
        Assert.Single(capi.World.TickListeners);
        Assert.True(File.Exists(configFile));
    }

    [Fact]
    public void CtrlXOpensTheDialogWithTheSearchFocusedAndRefocusesIt()
    {
        // X without Ctrl is not the registered combination, so no dialog opens.
        capi.Input.PressKey(new KeyCombination(GlKeys.X, false, false, false));
        Assert.Empty(capi.Gui.OpenedGuis);
        CtrlX();
        Assert.True(Composer.GetTextInput("search").Focused);
        // Clicking the gear takes the focus away from the search, so the second Ctrl+X shows that
        // pressing it while the dialog is open focuses the search again.
        Gear();
        Assert.False(Composer.GetTextInput("search").Focused);
        CtrlX();
        Assert.True(Composer.GetTextInput("search").Focused);
    }

    [Fact]
    public void SearchHighlightsMatchingNamesInAnyCaseAndRestoresTheRest()
    {
        var chest = Open("Apple", "Birch log", null, "apple pie");
        CtrlX();
        Type("log");
        // The empty slot stays uncoloured, and "APP" on the next step matches both "Apple" and
        // "apple pie", so matching ignores case.
        Assert.Equal(new[] { null, "#00FF00", null, null }, Colors(chest));
        Type("APP");
        Assert.Equal(new[] { "#00FF00", "#AA0000", null, "#00FF00" }, Colors(chest));
        Type("");
        Assert.Equal(new[] { null, "#AA0000", null, null }, Colors(chest));
    }

    [Fact]
    public void TickHighlightsInAnInventoryOpenedLater()
    {
        CtrlX();
        Type("apple");
        // The backpack is opened after the search was typed, so only the tick can have coloured
        // it.
        var backpack = Open("Apple");
        capi.World.Tick();
        Assert.Equal("#00FF00", backpack[0].HexBackgroundColor);
    }

    [Fact]
    public void ClosingRestoresColoursAndWritesTheSettings()
    {
        var chest = Open("Birch log");
        CtrlX();
        Type("birch");
        // Deleting the file first proves that closing the dialog writes the settings itself.
        File.Delete(configFile);
        Close();
        Assert.Empty(capi.Gui.OpenedGuis);
        Assert.Equal("#AA0000", chest[0].HexBackgroundColor);
        Assert.True(File.Exists(configFile));
    }

    [Fact]
    public void GearShowsAndHidesTheSettingsRowKeepingTheSearch()
    {
        CtrlX();
        Type("apple");
        Gear();
        Assert.True(Composer.GetSwitch("autoclear").On);
        Assert.Equal("#00FF00", Composer.GetTextInput("highlightcolor").Text);
        Gear();
        Assert.Null(Composer.GetSwitch("autoclear"));
        Assert.Equal("apple", Composer.GetTextInput("search").Text);
    }

    [Fact]
    public void AutoClearEmptiesTheSearchOnOpenUnlessSwitchedOff()
    {
        var chest = Open("Apple");
        CtrlX();
        Type("apple");
        Close();
        CtrlX();
        Assert.Equal("", Composer.GetTextInput("search").Text);
        Assert.Null(chest[0].HexBackgroundColor);
        Gear();
        Composer.GetSwitch("autoclear").Click();
        Type("apple");
        Close();
        CtrlX();
        Assert.Equal("apple", Composer.GetTextInput("search").Text);
        Assert.Equal("#00FF00", chest[0].HexBackgroundColor);
    }

    [Fact]
    public void HighlightColourTakesHexOfSevenCharactersOnly()
    {
        var chest = Open("Apple");
        CtrlX();
        Type("apple");
        Gear();
        foreach (var text in new[] { "#0000FF", "#0000FF00", "#GG0000" })
            Composer.GetTextInput("highlightcolor").SetValue(text);
        capi.World.Tick();
        Assert.Equal("#0000FF", chest[0].HexBackgroundColor);
    }

    [Fact]
    public void SettingsChangedInTheDialogAreWhatTheNextStartLoads()
    {
        CtrlX();
        Gear();
        Composer.GetSwitch("autoclear").Click();
        Composer.GetTextInput("highlightcolor").SetValue("#0000FF");
        Close();
        // This second start reads the settings file that was written when the dialog closed.
        Start();
        CtrlX();
        Gear();
        Assert.False(Composer.GetSwitch("autoclear").On);
        Assert.Equal("#0000FF", Composer.GetTextInput("highlightcolor").Text);
    }

    [Fact]
    public void UnreadableSettingsGiveTheDefaultsAndAreLeftAsTheyAre()
    {
        File.WriteAllText(configFile, "not json");
        // This is set to false first, so reading true after Start shows that unreadable settings
        // give the default rather than keep what was in memory.
        QuickFindSystem.ModConfig.AutoClear = false;
        Start();
        Assert.True(QuickFindSystem.ModConfig.AutoClear);
        Assert.Equal("not json", File.ReadAllText(configFile));
    }
}
