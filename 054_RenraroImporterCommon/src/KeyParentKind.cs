/*
 * Three levels: Key, Key with Parent, and Key with Parent and ToParent.
 */
namespace Renraro.ImporterCommon
{
    public enum KeyParentKind
    {
        Key,
        KeyAndParent,
        KeyAndParentAndToParent
    }
}
