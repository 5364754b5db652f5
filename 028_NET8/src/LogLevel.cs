/// <summary>
/// Verbose through Error rise from 1 to 4, with Default as 0.
/// </summary>
internal enum LogLevel : int
{
	Default = 0,
	Verbose = 1,
	Info = 2,
	Warning = 3,
	Error = 4,
}
