/*
 * Runs the Extends action. It pops a subclass object and a superclass function, then gives the
 * subclass a new prototype whose own prototype is the superclass's prototype property. Errors from
 * popping or reading are returned as they are, and any value of the wrong type gives a type error.
 */
using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	sealed class SwfExtendsAction : SwfAction
	{
		public SwfExtendsAction() : base() { }

		public override string ToString()
		{
			return "Extends";
		}

		public override SwfActionType ActionType
		{
			get { return SwfActionType.Extends; }
		}

		public override SwfData Execute(SwfContext context)
		{
			SwfData err;

			SwfData v1, v2;
			err = context.PopTwo(out v1, out v2);
			if (err != null)
				return err;

			SwfData.Object cl = v1 as SwfData.Object;
			if (cl == null)
				return context.NewTypeErrorIn(false, "Class extension is not an object");

			SwfData.Function sup = v2 as SwfData.Function;
			if (sup == null)
				return context.NewTypeErrorIn(false, "Class extension is not an object");

			SwfData inst;
			SwfData.Object setReference;
			err = sup.Get(context, sup, "prototype", out inst, out setReference);
			if (err != null)
				return err;

			SwfData.Object inherit = inst as SwfData.Object;
			if (inherit == null)
				return context.NewTypeErrorIn(false, "Class extension is not an object");
			// This is a fresh object chained to the superclass prototype. Later writes to the
			// subclass prototype land on it, not on the shared superclass prototype.
			SwfData.Object superPrototype = SwfData.Object.NewObjectWithPrototype(context.GlobalObject.ConstructInfo, inherit, sup);

			return cl.Put(context, @"prototype", superPrototype);
		}
	}
}
