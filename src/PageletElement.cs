using System.Collections.Generic;

/// <summary>
/// A pagelet to be created by class name. The two lists are parallel: every attribute of the tag,
/// with its value.
/// </summary>
public class PageletElement : BrowserElement {
	public ElementStyle style;
	public int width;
	public bool widthPercent;
	public string name;
	public string classname;
	public List<string> configParameterNames = new List<string>();
	public List<string> configParameterValues = new List<string>();
}
