/// <summary>
/// Anchors for placing an element; TOP_LEFT = 0 is the default value.
/// </summary>
public enum ElementStyle {
	TOP_LEFT 	= 0,
	TOP_RIGHT 	= 1,
	CENTRE 		= 2
}
