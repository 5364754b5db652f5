internal partial struct ExceptionBlockFlags
{
	public void sxs(byte value) { SetValue(value); }
	public bool sxx() { return IsCatchInRegister(); }
	public bool HasCatch() { return HasCatchBlock(); }
	public bool HasFinally() { return HasFinallyBlock(); }
	public bool StoresInSlot() { return IsCatchInRegister(); }
}
