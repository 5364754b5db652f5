using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	sealed class SwfEnumerate2Action : SwfAction
	{
		public SwfEnumerate2Action() : base() { }

		public override string ToString()
		{
			return "Enumerate2";
		}

		public override SwfActionType ActionType
		{
			get { return SwfActionType.Enumerate2; }
		}

		/// <summary>
		/// Pushes a null sentinel, then the enumerable names, so the consumer can pop names until
		/// it reaches the null.
		/// </summary>
		public override SwfData Execute(SwfContext context)
		{
			SwfData err;
			// pop a value from the stack
			SwfData data;
			err = context.Pop(out data);
			if (err != null)
				return context.PushNullIfSilent(err);
			
			// try to convert it to an object
			SwfData.Object o;
			err = data.ToObject(context.GlobalObject, out o);
			// A value that cannot become an object enumerates as empty: only the null sentinel is
			// pushed.
			if (err != null)
				return (err is SwfData.SwfTypeError) ? context.PushNull() : context.PushNullIfSilent(err);

			// put all own and inherited properties into a dictionary that
			// will be used to keep track of which properties have been enumerated
			Dictionary<string, bool> enumeratedProperties = new Dictionary<string, bool>(StringComparer.Ordinal);
			// Own keys go in first, so an own key's accessibility wins over the same key further
			// up the prototype chain.
			foreach (string key in o.AllOwnEnumerableKeys)
				enumeratedProperties.Add(key, o.CanEnumerateOwn(key));
			// go up the prototype chain
			SwfData.Object p = o.Prototype;
			while (p != null)
			{
				// for each key, enumerate only if its not already been enumerated, ie, its not already in the dictionary
				foreach (string key in p.AllOwnEnumerableKeys)
				{
					// The nearest object that defines a key decides whether it is listed, even if
					// a farther prototype would allow it.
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
				// Keys marked not enumerable stay in the dictionary so that they still hide the
				// same key on deeper prototypes.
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
