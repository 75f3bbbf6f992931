/// <summary>
/// A line break: the browser leaves one empty line.
/// </summary>
public class Br : BrowserElement {
}
