// Restored for the build: the try-block flags of a script Try record under the names its readers use.
// ActionReader sets the record's flag byte with sxs(buffer[2]) and then reads one register byte when sxx() holds
// and a catch name otherwise; Evaluator2 runs the catch block when HasCatch(), binds the caught value into a local
// slot (node.Kind3) when StoresInSlot() and into a named scope member otherwise, and runs the finally block when
// HasFinally(). This struct declares SetValue(byte), HasCatchBlock, HasFinallyBlock and IsCatchInRegister.
internal partial struct ExceptionBlockFlags
{
	public void sxs(byte value) { SetValue(value); }
	public bool sxx() { return IsCatchInRegister(); }
	public bool HasCatch() { return HasCatchBlock(); }
	public bool HasFinally() { return HasFinallyBlock(); }
	public bool StoresInSlot() { return IsCatchInRegister(); }
}
