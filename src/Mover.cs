/// <summary>
/// Marks what walks a found path. The board's map answers the same for every mover, so callers
/// pass null.
/// </summary>
public interface Mover {
}
