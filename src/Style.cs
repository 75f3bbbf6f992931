/*
 * A plain data holder whose fields are all public and mutable and are never checked. A Style built
 * with the parameterless constructor has null names, zero scales and all-zero colours until the
 * caller sets them. The copy constructor gives an independent instance whose fields start equal to
 * the source's, so one field can be changed without affecting the source.
 */
using UnityEngine;

/// <summary>
/// Colours, element names, font names and scales shared by the user interface. The copy
/// constructor lets a variant change a few fields and keep the rest.
/// </summary>
public class Style
{
	/// <summary>
	/// Colours are structs, so each Style holds its own values and changing a variant's colour
	/// leaves the source unchanged.
	/// </summary>
	public Color color;
	public Color pressedColor;
	public Color backgroundColor;
	public Color backgroundPressedColor;

	/// <summary>
	/// These are names of atlas elements; OptionsDialog, for one, reads arrowLeftElementName and
	/// arrowRightElementName for its arrow buttons.
	/// </summary>
	public string buttonBackgroundElementName;
	public string tickElementName;
	public string crossElementName;
	public string radioElementName;
	public string radioSelectedElementName;
	public string arrowUpElementName;
	public string arrowRightElementName;
	public string arrowDownElementName;
	public string arrowLeftElementName;
	public string sliderBackgroundElementName;
	public string sliderBarElementName;
	public string sliderEndCapLeftElementName;
	public string sliderEndCapRightElementName;
	public string maximizeElementName;
	public string minimizeElementName;
	public string backElementName;
	public string homeElementName;

	/// <summary>
	/// Four font names, one for each combination of bold and italic.
	/// </summary>
	public string fontNameNormal;
	public string fontNameBold;
	public string fontNameItalic;
	public string fontNameBoldItalic;

	public float defaultBrowserTextScale;
	/// <summary>
	/// OptionsDialog sizes its row labels at 0.4 times this value.
	/// </summary>
	public float defaultLabelScale;

	/// <summary>
	/// Each of the browser's page controls comes in a plain and a pressed form, and the page
	/// indicator also has a current form of both, which makes eight names in all.
	/// </summary>
	public string browserPreviousPageElementName;
	public string browserPreviousPagePressedElementName;
	public string browserNextPageElementName;
	public string browserNextPagePressedElementName;
	public string browserPageIndicatorElementName;
	public string browserPageIndicatorPressedElementName;
	public string browserPageIndicatorCurrentElementName;
	public string browserPageIndicatorCurrentPressedElementName;

	/// <summary>
	/// Leaves every field at its default: null names, zero scales and all-zero colours.
	/// </summary>
	public Style()
	{
	}

	/// <summary>
	/// Copies every field one by one, so a field added to the class must also be added here, or
	/// copies will hold its default value. Strings are shared by reference, but assigning a field
	/// of the copy replaces only the copy's reference. A null style throws a NullReferenceException
	/// at the first field read.
	/// </summary>
	public Style(Style style)
	{
		color = style.color;
		pressedColor = style.pressedColor;
		backgroundColor = style.backgroundColor;
		backgroundPressedColor = style.backgroundPressedColor;

		buttonBackgroundElementName = style.buttonBackgroundElementName;
		tickElementName = style.tickElementName;
		crossElementName = style.crossElementName;
		radioElementName = style.radioElementName;
		radioSelectedElementName = style.radioSelectedElementName;
		arrowUpElementName = style.arrowUpElementName;
		arrowRightElementName = style.arrowRightElementName;
		arrowDownElementName = style.arrowDownElementName;
		arrowLeftElementName = style.arrowLeftElementName;
		sliderBackgroundElementName = style.sliderBackgroundElementName;
		sliderBarElementName = style.sliderBarElementName;
		sliderEndCapLeftElementName = style.sliderEndCapLeftElementName;
		sliderEndCapRightElementName = style.sliderEndCapRightElementName;
		maximizeElementName = style.maximizeElementName;
		minimizeElementName = style.minimizeElementName;
		backElementName = style.backElementName;
		homeElementName = style.homeElementName;

		fontNameNormal = style.fontNameNormal;
		fontNameBold = style.fontNameBold;
		fontNameItalic = style.fontNameItalic;
		fontNameBoldItalic = style.fontNameBoldItalic;

		// The scales are plain floats, so a variant can resize its text without touching the
		// source.
		defaultBrowserTextScale = style.defaultBrowserTextScale;
		defaultLabelScale = style.defaultLabelScale;

		browserPreviousPageElementName = style.browserPreviousPageElementName;
		browserPreviousPagePressedElementName = style.browserPreviousPagePressedElementName;
		browserNextPageElementName = style.browserNextPageElementName;
		browserNextPagePressedElementName = style.browserNextPagePressedElementName;
		browserPageIndicatorElementName = style.browserPageIndicatorElementName;
		browserPageIndicatorPressedElementName = style.browserPageIndicatorPressedElementName;
		browserPageIndicatorCurrentElementName = style.browserPageIndicatorCurrentElementName;
		browserPageIndicatorCurrentPressedElementName = style.browserPageIndicatorCurrentPressedElementName;
	}
}
