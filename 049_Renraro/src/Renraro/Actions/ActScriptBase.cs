namespace Renraro.Actions
{
    /// <summary>Base of script extensions: named methods a script can call with parameters.</summary>
    public abstract class ActScriptBase
    {
        protected ActScriptBase(string propertyName, ActScriptParameters parameters)
        {
            PropertyName = propertyName;
            Parameters = parameters;
        }

        public string PropertyName { get; }
        public ActScriptParameters Parameters { get; }
    }
}
