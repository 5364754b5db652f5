/*
 * Pairs a disposable object with an exception; Dispose disposes only the held object, and Failure
 * is just carried along.
 */
using System;

internal sealed class ResourcePair : IDisposable {
	
	public IDisposable Disposable;
	public Exception Failure;

	public ResourcePair(IDisposable disposable, Exception failure) {
		Disposable = disposable;
		Failure = failure;
	}
	
	public void Dispose() {
		if (Disposable != null) Disposable.Dispose();
	}
}
