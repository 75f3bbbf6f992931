/// <summary>
/// A page break: the browser starts a new page unless the current one is still empty.
/// </summary>
public class Pbr : BrowserElement {
}
