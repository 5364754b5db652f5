// Restored for the build: enums nested in ColorModels, missing from every copy; their members are the names the code uses.
partial class ColorModels
{
	internal enum BlackPreservationMode
	{
		PreserveK = 0,
	}
}
