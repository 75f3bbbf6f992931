/// <summary>
/// A TextElement subclass that declares nothing and inherits all its behaviour.
/// </summary>
public class Paragraph : TextElement {
}
