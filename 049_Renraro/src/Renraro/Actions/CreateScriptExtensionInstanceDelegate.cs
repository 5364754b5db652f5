/*
 * Factory signature that builds an ActScriptBase from a property name and script parameters.
 */
namespace Renraro.Actions
{
    public delegate ActScriptBase CreateScriptExtensionInstanceDelegate(string propertyName, ActScriptParameters P);
}
