/// <summary>
/// Declares no members, so it behaves exactly as TextElement does.
/// </summary>
public class Heading2 : TextElement {
}
