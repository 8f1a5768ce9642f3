/// <summary>
/// The input starts empty, not null, until the player types.
/// </summary>
public class InputAndPreviewListItem : GenericListItem
{
    /// <summary>
    /// What the player typed
    /// </summary>
    public string input = "";

    public string getValue()
    {
        return input;
    }
}
