// Stand-in for the Leadtools toolkit (not served): base of the codec filters the toolkit calls with a
// pointer to a dispatch block (Info/Load/Save/DeletePage/SaveCMYKArray structs in this folder).
using System;

namespace Leadtools.Internal
{
    public abstract class DefaultCodec
    {
        /// <summary>Result codes of the filter entry points.</summary>
        public const int Success = 1;
        public const int Failure = 0;
        public const int ErrorFeatureNotSupported = -99;

        public virtual int fltInfo(IntPtr dispatch)
        {
            return ErrorFeatureNotSupported;
        }

        public virtual int fltLoad(IntPtr dispatch)
        {
            return ErrorFeatureNotSupported;
        }

        public virtual int fltSave(IntPtr dispatch)
        {
            return ErrorFeatureNotSupported;
        }

        public virtual int fltDeletePage(IntPtr dispatch)
        {
            return ErrorFeatureNotSupported;
        }

        public virtual int fltSaveCMYKArray(IntPtr dispatch)
        {
            return ErrorFeatureNotSupported;
        }

        public virtual int fltFreeData(IntPtr data, int dataType)
        {
            return ErrorFeatureNotSupported;
        }
    }
}
