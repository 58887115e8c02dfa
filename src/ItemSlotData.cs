/// <summary>
/// Per-slot memory of the background color to restore after highlighting.
/// </summary>
public class ItemSlotData
{
    public string OriginalColor = null;
}
