public interface Stylable {
	/// <summary>
	/// Applies a Style object to this element.
	/// </summary>
	void	SetStyle( Style style );
}
