/// <summary>
/// Owns a visual container; UpdateContainer's elapsed seconds default to zero.
/// </summary>
public interface HasFContainerVisual {
	FContainer container	{get;set;}
	void	CreateContainer();
	void	UpdateContainer( float seconds=0 );
}
