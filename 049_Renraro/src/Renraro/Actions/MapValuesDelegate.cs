/*
 * Signature for a mapping that turns one content string into another string.
 */
namespace Renraro.Actions
{
    public delegate string MapValuesDelegate(string content);
}
