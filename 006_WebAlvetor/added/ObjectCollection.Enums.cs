partial class ObjectCollection
{
	internal enum ObjEntityRole
	{
		XRef = 0,
		PrivateXRef = 1,
		PrivateStreamData = 2,
		Root = 3,
	}
	internal enum ObjLocationType
	{
		FirstLast = 0,
		FirstNotLast = 1,
		NotFirstLast = 2,
	}
}
