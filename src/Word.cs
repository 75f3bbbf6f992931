/// <summary>
/// One word, or the single space between two words. scalingFactor multiplies the browser's
/// default text scale.
/// </summary>
public class Word {
	public string text;
	public float scalingFactor = 1f;
	public string fontName;

	public void SetFont(string fontName, bool bold, bool italic) {
		this.fontName = fontName;
	}
}
