/// <summary>
/// Takes named string parameters and returns its content as a string.
/// </summary>
public interface Include {
	void	SetConfigParameter( string name, string value );
	string GetContent();
}
