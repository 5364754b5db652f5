using System;

[System.ComponentModel.Category("Settings")]
internal sealed class ScriptOptions : Scripting.ScriptBinding<ScriptContext, ScriptArgs> {
	private Boolean createGlobals;

	/// <summary>Creates a new options object for running JavaScript code.</summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Creates a new options object for running JavaScript code.")]
	public ScriptOptions() {
		// Globals are on by default; callers must clear the flag to skip them.
		CreateGlobals = true;
	}
	/// <summary>Gets or sets whether to create certain predefined global variables and execute some JavaScript code defined in the document.</summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Gets or sets whether to create certain predefined global variables and execute some JavaScript code defined in the document.")]
	public Boolean CreateGlobals {
		get => createGlobals;
		set => createGlobals = value;
	}
	/// <summary>Occurs after the JavaScript engine is initialized and before the specified JavaScript code is executed.</summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Occurs after the JavaScript engine is initialized and before the specified JavaScript code is executed.")]
	public event Func<ScriptContext, Object> EngineInitialized;

	/// <summary>
	/// The setup hook is whatever handlers are subscribed to EngineInitialized, and it is null when
	/// nothing is subscribed.
	/// </summary>
	Func<ScriptContext, Object> Scripting.ScriptBinding<ScriptContext, ScriptArgs>.SetUp => EngineInitialized;

	Scripting.ScriptInvocation<ScriptContext, ScriptArgs> Scripting.ScriptBinding<ScriptContext, ScriptArgs>.NewInvoke(Object importer)
	{
		// The importer must be a Document3, or the cast throws InvalidCastException.
		JavaScriptContext ret = new JavaScriptContext((Document3)importer, this);
		// The context keeps the invocation it is paired with, and NewCall later recovers the
		// context through its Receiver.
		ret.Bridge = new Scripting.ScriptInvocation<ScriptContext, ScriptArgs>(ret, this);
		return ret.Bridge;
	}

	ScriptContext Scripting.ScriptBinding<ScriptContext, ScriptArgs>.NewCall(Scripting.ScriptInvocation<ScriptContext, ScriptArgs> relativity, IntPtr arg1, IntPtr arg2, UInt16 arg3, IntPtr arg4)
	{
		// Receiver must be the JavaScriptContext created by NewInvoke; any other object makes the
		// cast throw.
		return new ScriptContext((JavaScriptContext)(Object)relativity.Receiver, arg1, arg2, arg3, arg4);
	}
}
