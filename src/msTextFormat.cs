/// <summary>
/// An Info node's text format: prefix and suffix around the value, and the number of decimals a
/// number is shown with (-1 keeps the value as it came).
/// </summary>
public class msTextFormat
{
    public string prefix = "";
    public string suffix = "";
    public int decimals = -1;
}
