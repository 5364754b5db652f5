/*
 * Names five operation kinds: keep, add, replace, delete and ignore.
 */
namespace Renraro.ImporterPTableBased
{
    public enum OperationKind { Keep, Add, Replace, Delete, Ignore }
}
