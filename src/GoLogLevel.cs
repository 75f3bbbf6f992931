/// <summary>
/// Logging levels numbered 0 to 3, from None through Info and Warn to Error.
/// </summary>
public enum GoLogLevel
{
	None,
	Info,
	Warn,
	Error
}
