/*
 * A DispatchProxy that sends every interface call to a ProxyBase handler along with the stored
 * target object. Create builds the proxy either generically or, for a Type known only at run time,
 * through reflection, and then sets the handler. Invoke binds the method and then has the handler
 * execute it.
 */
using System;
using System.Reflection;

internal class InterfaceProxy
	: DispatchProxy
	{
internal ProxyBase handler;
internal object targetObject;
private MethodBase lastMethod;
private BindingCache binding;

	public InterfaceProxy()
		: base()
		{
		}

	public static InterfaceProxy Create<TInterface>(ProxyBase a)
		{
InterfaceProxy b = (InterfaceProxy)(object)DispatchProxy.Create<TInterface, InterfaceProxy>();
b.handler = a;
return b;
		}

	public static InterfaceProxy Create(Type a, ProxyBase b)
		{
// Closes DispatchProxy's parameterless generic Create over the requested interface and this proxy
// type.
InterfaceProxy e = (InterfaceProxy)typeof(DispatchProxy).GetMethod(ManifestStrings.ResolveString(-42026404), BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null).MakeGenericMethod(new Type[] {a, typeof(InterfaceProxy)}).Invoke(null, null);
e.handler = b;
return e;
		}

	public static DispatchProxy Unwrap(object a)
		{
return (InterfaceProxy)a;
		}

	public object AsProxy()
		{
return this;
		}

	protected override object Invoke(MethodInfo a, object[] b)
		{
Bind(a);
int e;
return handler.Execute(binding, targetObject, a, b, out e);
		}

	public void Bind(MethodBase a)
		{
// The cached binding is reused only when the same method is called twice in a row; otherwise null
// makes the handler build a fresh one.
binding = handler.InvokeOnce(a == lastMethod ? binding : null, targetObject, a, true);
lastMethod = a;
		}
	}
