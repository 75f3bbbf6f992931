/// <summary>
/// A dialog with a size and position that can be scaled, shown and hidden.
/// </summary>
public interface Dialog {
	float	GetWidth();
	float	GetHeight();
	float	GetAspectRatio();
	void	SetScale( float scalingFactor );
	void	SetPosition( float x, float y );
	void	Show();
	void	Hide();
}
