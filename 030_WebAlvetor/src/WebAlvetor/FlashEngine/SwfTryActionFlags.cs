/*
 * Packs the flag byte of a try action into one field, with a property for each of three bits:
 * whether a catch block exists, whether a finally block exists, and whether the caught value goes
 * to a register. RawByte reads or writes the whole byte, while each boolean setter changes only
 * its own bit.
 */
using System;

namespace WebAlvetor.FlashEngine
{
    struct SwfTryActionFlags
    {
        ActionFlags _flags;

        [Flags]
        enum ActionFlags
            : byte
        {
            HasCatch = 1,
            HasFinally = 2,
            CatchInRegister = 4
        }

        /// <summary>
        /// Sets or clears one bit only; e.g. with 0x07, clearing HasFinally gives 0x05.
        /// </summary>
        void SetFlag(ActionFlags flag, bool v)
        {
            if (v)
            {
                _flags |= flag;
            }
            else
            {
                _flags &= ~flag;
            }
        }

        public override string ToString()
        {
            return _flags.ToString();
        }

        public byte RawByte
        {
            get
            {
                return (byte)_flags;
            }
            set
            {
                // Any byte is accepted, and bits beyond the three named flags are kept here, which
                // makes ToString print the plain number for such a value.
                _flags = (ActionFlags)value;
            }
        }

        public bool HasCatch
        {
            get
            {
                return (_flags & ActionFlags.HasCatch) != 0;
            }
            set
            {
                SetFlag(ActionFlags.HasCatch, value);
            }
        }

        public bool HasFinally
        {
            get
            {
                return (_flags & ActionFlags.HasFinally) != 0;
            }
            set
            {
                SetFlag(ActionFlags.HasFinally, value);
            }
        }

        public bool CatchInRegister
        {
            get
            {
                return (_flags & ActionFlags.CatchInRegister) != 0;
            }
            set
            {
                SetFlag(ActionFlags.CatchInRegister, value);
            }
        }
    }
}
