/// <summary>
/// An atlas element shown as a sprite. The width is in points, or a percentage of the browser's
/// content width when widthPercent is set.
/// </summary>
public class Image : BrowserElement {
	public ElementStyle style;
	public int width;
	public bool widthPercent;
	public string src;
}
