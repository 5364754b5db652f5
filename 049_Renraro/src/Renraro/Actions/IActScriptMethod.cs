/*
 * Internal contract for a script method that is invoked with ActScriptParameters and returns an
 * untyped object.
 */
namespace Renraro.Actions
{
    internal interface IActScriptMethod
    {
        object Invoke(ActScriptParameters p);
    }
}
