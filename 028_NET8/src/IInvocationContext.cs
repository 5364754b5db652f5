/*
 * A disposable context that invokes a method at a site, returning a result and status, and tracks
 * an optional depth.
 */
using System;
using System.Reflection;

internal interface IInvocationContext : IDisposable
{
	void Reset();

	object Invoke(InvocationSite site, object target, object state, MethodBase method, object[] arguments, object[] results, out int status);

	int? GetDepth();

	void SetDepth(int? depth);
}
