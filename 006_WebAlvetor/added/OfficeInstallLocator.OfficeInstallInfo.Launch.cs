// The Word and Excel launchers read the install record's executable as GetExecutablePath() / GetPath(). The record
// declares four executable getters whose file names are the ones GetProductName gives Product1, Product2, Product3
// and Product6; with ProductKind's Word = Product1 and Excel = Product2 (judgement, see added/ProductKind.cs) they are
// the primary and the secondary executable.
internal static partial class OfficeInstallLocator
{
	internal sealed partial class OfficeInstallInfo
	{
		public string GetExecutablePath() { return GetPrimaryExecutablePath(); }
		public string GetPath() { return GetSecondaryExecutablePath(); }
	}
}
