/*
 * ContainerElement3 is an element bound to a dictionary atom that holds a name plus five entries:
 * an appearance column, two nested containers of its own type, a page and a border rectangle.
 * WriteTo walks these in a fixed order, writing each present entry recursively and a null marker
 * for the missing child, page and border slots, and ClearCache drops the cached references to
 * them. ContentBuilder joins character runs into one text and one bounding rectangle.
 * ReflectedCodec builds an object of a type resolved by name and invokes one of its methods
 * through reflection. ElementBinding pairs a binding source with a key and forwards every query or
 * write to that source.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement3 : Element
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ColumnElement Appearance;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ContainerElement3 FirstChild;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ContainerElement3 SecondChild;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected PageElement Page;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected RectangleElement Border;

    public ContainerElement3()
    {
        DefaultContent(true);
    }

    public ContainerElement3(Atom a, ParseContext b)
        : this()
    {
        if (!CanAttachTo(a, b))
        {
            throw new ArgumentException(StringTable.Get(1990498551));
        }
    }

    public ContainerElement3(ParseContext a)
        : this()
    {
        if (!CanAttachTo(a))
        {
            throw new ArgumentException(StringTable.Get(1990500139));
        }
    }

    /// <summary>
    /// The parameterless constructor has already called DefaultContent(true), so Default keeps
    /// those defaults, Leave applies them a second time, and Delete calls DefaultContent(false).
    /// Only after that is the given element's content accepted.
    /// </summary>
    public ContainerElement3(Element a, InitMode b = InitMode.Default)
        : this()
    {
        if (b == InitMode.Leave)
        {
            DefaultContent(true);
        }
        if (b == InitMode.Delete)
        {
            DefaultContent(false);
        }
        AcceptContent(a.Content());
    }

    /// <summary>
    /// The base check must pass, and the element's own atom must be an AtomDictionary. The atom
    /// passed in is not tested for that type.
    /// </summary>
    public override bool CanAttachTo(Atom a, ParseContext b)
    {
        return base.CanAttachTo(a, b) && (object)GetAtom() is AtomDictionary;
    }

    internal override void AddAllowedKids(List<string> a)
    {
        base.AddAllowedKids(a);
        a.AddRange(new string[]
        {
                StringTable.Get(1990515627),
                StringTable.Get(1990503333),
                StringTable.Get(1990497220),
                StringTable.Get(1990499619),
                StringTable.Get(1990515619)
        });
    }

    /// <summary>
    /// A decision from the base class that is not Default always wins. Otherwise the name key and
    /// the five keys from AddAllowedKids are allowed, and any other name falls through as Default.
    /// </summary>
    public override ElementFlags AllowChild(string a)
    {
        ElementFlags b = base.AllowChild(a);
        if (b != ElementFlags.Default)
        {
            return b;
        }
        if (a == StringTable.Get(1990524616))
        {
            return ElementFlags.Allow;
        }
        if (a == StringTable.Get(1990515627))
        {
            return ElementFlags.Allow;
        }
        if (a == StringTable.Get(1990503333))
        {
            return ElementFlags.Allow;
        }
        if (a == StringTable.Get(1990497220))
        {
            return ElementFlags.Allow;
        }
        if (a == StringTable.Get(1990499619))
        {
            return ElementFlags.Allow;
        }
        if (a == StringTable.Get(1990515619))
        {
            return ElementFlags.Allow;
        }
        return b;
    }

    /// <summary>
    /// When Enter returns false the early return still runs the finally block, so the writer is
    /// cleared and ExitElement is called on every path. Any exception is handed to ReportError
    /// instead of leaving this method.
    /// </summary>
    public override void WriteTo(ElementWriter a)
    {
        try
        {
            if (!a.Enter(this))
            {
                return;
            }
            base.WriteTo(a);
            SetWriter(a);
            a.Enter(StringTable.Get(1990524616));
            String name = GetName();
            // The name attribute is written only when it is non-null and differs from that one
            // string.
            if (name != StringTable.Get(1990497228) && name != null)
            {
                a.OpenAtt(name);
            }
            a.Enter(StringTable.Get(1990515627));
            ColumnElement appearance = GetAppearance();
            // If the appearance is null, nothing is written after its key, unlike the later slots,
            // which write an explicit null.
            if (appearance != null)
            {
                // A child that has no parent while this element belongs to a document causes the
                // document to be invalidated before the child is written. The same check is
                // repeated for the two nested containers and the page, but not for the border.
                if (appearance.GetParent() == null && GetDocument() != null)
                {
                    GetDocument().Invalidate();
                }
                appearance.WriteTo(a);
            }
            a.Enter(StringTable.Get(1990503333));
            ContainerElement3 firstChild = GetFirstChild();
            // Writing a null marker keeps the slot present, so a reader sees every key even when
            // the child is absent.
            if (firstChild == null)
            {
                a.WriteNull();
            }
            if (firstChild != null)
            {
                if (firstChild.GetParent() == null && GetDocument() != null)
                {
                    GetDocument().Invalidate();
                }
                firstChild.WriteTo(a);
            }
            a.Enter(StringTable.Get(1990497220));
            ContainerElement3 secondChild = GetSecondChild();
            if (secondChild == null)
            {
                a.WriteNull();
            }
            if (secondChild != null)
            {
                if (secondChild.GetParent() == null && GetDocument() != null)
                {
                    GetDocument().Invalidate();
                }
                secondChild.WriteTo(a);
            }
            a.Enter(StringTable.Get(1990499619));
            PageElement page = GetPage();
            if (page == null)
            {
                a.WriteNull();
            }
            if (page != null)
            {
                if (page.GetParent() == null && GetDocument() != null)
                {
                    GetDocument().Invalidate();
                }
                page.WriteTo(a);
            }
            a.Enter(StringTable.Get(1990515619));
            RectangleElement border = GetBorder();
            if (border == null)
            {
                a.WriteNull();
            }
            if (border != null)
            {
                border.WriteTo(a);
            }
            return;
        }
        catch (Exception e)
        {
            a.ReportError(this, e);
            return;
        }
        finally
        {
            SetWriter(null);
            a.ExitElement(this);
        }
    }

    public String GetName()
    {
        return GetString(StringTable.Get(1990524616));
    }

    public void SetName(String a)
    {
        SetString(StringTable.Get(1990524616), a);
    }

    /// <summary>
    /// The base cache is cleared first, then all five cached entry references are reset to null.
    /// </summary>
    public override void ClearCache()
    {
        base.ClearCache();
        Appearance = null;
        FirstChild = null;
        SecondChild = null;
        Page = null;
        Border = null;
    }
}

/// <summary>
/// Runs, text and metrics grow together, one run per AddRun call. Nothing here ever removes a run.
/// </summary>
[Category("Component")]
internal sealed class ContentBuilder
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private List<CharRange> runs = new List<CharRange>();

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string text = string.Empty;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Rectangle2 metrics = new Rectangle2();

    internal ContentBuilder()
    {
    }

    /// <summary>
    /// With no runs this returns 0 rather than throwing. Otherwise it returns the length of the
    /// first run added.
    /// </summary>
    public int GetFirstRunLength()
    {
        if (GetRuns().Count <= 0)
        {
            return 0;
        }
        return GetRuns()[0].GetLength();
    }

    public Rectangle2 GetMetrics()
    {
        return metrics;
    }

    public String GetText()
    {
        return text;
    }

    public IList<CharRange> GetRuns()
    {
        return runs;
    }

    /// <summary>
    /// The text is built by plain concatenation in call order. Each run adds a prefix formatted
    /// from its type and separator, then the run's own text, and the metrics rectangle is widened
    /// by the run's bounds.
    /// </summary>
    internal void AddRun(CharRange.RunType d, CharRange a, Char separator)
    {
        GetRuns().Add(a);
        text += CharRange.FormatPrefix(d, separator) + a.GetText();
        GetMetrics().Union(a.GetBounds());
    }
}

/// <summary>
/// The instance created here is disposed by Dispose. Each handle returned by CreateHandle is handed
/// to the caller.
/// </summary>
internal sealed class ReflectedCodec : IDisposable
{
    private readonly IDisposable _encoder;
    private readonly MethodInfo _encodeMethod;

    public ReflectedCodec(String a)
    {
        Type encoderType = TypeResolver.Resolve(StringTable.Get(1990498409));
        // The code-page provider is registered before the instance is created, so that
        // Encoding.GetEncoding can return code-page encodings for any use the instance makes of
        // them.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        _encoder = (IDisposable)Activator.CreateInstance(encoderType, new object[] { a });
        // The method is looked up by name with exactly one object parameter, so an overload with
        // any other signature is not picked.
        _encodeMethod = encoderType.GetMethod(StringTable.Get(1990338512), new Type[] { typeof(object) });
    }

    public IDisposable CreateHandle(object a)
    {
        // The invoke result is cast to IDisposable, so a result of any other type throws
        // InvalidCastException.
        return (IDisposable)_encodeMethod.Invoke(_encoder, new object[] { a });
    }

    public void Dispose()
    {
        if (_encoder != null)
        {
            _encoder.Dispose();
        }
    }
}

/// <summary>
/// Auto layout lets the runtime order the two fields, and the struct is not meant for interop.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct ElementBinding
{
    private BindingSource<BoundValue> source;
    public readonly string Key;

    public ElementBinding(ref BindingSource<BoundValue> q, string a)
    {
        source = q;
        Key = a;
    }

    public BoundValue GetBoundValue()
    {
        return source.Value;
    }

    public ParseContext GetObjectKey()
    {
        return source.Context;
    }

    public ChangeRecord GetValueKind()
    {
        return source.Change;
    }

    public String GetText()
    {
        return source.GetText();
    }

    public String GetFormat()
    {
        return source.Format;
    }

    public String GetLabel()
    {
        return source.GetLabel();
    }

    public void Write(ImageFormatDecoder decoder, ErrorReporter reporter, String a)
    {
        source.Write(decoder, reporter, a);
    }

    public void WriteName(ImageFormatDecoder decoder, String a)
    {
        source.WriteName(decoder, a);
    }

    /// <summary>
    /// This ignores source.Write and reports a formatted error itself. The source's label is the
    /// format, and its arguments are the context name, this key and the message.
    /// </summary>
    public void WriteValue(ImageFormatDecoder decoder, ErrorReporter reporter, String a)
    {
        decoder.AddFormattedError(reporter, source.GetLabel(), new object[] { source.Context.Name, Key, a });
    }

    /// <summary>
    /// This builds the same arguments as WriteValue but reports a warning and takes no reporter.
    /// </summary>
    public void WriteSimple(ImageFormatDecoder decoder, String a)
    {
        decoder.AddFormattedWarning(source.GetLabel(), new object[] { source.Context.Name, Key, a });
    }

    public void WriteTo(ImageFormatDecoder decoder, ObjectReference a)
    {
        source.WriteTo(decoder, a, Key);
    }
}
