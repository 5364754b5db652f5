partial class InstalledFont
{
	internal enum FontWeight
	{
		Normal = 400,
		Bold = 700,
	}
}
