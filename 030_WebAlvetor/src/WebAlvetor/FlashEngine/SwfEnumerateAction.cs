using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	sealed class SwfEnumerateAction : SwfAction
	{
		public SwfEnumerateAction() : base() { }

		public override string ToString()
		{
			return "Enumerate";
		}

		public override SwfActionType ActionType
		{
			get { return SwfActionType.Enumerate; }
		}

		/// <summary>
		/// Like Enumerate2, but pops a variable path instead of a value; "a:b" resolves "a" first,
		/// then reads member "b" from it.
		/// </summary>
		public override SwfData Execute(SwfContext context)
		{
			// pop a value from the stack
			SwfData err;
			string name;
			err = context.PopString(out name);
			if (err != null)
				return context.PushNullIfSilent(err);

			// The last colon splits the path, so in "x:y:z" the member is "z" and "x:y" is
			// resolved as data.
			int colon = name.LastIndexOf(':');
			SwfData data;
			if (colon < 0)
			{
				err = context.GetData(name, out data);
				if (err != null)
					return context.PushNullIfSilent(err);
				// An unknown variable enumerates as empty: only the null sentinel is pushed.
				if (data == null)
					return context.PushNull();
			}
			else
			{
				err = context.GetData(name.Substring(0, colon), out data);
				if (err != null)
					return context.PushNullIfSilent(err);
				SwfData.Object dataObject = data as SwfData.Object;
				// A path whose prefix is not an object has no member to read, so only the null
				// sentinel is pushed.
				if (dataObject == null)
					return context.PushNull();
				SwfData.Object setReference;
				err = dataObject.Get(context, dataObject, name.Substring(colon + 1), out data, out setReference);
				if (err != null)
					return context.PushNullIfSilent(err);
			}

			// try to convert it to an object
			SwfData.Object o;
			err = data.ToObject(context.GlobalObject, out o);
			if (err != null)
			{
				// Undefined and null enumerate as empty instead of raising the conversion error.
				if (data == SwfData.Undefined.Instance || data == SwfData.Null.Instance) //hack
					return context.PushNull();
				return context.PushNullIfSilent(err);
			}

			// put all own and inherited properties into a dictionary that
			// will be used to keep track of which properties have been enumerated
			Dictionary<string, bool> enumeratedProperties = new Dictionary<string, bool>(StringComparer.Ordinal);
			// Own keys go in first, so an own key's accessibility decides over the same key on a
			// prototype.
			foreach (string key in o.AllOwnEnumerableKeys)
				enumeratedProperties.Add(key, o.CanEnumerateOwn(key));
			// go up the prototype chain
			SwfData.Object p = o.Prototype;
			while (p != null)
			{
				// for each key, enumerate only if its not already been enumerated, ie, its not already in the dictionary
				foreach (string key in p.AllOwnEnumerableKeys)
				{
					// The nearest definition of a key wins; later prototypes cannot add it back or
					// hide it.
					if (!enumeratedProperties.ContainsKey(key))
						enumeratedProperties.Add(key, p.CanEnumerateOwn(key));
				}
				p = p.Prototype;
			}

			// put a null on the stack
			err = context.PushNull();
			if (err != null)
				return err;

			// loop over the accessible enumerated properties and
			// push their names onto the stack
			foreach (KeyValuePair<string, bool> kvp in enumeratedProperties)
			{
				if (kvp.Value) // can access own
				{
					err = context.Push(kvp.Key);
					if (err != null)
						return err;
				}
			}

			return null;
		}
	}
}
