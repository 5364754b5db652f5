/*
 * Declares a PCommonColumnBaseException subclass whose only constructor passes a message and
 * column number to the base.
 */
namespace Renraro.ImporterCommon;

public class PImportCantImportToBinaryFeaturesThatAllowsHierarchy : PCommonColumnBaseException
{
	public PImportCantImportToBinaryFeaturesThatAllowsHierarchy(string message, int columnNo)
		: base(message, columnNo)
	{
	}
}
