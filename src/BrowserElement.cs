/// <summary>
/// Base of everything a BrowserDocument's element list holds.
/// </summary>
public abstract class BrowserElement {
}
