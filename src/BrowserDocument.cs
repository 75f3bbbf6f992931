using System.Collections.Generic;

/// <summary>
/// A parsed document: its elements in order, and optional background element names for the left
/// and right sides.
/// </summary>
public class BrowserDocument {
	public List<BrowserElement> elementList = new List<BrowserElement>();
	public string leftBackground;
	public string rightBackground;
}
