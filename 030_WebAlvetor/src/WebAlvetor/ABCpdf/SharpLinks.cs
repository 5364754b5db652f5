namespace WebAlvetor.ABCpdf
{
    using System;
    using System.ComponentModel;
    using System.Drawing;

    /// <summary>
    /// An XRect represents a rectangle on a page.
    /// The origin is at the bottom left of the page, and
    /// XRect offsets are from the bottom left.
    /// </summary>
    /// <remarks>
    /// In addition to the class methods, XRect supports the following derived properties:
    /// <table class="clsTable" cellpadding="0" cellspacing="0" summary="">
    /// <tr><th class="clsLHede">Property</th><th class="clsRHede">Access</th><th class="clsRHede">Data Type</th><th class="clsLHede">Semantics</th></tr>
    /// <tr><td class="clsLB1">Height</td><td class="clsRB1">R/W</td><td class="clsRB1">int</td><td class="clsLB1">The height of the XRect</td></tr>
    /// <tr><td class="clsLB2">Left</td><td class="clsRB2">R/W</td><td class="clsRB2">int</td><td class="clsLB2">The offset of the left edge</td></tr>
    /// <tr><td class="clsLB1">Width</td><td class="clsRB1">R/W</td><td class="clsRB1">int</td><td class="clsLB1">The width of the XRect</td></tr>
    /// <tr><td class="clsLB2">Rectangle</td><td class="clsRB2">R/W</td><td class="clsRB2">System.Drawing.Rectangle</td><td class="clsLB2">The XRect as a System.Drawing.Rectangle</td></tr>
    /// <tr><td class="clsLB1">Bottom</td><td class="clsRB1">R/W</td><td class="clsRB1">int</td><td class="clsLB1">The offset of the bottom edge</td></tr>
    /// <tr><td class="clsLB2">Top</td><td class="clsRB2">R/W</td><td class="clsRB2">int</td><td class="clsLB2">The offset of the top edge</td></tr>
    /// <tr><td class="clsLB1">Right</td><td class="clsRB1">R/W</td><td class="clsRB1">int</td><td class="clsLB1">The offset of the right edge</td></tr>
    /// <tr><td class="clsLB2">String</td><td class="clsRB2">R/W</td><td class="clsRB2">string</td><td class="clsLB2">A string representation of the XRect</td></tr>
    /// </table>
    /// </remarks>
    [CategoryAttribute("Component"), DescriptionAttribute("XRect class.")]
    internal class XRect
    {
        /// <summary>
        /// Wraps an NRect that holds all edge values. mHasContainer and mContainerHeight are used
        /// only to flip Y when converting to and from a top-left System.Drawing.Rectangle.
        /// </summary>
        private WebAlvetor.ABCpdf8.Internal.NRect mRect;
        /// <summary>
        /// The finalizer deletes mRect only when mOwner is null. A rectangle passed in with a
        /// non-null owner is never deleted here.
        /// </summary>
        private object mOwner;
        private bool mHasContainer;
        private int mContainerHeight;

        //subclass Constructor...
        /// <summary>
        /// XRect subclass constructor.
        /// </summary>
        internal XRect(WebAlvetor.ABCpdf8.Internal.NRect rect, int containerHeight, object inOwner)
        {
            // The flip height is given explicitly, so Rectangle conversions are measured against
            // the container rather than against this rectangle's own height.
            mRect = rect;
            mOwner = inOwner;
            mHasContainer = true;
            mContainerHeight = containerHeight;
        }
        //subclass Constructor...
        /// <summary>
        /// XRect subclass constructor.
        /// </summary>
        internal XRect(WebAlvetor.ABCpdf8.Internal.NRect rect, object inOwner)
        {
            mRect = rect;
            mOwner = inOwner;
            mHasContainer = true;
            // The rectangle's height at construction becomes the flip height, and later changes to
            // Height do not update it. For example, if the rectangle is built at height 792 and
            // then resized to 100, Rectangle still flips against 792.
            mContainerHeight = (int) mRect.Height;
            System.GC.KeepAlive(this);
        }
        /// <summary>
        /// XRect constructor.
        /// </summary>
        [CategoryAttribute("Settings"), DescriptionAttribute("XRect constructor.")]public XRect()
        {
            // This instance owns the new rectangle, and mOwner stays null so the finalizer deletes
            // it.
            mRect = WebAlvetor.ABCpdf8.Internal.NRect.New();
            mOwner = null;
            mHasContainer = false;
            mContainerHeight = 0;
        }
        
        /// <summary>
        /// XRect destructor.
        /// </summary>
        [CategoryAttribute("Settings"), DescriptionAttribute("XRect destructor.")]~XRect()
        {
            // Only an owned rectangle that is not already null is deleted.
            if (!mRect.IsNull && mOwner == null)
            {
                mRect.Delete();
                mRect= new WebAlvetor.ABCpdf8.Internal.NRect();
            }
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// A string representation of the rectangle.
        /// </summary>
        /// <remarks>
        /// Format is left bottom right top.  Example = "0 0 140 60"
        /// </remarks>
        [CategoryAttribute("Settings"), DescriptionAttribute("A string representation of the rectangle.")]
        public override string ToString()
        {
            return String;
        }

        /// <summary>
        /// A string representation of the rectangle.
        /// </summary>
        /// <remarks>
        /// Format is left bottom right top.  Example = "0 0 140 60"
        /// </remarks>
        [CategoryAttribute("Settings"), DescriptionAttribute("A string representation of the rectangle.")]
        public virtual string String 
        {
            get
            {
                string returnValue = mRect.String;
                // The KeepAlive calls after each access to mRect keep this object reachable until
                // that access returns. Without them, the finalizer could delete mRect while it is
                // still in use.
                System.GC.KeepAlive(this);
                return returnValue;
            }
            set 
            {
                mRect.String = value;
                System.GC.KeepAlive(this);
            }
        }
        
        /// <summary>
        /// The offset of the top edge from the bottom left origin.
        /// </summary>
        [CategoryAttribute("Settings"), DescriptionAttribute("The offset of the top edge from the bottom left.")]
        public virtual int Top
        {
            get 
            {
                // If the underlying value is fractional, the (int) casts here and in the other
                // edge properties truncate toward zero, so 10.7 reads as 10.
                int returnValue = (int) mRect.Top;
                System.GC.KeepAlive(this);
                return returnValue;
            }
            set 
            {
                mRect.Top = value;
                System.GC.KeepAlive(this);
            }
        }
        
        /// <summary>
        /// The offset of the left edge from the bottom left origin.
        /// </summary>
        [CategoryAttribute("Settings"), DescriptionAttribute("The offset of the left edge from the bottom left.")]
        public virtual int Left
        {
            get
            {
                int returnValue = (int) mRect.Left;
                System.GC.KeepAlive(this);
                return returnValue;
            }
            set  
            {
                mRect.Left = value;
                System.GC.KeepAlive(this);
            }
        }
        
        /// <summary>
        /// The offset of the bottom edge from the bottom left origin.
        /// </summary>
        [CategoryAttribute("Settings"), DescriptionAttribute("The offset of the bottom edge from the bottom left.")]
        public virtual int Bottom
        {
            get
            {
                int returnValue = (int) mRect.Bottom;
                System.GC.KeepAlive(this);
                return returnValue;
            }
            set 
            {
                mRect.Bottom = value;
                System.GC.KeepAlive(this);
            }
        }
        
        /// <summary>
        /// The offset of the right edge from the bottom left origin.
        /// </summary>
        [CategoryAttribute("Settings"), DescriptionAttribute("The offset of the right edge from the bottom left.")]
        public virtual int Right
        {
            get 
            {
                int returnValue = (int) mRect.Right;
                System.GC.KeepAlive(this);
                return returnValue;
            }
            set 
            {
                mRect.Right = value;
                System.GC.KeepAlive(this);
            }
        }
        
        /// <summary>
        /// The width of the rectangle.
        /// </summary>
        [CategoryAttribute("Settings"), DescriptionAttribute("The width of the rectangle.")]
        public virtual int Width
        {
            get
            {
                int returnValue = (int) mRect.Width;
                System.GC.KeepAlive(this);
                return returnValue;
            }
            set
            {
                mRect.Width = value;
                System.GC.KeepAlive(this);
            }
        }
        
        /// <summary>
        /// The height of the rectangle.
        /// </summary>
        [CategoryAttribute("Settings"), DescriptionAttribute("The height of the rectangle.")]
        public virtual int Height
        {
            get
            {
                int returnValue = (int) mRect.Height;
                System.GC.KeepAlive(this);
                return returnValue;
            }
            set  
            {
                mRect.Height = value;
                System.GC.KeepAlive(this);
            }
        }        
        /// <summary>
        /// Translate the rectangle up and right.
        /// </summary>
        /// <param name="x">Horizontal translation.</param>
        /// <param name="y">Vertical translation.</param>
        [CategoryAttribute("Settings"), DescriptionAttribute("Translate the rectangle up and right.")]
        public virtual void Move(int x, int y)  
        {
            mRect.Move(x, y);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Scale the rectangle, pinning the bottom left corner to the same position.
        /// </summary>
        /// <param name="x">Horizontal scaling.</param>
        /// <param name="y">Vertical scaling.</param>
        [CategoryAttribute("Settings"), DescriptionAttribute("Scale the rectangle, pinning the bottom left corner.")]
        public virtual void Magnify(double x, double y)
        {
            mRect.Magnify(x, y);
            System.GC.KeepAlive(this);
        }
        
        /// <summary>
        /// Move the bottom left corner to a new position, preserving the width and height of the rectangle.
        /// </summary>
        /// <param name="x">Horizontal position.</param>
        /// <param name="y">Vertical position.</param>
        [CategoryAttribute("Settings"), DescriptionAttribute("Move the bottom left corner to a position, preserving width and height.")]
        public virtual void Position(int x, int y)  
        {
            mRect.Position(x, y);
            System.GC.KeepAlive(this);
        }
        
        /// <summary>
        /// Inset the rectangle horizontally and vertically.
        /// </summary>
        /// <param name="x">Horizontal inset.</param>
        /// <param name="y">Vertical inset.</param>
        [CategoryAttribute("Settings"), DescriptionAttribute("Inset the rectangle horizontally and vertically.")]
        public virtual void Inset(int x, int y)  
        {
            mRect.Inset(x, y);
            System.GC.KeepAlive(this);
        }
        /// <summary>
        /// The rectangle as a System.Drawing Rectangle.
        /// </summary>
        /// <remarks>
        /// .NET/GDI+ uses a rectangle measured from the top left corner.
        /// </remarks>
        [CategoryAttribute("Settings"), DescriptionAttribute("The rectangle as a System.Drawing Rectangle.")]
        public virtual Rectangle Rectangle  
        {
            get  
            {
                // Converts to top-left coordinates with y = flip height - Top. For example, with a
                // container of 792, Top 700 and Height 100, this gives Rectangle(Left, 92, Width,
                // 100). Without a container, y is Height - Top.
                int currentHeight = mHasContainer ? mContainerHeight : Height;
                return new Rectangle(Left, currentHeight - Top, Width, Height);
            }
            set   
            {
                // This is the inverse of the getter: Top and Bottom in System.Drawing swap roles.
                // For example, with a container of 792, a value with Y 92 and height 100 gives
                // bottom 792-192 = 600 and top 792-92 = 700. Without a container, the incoming
                // rectangle's own height is the flip height.
                int containerHeight = mHasContainer ? mContainerHeight : value.Height;
                mRect.SetSides(value.Left, containerHeight-value.Bottom, value.Right, containerHeight-value.Top);
                System.GC.KeepAlive(this);
            }
        }

    }

}

namespace WebAlvetor.ABCpdf8.Internal
{
        using System;
        using System.Collections.Generic;
        internal static class UriExtensions
        {
            public static Uri StripUserInfo(Uri u)
            {
                if (string.IsNullOrEmpty(u.UserInfo))
                    return u;
                else
                {
                    int i = u.AbsoluteUri.IndexOf(u.UserInfo);
                    return new Uri(u.AbsoluteUri.Substring(0, i) + u.AbsoluteUri.Substring(i + u.UserInfo.Length + 1));
                }
            }

            /// <summary>
            /// Returns null when there is no user info, and user info without ':' throws. The split
            /// is at the first ':', so the password may itself contain ':'. For example, "a:b:c"
            /// gives user "a" and password "b:c".
            /// </summary>
            public static System.Net.NetworkCredential GetCredentialFromUserInfo(Uri u)
            {
                if (string.IsNullOrEmpty(u.UserInfo))
                    return null;
                if (u.UserInfo.IndexOf(':') == -1) throw new Exception("URL contains malformed username:password pair");
                return new System.Net.NetworkCredential(u.UserInfo.Substring(0, u.UserInfo.IndexOf(':')), u.UserInfo.Substring(u.UserInfo.IndexOf(':') +1));
            }
        }
}

namespace WebAlvetor.ABCpdf8.Internal
{
    using System;
    using System.Collections.Generic;

    internal sealed class EncodingInfo
    {
        /// <summary>
        /// These are encoding-name prefixes with the language each one maps to. A matching name
        /// must be the prefix followed by exactly one letter, H or V. Any other name that starts
        /// with a listed prefix throws.
        /// </summary>
        static readonly KeyValuePair<string, LanguageType>[] _abcpdfEncodings = new KeyValuePair<string,LanguageType>[] {
            new KeyValuePair<string, LanguageType>("UniCNS-UCS2-", LanguageType.ChineseT),
            new KeyValuePair<string, LanguageType>("UniGB-UCS2-", LanguageType.ChineseS),
            new KeyValuePair<string, LanguageType>("UniJIS-UCS2-", LanguageType.Japanese),
            new KeyValuePair<string, LanguageType>("UniKS-UCS2-", LanguageType.Korean),
            new KeyValuePair<string, LanguageType>("Identity-", LanguageType.Unicode)
        };


        public LanguageType Language { get { return _language; } }
        public bool IsVertical { get { return _isVertical; } }
        /// <summary>
        /// This is a public field, unlike Language and IsVertical. It is false only for names that
        /// are none of the recognised forms.
        /// </summary>
        public bool CanAbcPdfOutput;

        LanguageType _language;
        bool _isVertical;

        /// <summary>
        /// Null, empty and WinAnsiEncoding are all treated as horizontal Latin. For example,
        /// "UniJIS-UCS2-V" gives Japanese and vertical, while "UniJIS-UCS2-HW" throws because it is
        /// 14 characters long against a 12-character prefix.
        /// </summary>
        public static EncodingInfo GetInfo(string encoding)
        {
            EncodingInfo info = new EncodingInfo();
            if (string.IsNullOrEmpty(encoding))
            {
                info._isVertical = false;
                info._language = LanguageType.Latin;
                info.CanAbcPdfOutput = true;
                return info;
            }

            if (encoding == "WinAnsiEncoding")
            {
                info._isVertical = false;
                info._language = LanguageType.Latin;
                info.CanAbcPdfOutput = true;
                return info;
            }

            foreach (var kv in _abcpdfEncodings)
            {
                if (encoding.StartsWith(kv.Key, StringComparison.Ordinal))
                {
                    // Exactly one character must follow the prefix, because the H/V test below
                    // reads only the last character.
                    if (encoding.Length != kv.Key.Length + 1)
                        throw new Exception("Invalid encoding: " + encoding);

                    char lastChar = encoding[encoding.Length - 1];

                    if (lastChar == 'H')
                    {
                        info._isVertical = false;
                    }
                    else if (lastChar == 'V')
                    {
                        info._isVertical = true;
                    }
                    else
                    {
                        throw new Exception("Invalid encoding: " + encoding);
                    }

                    info.CanAbcPdfOutput = true;
                    info._language = kv.Value;
                    return info;
                }
            }

            // Unrecognised names do not throw. Language keeps the zero value of LanguageType, and
            // IsVertical stays false.
            info.CanAbcPdfOutput = false;
            return info;
        }
    }
}
