/// <summary>
/// A single bool check for whether the object is valid.
/// </summary>
internal interface IValidatable
{
	bool IsValid();
}
