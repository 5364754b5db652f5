/*
 * Defines an abstract member that reads and writes through a context, and a Property variant that
 * routes each read and write to optional getter and setter functions. After a successful call, the
 * property takes the call's result off the context; a non-null return means an error.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal abstract class SwfMemberData {

		abstract public SwfData GetData( SwfContext context,ref SwfData.Invocation invoke,out SwfData outV );
		abstract public SwfData SetData( SwfContext context,ref SwfData.Invocation invoke,string key,SwfData v );

		public sealed class Property:SwfMemberData {
			private SwfData.Function _getter;
			private SwfData.Function _setter;

			public Property(SwfData.Function getter,SwfData.Function setter) {
				//	We allow either to be null.
				_getter=getter;
				_setter=setter;
			}
			public Property(SwfData.ConstructInfoT info,
				SwfData.Function funcPrototype,SwfData.Function.cxl getter,SwfData.Function.cxl setter):this(
					new SwfData.Function.DelegateFunction(info,funcPrototype,getter,0),
					new SwfData.Function.DelegateFunction(info,funcPrototype,setter,1)) {
			}
			public override SwfData GetData(SwfContext context,ref SwfData.Invocation invoke,out SwfData outV) {
				// Without a getter, a read yields undefined and reports no error.
				if (_getter==null) {
					outV=SwfData.Undefined.Instance;
					return null;
				}
				//	We copy this because we don't want any changes
				//	we make for this API call to effect the caller
				SwfData.CallArgs args=new SwfData.CallArgs(ref invoke,null);
				SwfData err=_getter.Call(context,ref args);
				if (err!=null) {
					outV=SwfData.Undefined.Instance;
					return err;
				}
				// The getter's result is popped into outV, and whatever Pop returns is passed back
				// as the error.
				return context.Pop(out outV);
			}
			public override SwfData SetData(SwfContext context,ref SwfData.Invocation invoke,string key,SwfData v) {
				// Without a setter, the write is ignored and succeeds.
				if (_setter==null) {
					return null;
				}

				// The setter receives the new value as its only argument.
				SwfData.CallArgs args=new SwfData.CallArgs(ref invoke,new SwfData.InternalArguments(
					new SwfData[] {v},0u));

				SwfData err=_setter.Call(context,ref args);
				if (!context.ErrorIsNullOrSilent(err)) {
					return err;
				}
				// The setter's result is discarded; if discarding reports nothing, the earlier
				// silent error, or null, is returned.
				return context.PopDiscard() ?? err;
			}
		}

	}
}
