/// <summary>
/// A carriage return: the browser leaves half an empty line.
/// </summary>
public class Cr : BrowserElement {
}
