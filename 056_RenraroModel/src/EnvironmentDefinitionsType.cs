/*
 * Byte-backed environment kind: development 0, test 1, production 2.
 */
namespace Renraro.Model
{
    public enum EnvironmentDefinitionsType : byte
    {
        Development = 0,
        Test = 1,
        Production = 2,
    }
}
