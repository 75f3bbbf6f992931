/*
 * Font styles for browser text, where BOLDITALIC = 3 equals BOLD | ITALIC.
 */
using UnityEngine;

public enum BrowserFontStyle {
	NORMAL = 0,
	BOLD = 1,
	ITALIC = 2,
	BOLDITALIC = 3
}
