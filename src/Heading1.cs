/// <summary>
/// A TextElement subclass with no members of its own, inheriting everything unchanged.
/// </summary>
public class Heading1 : TextElement {
}
