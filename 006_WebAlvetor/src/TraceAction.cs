using WebAlvetor.IG.Atoms;

/// <summary>Pops a string and passes it to the evaluator's message handler.</summary>
internal sealed class TraceAction : Operation {
	
	/// <summary>Constructs a new trace operation.</summary>
	public TraceAction() : base() {
	}
	
	/// <summary>Returns a string that represents this instance.</summary>
	public override string ToString() {
		return ManifestStrings.ResolveString(-42058131);
	}
	
	/// <summary>Returns the kind of this operation.</summary>
	[System.Runtime.CompilerServices.SpecialName()]
	public override OperatorKind Kind() {
		return OperatorKind.Trace;
	}
	
	/// <summary>Computes the value while processing a stack.</summary>
	public override Expression2 Accept(Evaluator2 evaluator) {
		string itemText;
		
		// A non-null result means the popped item was missing or not a string, and is returned
		// unchanged without reaching the handler.
		Expression2 couldNotValidateItemText = evaluator.PopString(out itemText);
		if (couldNotValidateItemText != null) {
			return couldNotValidateItemText;
		}
		evaluator.HandleMessage(itemText);
		// Null here means success with nothing pushed, so the stack shrinks by one.
		return null;
	}
}
