/*
 * Contract for a view of markup content that sets its fonts, content and size, lays it out, and
 * pauses or resumes the pagelets it contains.
 */
using UnityEngine;

public interface Browser {
	void UpdateLayout();
	void SetDefaultFont( string defaultFontName );
	void SetDefaultFont( string defaultFontName, float defaultTextScale, Color defaultTextColor );
	/// <summary>
	/// Every SetContent overload has updateLayout default to false, so layout is left to
	/// UpdateLayout unless the caller passes true.
	/// </summary>
	void SetContent( string markupContent, bool updateLayout=false );
	void SetContent( BrowserDocument document, bool updateLayout=false );
	void SetContentFromTextAsset( string textAssetResourceId, bool updateLayout=false );
	void SetSize( float width, float height );
	void SetSize( float width, float height, float marginFraction );
	void SetSize( float width, float height, float leftMarginFraction, float topMarginFraction, float rightMarginFraction, float bottomMarginFraction );
	void SuspendPagelets();
	void ResumePagelets();
}
