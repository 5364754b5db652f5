/*
 * Packs the nine DefineFunction2 preload and suppress switches into one 16-bit word. RawUInt16
 * reads or replaces the whole word, and each bool property tests or changes one bit through
 * SetFlag without touching the others. A default-constructed value has every flag cleared.
 */
namespace WebAlvetor.FlashEngine
{
    using System;

    internal struct SwfDefineFunction2ActionFlags
    {
        /// <summary>
        /// Keeps all 16 bits, including the seven above PreloadGlobal that no property names, so a
        /// word set through RawUInt16 reads back unchanged.
        /// </summary>
        private ActionFlags _flags;

        public ushort RawUInt16
        {
            get { return unchecked((ushort)_flags); }
            set { _flags = unchecked((ActionFlags)value); }
        }

        public bool PreloadThis
        {
            // Each getter masks its own bit. For example, a raw word of 0x0005 reads PreloadThis
            // and PreloadArguments as true and every other property as false.
            get { return ((ushort)_flags & (ushort)ActionFlags.PreloadThis) != 0; }
            set { SetFlag(ActionFlags.PreloadThis, value); }
        }

        public bool SuppressThis
        {
            get { return ((ushort)_flags & (ushort)ActionFlags.SuppressThis) != 0; }
            set { SetFlag(ActionFlags.SuppressThis, value); }
        }

        public bool PreloadArguments
        {
            get { return ((ushort)_flags & (ushort)ActionFlags.PreloadArguments) != 0; }
            set { SetFlag(ActionFlags.PreloadArguments, value); }
        }
        
        public bool SuppressArguments
        {
            get { return ((ushort)_flags & (ushort)ActionFlags.SuppressArguments) != 0; }
            set { SetFlag(ActionFlags.SuppressArguments, value); }
        }

        public bool PreloadSuper
        {
            get { return ((ushort)_flags & (ushort)ActionFlags.PreloadSuper) != 0; }
            set { SetFlag(ActionFlags.PreloadSuper, value); }
        }

        public bool SuppressSuper
        {
            get { return ((ushort)_flags & (ushort)ActionFlags.SuppressSuper) != 0; }
            set { SetFlag(ActionFlags.SuppressSuper, value); }
        }

        public bool PreloadRoot
        {
            get { return ((ushort)_flags & (ushort)ActionFlags.PreloadRoot) != 0; }
            set { SetFlag(ActionFlags.PreloadRoot, value); }
        }

        public bool PreloadParent
        {
            get { return ((ushort)_flags & (ushort)ActionFlags.PreloadParent) != 0; }
            set { SetFlag(ActionFlags.PreloadParent, value); }
        }

        public bool PreloadGlobal
        {
            get { return ((ushort)_flags & (ushort)ActionFlags.PreloadGlobal) != 0; }
            set { SetFlag(ActionFlags.PreloadGlobal, value); }
        }

        /// <summary>
        /// Setting ORs the bit in, and clearing ANDs with its complement. With _flags 0x0041,
        /// clearing PreloadRoot (0x0040) gives 0x0041 &amp; ~0x0040 = 0x0001. The complement is an
        /// int with high bits set, but the AND keeps the result within 16 bits before the cast.
        /// </summary>
        private void SetFlag(ActionFlags flag, bool v)
        {
            if (v)
            {
                _flags = unchecked((ActionFlags)((ushort)_flags | (ushort)flag));
            }
            else
            {
                _flags = unchecked((ActionFlags)((ushort)_flags & ~(ushort)flag));
            }
        }

        public override string ToString()
        {
            // Uses [Flags] enum formatting, so 0x0005 prints as "PreloadThis, PreloadArguments"
            // and 0 prints as "0". A word with a bit that has no name prints as its plain number.
            return _flags.ToString();
        }

        [Flags]
        private enum ActionFlags : ushort
        {
            PreloadThis = 0x0001,
            SuppressThis = 0x0002,
            PreloadArguments = 0x0004,
            SuppressArguments = 0x0008,
            PreloadSuper = 0x0010,
            SuppressSuper = 0x0020,
            PreloadRoot = 0x0040,
            PreloadParent = 0x0080,
            PreloadGlobal = 0x0100,
        }
    }
}
