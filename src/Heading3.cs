/// <summary>
/// Adds nothing to TextElement; only the type itself differs.
/// </summary>
public class Heading3 : TextElement {
}
