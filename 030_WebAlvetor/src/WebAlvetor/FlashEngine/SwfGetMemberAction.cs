using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	sealed class SwfGetMemberAction : SwfAction
	{
		public SwfGetMemberAction() : base() { }

		public override string ToString()
		{
			return "GetMember";
		}

		public override SwfActionType ActionType
		{
			get { return SwfActionType.GetMember; }
		}

		/// <summary>
		/// Pops the object, then the member name on top of it, and pushes that member's value or
		/// undefined.
		/// </summary>
		public override SwfData Execute(SwfContext context)
		{
			// get two values off the stack
			SwfData err;
			SwfData m;
			SwfData o;
			err = context.PopTwo(out o, out m);
			if (err != null)
				return context.PushUndefinedIfSilent(err);

			// convert the member name to a string
			string memberName;
			err = m._ToString(context, out memberName);
			if (err != null)
				return context.PushUndefinedIfSilent(err);

			// convert the target to an object
			SwfData.Object objectData;
			// A primitive that is not an object is retried as a string object, so string methods
			// still resolve.
			err = o.ToObject(context.GlobalObject, out objectData);
			if (err != null)
			{
				SwfData n;
				string note;
				n = o._ToString(context, out note);
				if (n != null)
					return context.PushUndefinedIfSilent(err);
				objectData = new SwfData.StringObject(context.GlobalObject, note);
				// The string fallback is used only if the string prototype has this member;
				// otherwise undefined and null give undefined silently.
				if (objectData.Prototype == null || objectData.Prototype.GetProperty(memberName) == null)
				{
					if (o == SwfData.Undefined.Instance || o == SwfData.Null.Instance)
						return context.PushUndefined();
					return context.PushUndefinedIfSilent(err);
				}
			}
			
			// read the value of the stored property
			SwfData storedValueData;
			SwfData.Object setReference;
			err = objectData.Get(context, objectData, memberName, out storedValueData, out setReference);
			if (err == null)
				return context.Push(storedValueData);
			// if it failed due to a type error, push undefined
			if (err is SwfData.SwfTypeError)
				return context.PushUndefined();

			return context.PushUndefinedIfSilent(err);
		}
	}
}
