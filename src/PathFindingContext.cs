/// <summary>
/// Gives a search its mover, source tile and search distance.
/// </summary>
public interface PathFindingContext {
	Mover getMover();

	int getSourceX();
	int getSourceY();

	int getSearchDistance();
}
