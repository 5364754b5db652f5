/*
 * List of T0 that also stores a Func<T1> callback, read and replaced through get and set methods.
 */
using System;
using System.Collections.Generic;

internal interface IBidirectionalList<T0, T1> : IList<T0>, ICollection<T0>, IEnumerable<T0>, System.Collections.IEnumerable
{
	Func<T1> GetCallback();
	void SetCallback(Func<T1> callback);
}
