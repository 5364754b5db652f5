partial class JsValue
{
	internal enum JsType
	{
		Boolean = 0,
		Null = 1,
		Number = 2,
		String = 3,
		Undefined = 4,
	}
}
