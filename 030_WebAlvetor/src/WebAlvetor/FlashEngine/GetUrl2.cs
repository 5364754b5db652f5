/*
 * Models the GetUrl2 action and its flag byte; running the action only returns the context's
 * not-implemented error. In the flag byte, bits 0 and 1 are LoadVariables and LoadTarget, and the
 * top two bits encode the request method.
 */
using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	sealed class SwfGetUrl2Action : SwfAction
	{
		public SwfGetUrl2ActionFlags ActionFlags;

		public SwfGetUrl2Action() : base() { }

		public override string ToString()
		{
			return "GetUrl2 Flags=" + ActionFlags.ToString() + ">";
		}

		public override SwfActionType ActionType
		{
			get { return SwfActionType.GetUrl2; }
		}

		public override SwfData Execute(SwfContext context)
		{
			return context.NewNotImplementedError(true, this);
		}
	}

	struct SwfGetUrl2ActionFlags
	{
		[Flags]
		private enum ActionFlags : byte
		{
			LoadVariables	= 0x01,
			LoadTarget		= 0x02,
			NoMethod		= 0x00,
			GetMethod		= 0x40,
			PostMethod		= 0x80,
			RequestMethodMask = 0xC0
		}
		
		private ActionFlags _flags;

		private void SetFlag(ActionFlags flag, bool v)
		{
			if (v)
				_flags |= flag;
			else
				_flags &= ~flag;
		}

		public override string ToString()
		{
			return _flags.ToString();
		}

		public byte RawByte
		{
			get { return (byte)_flags; }
			set { _flags = (ActionFlags)value; }
		}

		public bool LoadVariables
		{
			get { return (_flags & ActionFlags.LoadVariables) != 0; }
			set { SetFlag(ActionFlags.LoadVariables, value); }
		}

		public bool LoadTarget
		{
			get { return (_flags & ActionFlags.LoadTarget) != 0; }
			set { SetFlag(ActionFlags.LoadTarget, value); }
		}

		public SwfRequestMethod RequestMethod
		{
			get
			{
				// Only the top two bits are compared. 0xC0, with both bits set, has no named
				// method and reads as None, just like 0x00.
				switch (_flags & ActionFlags.RequestMethodMask)
				{
					case ActionFlags.GetMethod: return SwfRequestMethod.Get;
					case ActionFlags.PostMethod: return SwfRequestMethod.Post;
					default: return SwfRequestMethod.None;
				}
			}
			set
			{
				ActionFlags flag;
				switch (value)
				{
					case SwfRequestMethod.None: flag = ActionFlags.NoMethod; break;
					case SwfRequestMethod.Get: flag = ActionFlags.GetMethod; break;
					case SwfRequestMethod.Post: flag = ActionFlags.PostMethod; break;
					default: return;
				}
				// Clears bits 6 and 7 and sets the chosen method, keeping the load bits; e.g. 0x03
				// set to Post becomes 0x83. An unknown method value changes nothing.
				_flags = (ActionFlags)(((byte)_flags & ~0xC0) | (byte)flag);
			}
		}
	}

}
