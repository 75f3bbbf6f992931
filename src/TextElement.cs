using System.Collections.Generic;

/// <summary>
/// An element made of words that the browser flows into lines: paragraphs and headings.
/// </summary>
public abstract class TextElement : BrowserElement {
	public List<Word> wordList = new List<Word>();
}
