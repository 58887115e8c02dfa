// Plays the game's part: loads QuickFind into the stand-in API as the game does, then turns each
// line of standard input into a user action and prints the dialog and the opened inventories.
using QuickFind;
using Vintagestory.API.Client;
using Vintagestory.API.Common;

// The mod is started the way the game would start it: StartClientSide runs only if the mod agrees
// to load on the client.
var capi = new ICoreClientAPI();
var mod = new QuickFindSystem();
if (mod.ShouldLoad(EnumAppSide.Client))
    mod.StartClientSide(capi);

string line;
while ((line = Console.ReadLine()) != null)
{
    // Splitting at the first space only keeps any spaces in the argument: "type apple pie" gives
    // the command "type" and the argument "apple pie". A blank line gives an empty command, which
    // is reported as unknown.
    var words = line.Trim().Split(' ', 2);
    string argument = words.Length > 1 ? words[1] : "";
    // This is null while no dialog is open, which turns the dialog commands into no-ops.
    var composer = capi.Gui.OpenedGuis.FirstOrDefault()?.SingleComposer;
    switch (words[0])
    {
        case "open":
            // Each comma-separated entry becomes one slot: "Apple,,Birch log #AA0000" opens three
            // slots, and the middle one is empty.
            capi.World.Player.InventoryManager.OpenedInventories.Add(argument.Split(',').Select(ParseSlot).ToArray());
            break;
        case "key":
            var keys = argument.ToLower().Split('+');
            // "ctrl+x" splits into "ctrl" and "x": the last part must name a key and every earlier
            // part a modifier. IsDefined rejects numbers such as "5", which TryParse alone would
            // accept.
            if (Enum.TryParse(keys[^1], true, out GlKeys key) && Enum.IsDefined(key) && keys[..^1].All(modifier => modifier is "alt" or "ctrl" or "shift"))
                capi.Input.PressKey(new KeyCombination(key, keys.Contains("alt"), keys.Contains("ctrl"), keys.Contains("shift")));
            else
                Console.WriteLine($"unknown key: {argument}");
            break;
        case "type":
            composer?.GetTextInput("search").SetValue(argument);
            break;
        case "gear":
            composer?.GetSwitch("wpGear").Click();
            break;
        case "autoclear":
            // These elements exist only while the settings row is shown, so the lookup may give
            // null.
            composer?.GetSwitch("autoclear")?.Click();
            break;
        case "color":
            composer?.GetTextInput("highlightcolor")?.SetValue(argument);
            break;
        case "close":
            composer?.OnTitleBarClose();
            break;
        case "tick":
            capi.World.Tick();
            break;
        default:
            Console.WriteLine($"unknown command: {words[0]}");
            break;
    }
    Print();
}

// "NAME", "NAME #RRGGBB" or "" (an empty slot).
static ItemSlot ParseSlot(string entry)
{
    // In "Birch log #AA0000" the '#' is at index 10, which gives the name "Birch log" and the
    // colour "#AA0000"; an empty name leaves the slot empty.
    int hash = entry.IndexOf('#');
    string name = (hash < 0 ? entry : entry[..hash]).Trim();
    return new ItemSlot { Itemstack = name == "" ? null : new ItemStack(name), HexBackgroundColor = hash < 0 ? null : entry[hash..].Trim() };
}

void Print()
{
    var dialog = capi.Gui.OpenedGuis.FirstOrDefault();
    if (dialog == null)
    {
        Console.WriteLine("dialog closed");
    }
    else
    {
        var search = dialog.SingleComposer.GetTextInput("search");
        var autoClear = dialog.SingleComposer.GetSwitch("autoclear");
        // The settings are printed only while the auto clear switch exists, that is, while the
        // settings row is shown.
        Console.WriteLine($"dialog open, search \"{search.Text}\"" + (search.Focused ? " (focused)" : "")
            + (autoClear == null ? "" : $", auto clear {(autoClear.On ? "on" : "off")}, colour {dialog.SingleComposer.GetTextInput("highlightcolor").Text}"));
    }
    foreach (var inventory in capi.World.Player.InventoryManager.OpenedInventories)
        Console.WriteLine(string.Join(" | ", inventory.Select(slot => $"{slot.Itemstack?.GetName() ?? "(empty)"} {slot.HexBackgroundColor ?? "-"}")));
}
