/*
 * Defines several independent helpers with no state shared between them. Triple is a three-field
 * value tuple with field-by-field equality, ordering and ITuple indexing. ScanSettings holds four
 * edges and two arrays, and PointD2 is a mutable 2D double point whose equality is approximate.
 * ContainerElement4 applies its children between a path close and a stroke. AnnotationElement3 and
 * TextElement6 write their fields through an ElementWriter. UnsignedComparer2 orders values as
 * ulong, and CommandLine snapshots settings and later renders them as an argument string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

/// <summary>
/// Mutable value type whose three public fields can be written directly. Equality and hashing use
/// each field's default comparer, and ordering is lexicographic: First, then Second, then Third.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct Triple<T0, T1, T2> : IComparable<Triple<T0, T1, T2>>, IEquatable<Triple<T0, T1, T2>>, IStructuralComparable, IStructuralEquatable, ITuple
{
    public T0 First;
    public T1 Second;
    public T2 Third;

    /// <summary>
    /// The in parameters pass the arguments by read-only reference, and their values are then
    /// stored in the fields.
    /// </summary>
    public Triple(in T0 first, in T1 second, in T2 third)
    {
        First = first;
        Second = second;
        Third = third;
    }

    public Triple(in ValueTuple<T0, T1, T2> tuple)
    {
        First = tuple.Item1;
        Second = tuple.Item2;
        Third = tuple.Item3;
    }

    /// <summary>
    /// The seven parts are literals around each field, and slots 2 and 4 use the same separator
    /// key. A null field leaves a null slot, which string.Concat treats as empty.
    /// </summary>
    public override string ToString()
    {
        var parts = new string[7];
        parts[0] = cod.adwg(1990520702);
        parts[1] = First?.ToString();
        parts[2] = cod.adwg(1990520718);
        parts[3] = Second?.ToString();
        parts[4] = cod.adwg(1990520718);
        parts[5] = Third?.ToString();
        parts[6] = cod.adwg(1990520727);
        return string.Concat(parts);
    }

    public override int GetHashCode()
    {
        // Starts from seed 9 and folds in each field's hash in order, using 0 for a null field.
        // Equal triples under the default comparers therefore hash alike.
        return NumberParser.gcp(NumberParser.gcp(NumberParser.gcp(9, (object)First == null ? 0 : First.GetHashCode()), (object)Second == null ? 0 : Second.GetHashCode()), (object)Third == null ? 0 : Third.GetHashCode());
    }

    public override bool Equals(object obj)
    {
        // Only a boxed Triple of the same type arguments can be equal here. A ValueTuple or null
        // returns false, unlike the structural Equals below, which also accepts ValueTuple and
        // ITuple.
        if (!(obj is Triple<T0, T1, T2> triple))
        {
            return false;
        }

        Triple<T0, T1, T2> other = triple;

        return Equals(other);
    }

    public bool Equals(Triple<T0, T1, T2> other)
    {
        return EqualityComparer<T0>.Default.Equals(First, other.First) && EqualityComparer<T1>.Default.Equals(Second, other.Second) && EqualityComparer<T2>.Default.Equals(Third, other.Third);
    }

    /// <summary>
    /// Later fields are compared only while earlier ones tie. For example, (1,"b",x) against
    /// (1,"a",y) ties on First, finds Second positive, and returns that without comparing Third.
    /// </summary>
    public int CompareTo(Triple<T0, T1, T2> other)
    {
        int result;

        if ((result = Comparer<T0>.Default.Compare(First, other.First)) == 0)
        {
            result = Comparer<T1>.Default.Compare(Second, other.Second);
        }

        // Runs when First tied and Second also tied, or when First tied and Second was never
        // needed. A nonzero First result skips both checks and is returned as it stands.
        if (result == 0)
        {
            return Comparer<T2>.Default.Compare(Third, other.Third);
        }

        return result;
    }

    int IStructuralEquatable.GetHashCode(IEqualityComparer comparer)
    {
        // Same seed and folding order as GetHashCode, but each non-null field is hashed through
        // the supplied comparer.
        return NumberParser.gcp(NumberParser.gcp(NumberParser.gcp(9, (object)First == null ? 0 : comparer.GetHashCode(First)), (object)Second == null ? 0 : comparer.GetHashCode(Second)), (object)Third == null ? 0 : comparer.GetHashCode(Third));
    }

    /// <summary>
    /// Accepts three shapes: another Triple, a ValueTuple with the same type arguments, or any
    /// ITuple. Each is compared position by position with the supplied comparer.
    /// </summary>
    bool IStructuralEquatable.Equals(object other, IEqualityComparer comparer)
    {
        Triple<T0, T1, T2> triple;

        if (other is Triple<T0, T1, T2> candidate)
        {
            triple = candidate;
        }
        else
        {
            if (other is ValueTuple<T0, T1, T2> valueTuple)
            {
                var tuple = valueTuple;
                return comparer.Equals(First, tuple.Item1) && comparer.Equals(Second, tuple.Item2) && comparer.Equals(Third, tuple.Item3);
            }

            if (other is not ITuple items)
            {
                return false;
            }

            // The length test comes first, so the indexer is only read at positions 0 to 2 on a
            // tuple that has exactly three items.
            return items.Length == 3 && comparer.Equals(First, items[0]) && comparer.Equals(Second, items[1]) && comparer.Equals(Third, items[2]);
        }

        return comparer.Equals(First, triple.First) && comparer.Equals(Second, triple.Second) && comparer.Equals(Third, triple.Third);
    }

    /// <summary>
    /// Uses the same lexicographic order as CompareTo, but through the supplied comparer. It also
    /// accepts a ValueTuple or any three-item ITuple.
    /// </summary>
    int IStructuralComparable.CompareTo(object other, IComparer comparer)
    {
        int result;
        Triple<T0, T1, T2> triple;

        if (other is Triple<T0, T1, T2> candidate)
        {
            triple = candidate;
        }
        else
        {
            if (other is ValueTuple<T0, T1, T2> valueTuple)
            {
                var tuple = valueTuple;
                if ((result = comparer.Compare(First, tuple.Item1)) == 0)
                {
                    if ((result = comparer.Compare(Second, tuple.Item2)) == 0)
                    {
                        return comparer.Compare(Third, tuple.Item3);
                    }
                }

                return result;
            }

            // Null fails the ITuple test, so it enters this branch and sorts before this triple by
            // returning 1. A non-tuple or a tuple of another length throws ArgumentException
            // instead.
            if (other is not ITuple items || items.Length != 3)
            {
                if (other == null)
                {
                    return 1;
                }
                else
                {
                    throw new ArgumentException(cod.adwg(1990273635));
                }
            }

            if ((result = comparer.Compare(First, items[0])) == 0)
            {
                if ((result = comparer.Compare(Second, items[1])) == 0)
                {
                    return comparer.Compare(Third, items[2]);
                }
            }

            return result;
        }

        if ((result = comparer.Compare(First, triple.First)) == 0)
        {
            if ((result = comparer.Compare(Second, triple.Second)) == 0)
            {
                return comparer.Compare(Third, triple.Third);
            }
        }

        return result;
    }

    int ITuple.Length
    {
        get
        {
            // Fixed at 3, matching the three indexes the indexer accepts.
            return 3;
        }
    }

    object ITuple.this[int index]
    {
        get
        {
            // Each field is returned boxed as object. Any index outside 0 to 2 throws
            // IndexOutOfRangeException.
            switch (index)
            {
                case 0:
                    return First;
                case 1:
                    return Second;
                case 2:
                    return Third;
                default:
                    throw new IndexOutOfRangeException(cod.adwg(1990487568));
            }
        }
    }
}

/// <summary>
/// Read-only view of four edge coordinates plus segment and marker arrays, with private setters
/// used only by the constructors. The parameterless constructor marks the instance invalid and
/// leaves the edges at 0 and the arrays null.
/// </summary>
internal sealed class ScanSettings
{
    private bool isValid;
    private double left;
    private double top;
    private double right;
    private double bottom;
    private ComponentSet[] segments;
    private Rectangle2[] markers;

    internal ScanSettings() => SetIsValid(false);

    /// <summary>
    /// The arrays are stored as passed, so the getters hand out the same instances the caller
    /// supplied.
    /// </summary>
    internal ScanSettings(double left, double top, double right, double bottom, ComponentSet[] segments, Rectangle2[] markers)
    {
        SetIsValid(true);
        SetLeft(left);
        SetTop(top);
        SetRight(right);
        SetBottom(bottom);
        SetSegments(segments);
        SetMarkers(markers);
    }

    public bool GetIsValid()
    {
        return isValid;
    }

    private void SetIsValid(bool value)
    {
        isValid = value;
    }

    public double GetLeft()
    {
        return left;
    }

    private void SetLeft(double value)
    {
        left = value;
    }

    public double GetTop()
    {
        return top;
    }

    private void SetTop(double value)
    {
        top = value;
    }

    public double GetRight()
    {
        return right;
    }

    private void SetRight(double value)
    {
        right = value;
    }

    public double GetBottom()
    {
        return bottom;
    }

    private void SetBottom(double value)
    {
        bottom = value;
    }

    public ComponentSet[] GetSegments()
    {
        return segments;
    }

    private void SetSegments(ComponentSet[] value)
    {
        segments = value;
    }

    public Rectangle2[] GetMarkers()
    {
        return markers;
    }

    private void SetMarkers(Rectangle2[] value)
    {
        markers = value;
    }

    /// <summary>
    /// Hands the marker array to the caller and clears the field. A second call, or GetMarkers
    /// afterwards, returns null.
    /// </summary>
    public Rectangle2[] TakeMarkers()
    {
        Rectangle2[] taken = this.GetMarkers();
        this.SetMarkers(null);
        return taken;
    }
}

internal sealed class PriorityWrapper : bjb
{
    public readonly ObjectReference Owner;
    /// <summary>
    /// Passes true, 2147483646 (one below int.MaxValue) and the source to the base constructor, and
    /// keeps the owner reference alongside.
    /// </summary>
    public PriorityWrapper(ObjectReference owner, ayl source) : base(true, 2147483646, source) => Owner = owner;
}

/// <summary>
/// Composite node that reads its attributes as soon as it is built. It wraps parsing and drawing of
/// its children with its optional attribute map.
/// </summary>
internal sealed class ContainerElement4 : CompositeNode
{
    private XmlAttributeMap attributeMap;

    public ContainerElement4(ElementBase2 parent) : base(parent, new CompositeNode.CompositeState()) => ReadAttributes();

    public override void ReadAttributes()
    {
        // The attribute map is captured before base.ReadAttributes runs. The wal call on the
        // children and the jvx call on acrw.waj() come after it, in that order.
        attributeMap = acrw.waj().jvv(acrv);
        base.ReadAttributes();
        acrw.wal(cod.adwg(1990524288), this, children);
        acrw.waj().jvx();
    }

    protected override void __n1748bf201d0502ae761add1d(ParseContext2 context, ElementBase2.Cursor cursor)
    {
        // The map is registered only when present, and Reset below runs under the same test, so
        // the context is reset only when this node changed it.
        if (attributeMap != null)
        {
            context.Register(attributeMap);
        }

        __n1748bf201d0502ae761add1d(context, cursor, false);
        if (attributeMap != null)
        {
            context.Reset();
        }
    }

    public override void SetTarget(ElementBase2.Cursor cursor)
    {
        // Restores state from the given cursor with the flag false. Apply uses this to return to
        // the cursor it saved.
        RestoreState(cursor, false);
    }

    public sealed override void Apply(ContentStreamWriter writer, PageState page, DrawArgs args)
    {
        // The jvw call here and the jvx call at the end run under the same condition, so they stay
        // balanced.
        if (args != null && attributeMap != null)
        {
            args.jvw(attributeMap);
        }

        // A cursor is saved only when args exist. Without args no state is advanced and nothing is
        // restored afterwards.
        ElementBase2.Cursor saved = (args == null) ? null : Advance(args);
        writer.ClosePath();
        // The optional transform is written after ClosePath and before any child draws, so it
        // applies to all of them.
        if (acse != null)
        {
            writer.Transform(acse);
        }

        for (int i = 0; i < children.Count; i++)
        {
            ElementBase2 child = children[i];

            // A child is drawn when its own active flag is set, or when the global vcc check
            // returns true for every child.
            if (child.GetActiveFlag() || acrw.wae().vcc())
            {
                child.Apply(writer, page, args);
            }
        }

        // The children's output is closed and stroked before the saved cursor is restored and the
        // attribute map released.
        writer.CloseAndStroke();
        if (saved != null)
        {
            SetTarget(saved);
        }

        if (args != null && attributeMap != null)
        {
            args.jvx();
        }
    }
}

/// <summary>
/// Turns a configuration string into a T0 value by name, ignoring case. A non-string value throws
/// InvalidCastException. A null string or an unknown name makes Enum.Parse throw, and numeric
/// strings are accepted as Enum.Parse allows.
/// </summary>
internal sealed class EnumConverter<T0> : ConfigurationConverterBase where T0 : Enum
{
    public EnumConverter()
    {
    }

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
        return Enum.Parse(typeof(T0), (string)value, ignoreCase: true);
    }
}

internal sealed partial class AnnotationElement3 : ColorSpaceElement
{
    public AnnotationElement3()
    {
    }

    /// <summary>
    /// Validation runs after the parameterless constructor, and failure throws ArgumentException
    /// rather than leaving a half-built element.
    /// </summary>
    public AnnotationElement3(Atom atom, ParseContext context)
        : this()
    {
        if (!IsValid(atom, context))
        {
            throw new ArgumentException(cod.adwg(1990498551));
        }
    }

    public AnnotationElement3(ParseContext context)
        : this()
    {
        if (!IsValid(context))
        {
            throw new ArgumentException(cod.adwg(1990500139));
        }
    }

    /// <summary>
    /// Mode gs calls algc(true) and hs calls algc(false). The default js leaves algc uncalled, and
    /// in every case source.algm() is passed on afterwards.
    /// </summary>
    public AnnotationElement3(Element source, InitMode mode = InitMode.js)
        : this()
    {
        if (mode == InitMode.gs)
        {
            algc(true);
        }

        if (mode == InitMode.hs)
        {
            algc(false);
        }

        __ne206b58d82add01ce440cdd3(source.algm());
    }

    public override ElementFlags __n97198a6b218792c4cc6bddab(string name)
    {
        // Flags from the base take precedence. Any name the base returns 0 for receives
        // ElementFlags.ss here.
        ElementFlags flags = base.__n97198a6b218792c4cc6bddab(name);
        if (flags != 0)
        {
            return flags;
        }

        return ElementFlags.ss;
    }

    public override void __nb9b449f3254bc431ac4e9941(ElementWriter writer)
    {
        try
        {
            if (!writer.__n44b977c5a62e178b77d1971d(this))
            {
                return;
            }

            base.__nb9b449f3254bc431ac4e9941(writer);
            algk(writer);
            writer.__n44b977c5a62e178b77d1971d(cod.adwg(1990478677));
            ColorSpaceElement colorSpace = GetColorSpace();
            // A missing color space or element triggers the writer's __n939 call, and the nested
            // write is skipped through the null-conditional call.
            if (colorSpace == null)
            {
                writer.__n939bf9a9f8b22deef6899a7c();
            }

            colorSpace?.__nb9b449f3254bc431ac4e9941(writer);
            writer.__n44b977c5a62e178b77d1971d(cod.adwg(1990478690));
            int? opacity = GetOpacity();
            if (!opacity.HasValue)
            {
                writer.__n939bf9a9f8b22deef6899a7c();
            }

            // Lifted comparisons are false for null, so only a present value outside 0 to 255,
            // such as -1 or 300, reaches this call with the opacity key.
            if (opacity < 0 || opacity > 255)
            {
                writer.__nb37deacc37298ade0c624e89(cod.adwg(1990478690));
            }

            writer.__n44b977c5a62e178b77d1971d(cod.adwg(1990478710));
            Element element = GetElement();
            if (element == null)
            {
                writer.__n939bf9a9f8b22deef6899a7c();
            }

            element?.__nb9b449f3254bc431ac4e9941(writer);
        }
        catch (Exception ex)
        {
            writer.__n5af374e949600c2c55db5594(this, ex);
        }
        finally
        {
            algk(null);
            writer.__nc727bfa483894b81e42e2a03(this);
        }
    }

    public int? GetOpacity()
    {
        // Getter and setter both use slot 2 of algs(), so a value set here is the one read back.
        return alhd(algs(), 2);
    }

    public void SetOpacity(int? value)
    {
        alhe(algs(), 2, value);
    }

    /// <summary>
    /// Two static defaults shared by every instance of the element class.
    /// </summary>
    private static class SharedDescriptors
    {
        public static Element.ElementDefault FirstDefault;

        public static Element.ElementDefault SecondDefault;
    }
}

/// <summary>
/// Element holding a name and a value under two string keys. It is valid only when the base accepts
/// it and algo() is an AtomDictionary.
/// </summary>
internal sealed class TextElement6 : Element
{
    public TextElement6()
    {
    }

    public TextElement6(Atom atom, ParseContext context)
        : this()
    {
        if (!IsValid(atom, context))
        {
            throw new ArgumentException(cod.adwg(1990498551));
        }
    }

    public TextElement6(ParseContext context)
        : this()
    {
        if (!IsValid(context))
        {
            throw new ArgumentException(cod.adwg(1990500139));
        }
    }

    public TextElement6(Element source, InitMode mode = InitMode.js)
        : this()
    {
        if (mode == InitMode.gs)
        {
            algc(true);
        }

        if (mode == InitMode.hs)
        {
            algc(false);
        }

        __ne206b58d82add01ce440cdd3(source.algm());
    }

    public override bool IsValid(Atom atom, ParseContext context)
    {
        // The dictionary check runs only after the base validation passes, and either failure
        // makes the constructors throw.
        return base.IsValid(atom, context) && algo() is AtomDictionary;
    }

    public override ElementFlags __n97198a6b218792c4cc6bddab(string name)
    {
        ElementFlags flags = base.__n97198a6b218792c4cc6bddab(name);
        if (flags != 0)
        {
            return flags;
        }

        // Only the two field keys the class reads and writes get ElementFlags.ss. Any other name
        // returns the base result of 0.
        if (name == cod.adwg(1990499613) || name == cod.adwg(1990476246))
        {
            return ElementFlags.ss;
        }

        return flags;
    }

    /// <summary>
    /// Writes the name key and then the value key. As in the annotation element, the finally block
    /// runs even on the early return.
    /// </summary>
    public override void __nb9b449f3254bc431ac4e9941(ElementWriter writer)
    {
        try
        {
            if (!writer.__n44b977c5a62e178b77d1971d(this))
            {
                return;
            }

            base.__nb9b449f3254bc431ac4e9941(writer);
            algk(writer);
            writer.__n44b977c5a62e178b77d1971d(cod.adwg(1990499613));
            GetName();
            writer.__n44b977c5a62e178b77d1971d(cod.adwg(1990476246));
            string text = GetValue();
            // The value is passed to the writer only when it is non-null and differs from both
            // literal strings. Null and those two values pass without that call.
            if (!(text == cod.adwg(1990481062)) && !(text == cod.adwg(1990481071)) && text != null)
            {
                writer.__nb37deacc37298ade0c624e89(text);
            }
        }
        catch (Exception ex)
        {
            writer.__n5af374e949600c2c55db5594(this, ex);
        }
        finally
        {
            algk(null);
            writer.__nc727bfa483894b81e42e2a03(this);
        }
    }

    /// <summary>
    /// Name and value are each stored under a fixed literal key. The flag lookup and the write
    /// method use the same keys, so all four accessors stay in step with them.
    /// </summary>
    public string GetName()
    {
        return alhb(cod.adwg(1990499613));
    }

    public void SetName(string value)
    {
        alhc(cod.adwg(1990499613), value);
    }

    public string GetValue()
    {
        return alhb(cod.adwg(1990476246));
    }

    public void SetValue(string value)
    {
        alhc(cod.adwg(1990476246), value);
    }

    public override void __n9ef522829c44334a86576c8e()
    {
        base.__n9ef522829c44334a86576c8e();
    }
}

/// <summary>
/// Orders values by converting both to ulong with the invariant culture. A negative signed input
/// makes ToUInt64 throw OverflowException.
/// </summary>
internal sealed class UnsignedComparer2<T0> : NumericComparer<T0> where T0 : struct, IConvertible
{
    public UnsignedComparer2()
    {
    }

    public override int Compare(T0 x, T0 y)
    {
        ulong num = x.ToUInt64(CultureInfo.InvariantCulture);
        ulong num2 = y.ToUInt64(CultureInfo.InvariantCulture);
        if (num >= num2)
        {
            if (num <= num2)
            {
                return 0;
            }

            return 1;
        }

        return -1;
    }

    /// <summary>
    /// Returns 0 for equal values, ±1 when they differ by exactly one, and ±2 when further apart.
    /// For example, 5 vs 4 gives 1, 7 vs 4 gives 2, 3 vs 4 gives -1 and 2 vs 4 gives -2.
    /// </summary>
    public override int __n914ddacca58178b0375f7225(T0 x, T0 y)
    {
        ulong num = x.ToUInt64(CultureInfo.InvariantCulture);
        ulong num2 = y.ToUInt64(CultureInfo.InvariantCulture);
        if (num >= num2)
        {
            if (num <= num2)
            {
                return 0;
            }

            // Only reached when num is greater than num2, so num2 is below ulong.MaxValue and num2
            // + 1 cannot wrap.
            if (num <= num2 + 1)
            {
                return 1;
            }

            return 2;
        }

        // Only reached when num is less than num2, so num is below ulong.MaxValue and num + 1
        // cannot wrap.
        if (num + 1 >= num2)
        {
            return -1;
        }

        return -2;
    }

    public override int CompareDescending(T0 x, T0 y)
    {
        ulong num = x.ToUInt64(CultureInfo.InvariantCulture);
        ulong num2 = y.ToUInt64(CultureInfo.InvariantCulture);
        // ulong.CompareTo yields -1, 0 or 1 in ascending order, the same results Compare gives.
        return num.CompareTo(num2);
    }

    /// <summary>
    /// Adds the offset as an unsigned value, so a negative offset is converted to a very large
    /// ulong and wraps. The result is boxed as ulong and then unboxed to T0, which succeeds
    /// for ulong and for enums over ulong, the types this comparer is made for.
    /// </summary>
    public override T0 ElementAt(T0 start, int offset)
    {
        ulong num = start.ToUInt64(CultureInfo.InvariantCulture);
        // For example, start 10 with offset -1 becomes 10 + ulong.MaxValue, which wraps to 9 in an
        // unchecked context.
        return (T0)(object)(num + (ulong)offset);
    }
}

/// <summary>
/// Mutable 2D point of doubles. The == operator, Equals and IsApproximatelyEqual all test the
/// coordinate differences through AngleConverter.xsk rather than exact equality.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct PointD2
{
    public double X;
    public double Y;

    public PointD2(double x, double y)
    {
        X = x;
        Y = y;
    }

    public bool IsApproximatelyEqual(PointD2 other)
    {
        return AngleConverter.xsk(X - other.X) && AngleConverter.xsk(Y - other.Y);
    }

    public override string ToString()
    {
        // The handler is sized for 6 literal characters and 2 formatted holes. Both coordinates
        // use the same format string, with literal text before X and between X and Y.
        DefaultInterpolatedStringHandler defaultInterpolatedStringHandler = new DefaultInterpolatedStringHandler(6, 2);
        defaultInterpolatedStringHandler.AppendLiteral(cod.adwg(1990643796));
        defaultInterpolatedStringHandler.AppendFormatted(X, cod.adwg(1990644184));
        defaultInterpolatedStringHandler.AppendLiteral(cod.adwg(1990643805));
        defaultInterpolatedStringHandler.AppendFormatted(Y, cod.adwg(1990644184));
        return defaultInterpolatedStringHandler.ToStringAndClear();
    }

    public static PointD2 operator +(PointD2 left, PointD2 right)
    {
        return new PointD2(left.X + right.X, left.Y + right.Y);
    }

    public static PointD2 operator -(PointD2 left, PointD2 right)
    {
        return new PointD2(left.X - right.X, left.Y - right.Y);
    }

    /// <summary>
    /// Scales both coordinates, and both operand orders give the same result.
    /// </summary>
    public static PointD2 operator *(PointD2 point, double factor)
    {
        return new PointD2(point.X * factor, point.Y * factor);
    }

    public static PointD2 operator *(double factor, PointD2 point)
    {
        return new PointD2(point.X * factor, point.Y * factor);
    }

    public static bool operator ==(PointD2 left, PointD2 right)
    {
        // Each coordinate difference goes through xsk, and Equals and != are built on this
        // operator.
        return AngleConverter.xsk(left.X - right.X) && AngleConverter.xsk(left.Y - right.Y);
    }

    public static bool operator !=(PointD2 left, PointD2 right)
    {
        return !(left == right);
    }

    public override bool Equals(object obj)
    {
        return obj is PointD2 && (PointD2)obj == this;
    }

    public override int GetHashCode()
    {
        return (391 + X.GetHashCode()) * 23 + Y.GetHashCode();
    }

    public static double Distance(PointD2 from, PointD2 to)
    {
        // Euclidean distance, so (0,0) to (3,4) gives 5. DistanceTo computes the same value as an
        // instance method.
        return Math.Sqrt(((to.Y - from.Y) * (to.Y - from.Y)) + ((to.X - from.X) * (to.X - from.X)));
    }

    public static PointD2 Lerp(PointD2 from, PointD2 to, double amount)
    {
        // Amount 0 gives from, 1 gives to, and values outside 0 to 1 extrapolate. For example,
        // (0,0) to (10,20) at 0.25 gives (2.5,5).
        return (from * (1.0 - amount)) + (to * amount);
    }

    public double DistanceTo(PointD2 other)
    {
        double num = X - other.X;
        double num2 = Y - other.Y;
        return Math.Sqrt((num * num) + (num2 * num2));
    }

    /// <summary>
    /// This and the following methods change the point in place. Called on a copy, such as a
    /// property result, they change only that copy.
    /// </summary>
    public void Subtract(PointD2 other)
    {
        X -= other.X;
        Y -= other.Y;
    }

    public void Add(PointD2 other)
    {
        X += other.X;
        Y += other.Y;
    }

    public void Scale(double scaleX, double scaleY)
    {
        X *= scaleX;
        Y *= scaleY;
    }

    public void Round()
    {
        // Math.Round defaults to rounding midpoints to even, so 2.5 becomes 2 and 3.5 becomes 4.
        X = Math.Round(X);
        Y = Math.Round(Y);
    }
}

/// <summary>
/// Captures three settings plus the source's exclusions, options and extra arguments at
/// construction. Matches tells whether a later settings and source pair agrees with that snapshot,
/// and BuildCommandLine renders it as an argument string.
/// </summary>
internal sealed class CommandLine
{
    private readonly bool isMarked;
    public readonly CacheKind Kind;
    public readonly bool IsVerified;
    public readonly string Exclusions;
    public readonly Dictionary<string, string> Options;
    public readonly string ExtraArguments;

    public CommandLine(SettingsView settings, bhy source)
    {
        isMarked = settings.IsMarked();
        Kind = settings.Kind();
        IsVerified = settings.IsVerified();
        Exclusions = FormatExclusions(source.uti);
        // The options are put in a new dictionary, so later changes to the source's dictionary do
        // not alter this snapshot. A null source dictionary stays null.
        Options = (source.usy == null) ? null : new Dictionary<string, string>(source.usy);
        ExtraArguments = source.usz;
    }

    public bool Matches(SettingsView settings, bhy source)
    {
        // Exclusions are compared in their formatted string form, and options through
        // NumberParser.geq with true as its third argument.
        return Kind == settings.Kind() && isMarked == settings.IsMarked() && IsVerified == settings.IsVerified() && Exclusions == FormatExclusions(source.uti) && NumberParser.geq(Options, source.usy, true);
    }

    private static string FormatExclusions(ExclusionWriter exclusions)
    {
        StringBuilder stringBuilder = new StringBuilder();
        // AppendItems receives a predicate that tests whether an item starts with a fixed prefix,
        // and the builder's text becomes the formatted form.
        exclusions.AppendItems(stringBuilder, (string item) => item.StartsWith(cod.adwg(1990647991)));
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Options are emitted in a fixed order: sequence, target, optional alternate, conditional and
    /// fixed flags, process id, tag, detail, log level, the stored options in dictionary order,
    /// then raw extra arguments.
    /// </summary>
    public string BuildCommandLine(string target, string alternate, string detail, LogLevel logLevel, int sequence, string tag)
    {
        StringBuilder stringBuilder = new StringBuilder();
        AppendOption(stringBuilder, cod.adwg(1990647993), sequence.ToString());
        AppendOption(stringBuilder, cod.adwg(1990648017), target);
        // Only null is tested, so an empty alternate still adds the option name, just without a
        // value.
        if (alternate != null)
        {
            AppendOption(stringBuilder, cod.adwg(1990648044), alternate);
        }

        if (!isMarked)
        {
            AppendOption(stringBuilder, cod.adwg(1990649605), null);
        }

        AppendOption(stringBuilder, cod.adwg(1990649619), null);
        AppendOption(stringBuilder, cod.adwg(1990649662), Process.GetCurrentProcess().Id.ToString());
        // Kind is compared as an int, so any value of 6 or below, including negatives, adds this
        // flag.
        if ((int)Kind <= 6)
        {
            AppendOption(stringBuilder, cod.adwg(1990649675), null);
        }

        AppendOption(stringBuilder, cod.adwg(1990649718), null);
        AppendOption(stringBuilder, cod.adwg(1990649745), null);
        if (!string.IsNullOrWhiteSpace(tag))
        {
            AppendOption(stringBuilder, cod.adwg(1990649769), tag);
        }

        AppendOption(stringBuilder, cod.adwg(1990649792), null);
        if (!string.IsNullOrWhiteSpace(detail))
        {
            AppendOption(stringBuilder, cod.adwg(1990649818), detail);
        }

        // A zero log level adds nothing. Otherwise the enum's ToString is written, which is the
        // member name for a defined value.
        if (logLevel != 0)
        {
            AppendOption(stringBuilder, cod.adwg(1990649844), logLevel.ToString());
        }

        if (Options != null)
        {
            foreach (KeyValuePair<string, string> item in Options)
            {
                AppendOption(stringBuilder, item.Key, item.Value);
            }
        }

        // Extra arguments are appended after one space exactly as stored, and a blank or
        // whitespace-only value is skipped.
        if (!string.IsNullOrWhiteSpace(ExtraArguments))
        {
            stringBuilder.Append(' ');
            stringBuilder.Append(ExtraArguments);
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Adds a space before every option except the first, then a literal prefix and the name. A
    /// value is written after '=' only when it is non-empty, and it passes through NumberParser.gdb
    /// with false.
    /// </summary>
    private static void AppendOption(StringBuilder builder, string name, string value)
    {
        if (builder.Length != 0)
        {
            builder.Append(' ');
        }

        builder.Append(cod.adwg(1990649346)).Append(name);
        if (!string.IsNullOrEmpty(value))
        {
            builder.Append('=');
            NumberParser.gdb(ref builder, value, false);
        }
    }
}
