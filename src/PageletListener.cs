/// <summary>
/// Receives requests from a pagelet to be maximized or minimized.
/// </summary>
public interface PageletListener
{
	void	RequestMaximize( Pagelet pagelet );
	void	RequestMinimize( Pagelet pagelet );
}
