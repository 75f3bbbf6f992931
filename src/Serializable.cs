/// <summary>
/// An object with a serial id that saves and loads itself through a Serializer under a key prefix.
/// </summary>
public interface Serializable {
	int		serialUID	{get;set;}

	void	Save( Serializer serializer, string keyPrefix );
	void	Load( Serializer serializer, string keyPrefix );
}
