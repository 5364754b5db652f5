partial class ColorModels
{
	internal enum BlackPreservationMode
	{
		PreserveK = 0,
	}
}
