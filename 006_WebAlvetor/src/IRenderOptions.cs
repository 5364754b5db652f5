/// <summary>
/// Enabled check plus setters for nullable left, top, right and bottom values and a name.
/// </summary>
internal interface IRenderOptions
{
	bool IsEnabled();
	void SetLeft(double? value);
	void SetTop(double? value);
	void SetRight(double? value);
	void SetBottom(double? value);
	void SetName(string name);
}
