/*
 * Wraps one TransferCoefficients value and passes reads and writes of its Numerator and
 * Denominator arrays straight through to it; the parameterless constructor forwards 1 to the int
 * constructor.
 */
using System.Diagnostics;

internal sealed class DoubleBufferHolder
{
    // Fields
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal TransferCoefficients buffers;

    // Methods
    internal DoubleBufferHolder(TransferCoefficients p)
    {
        this.buffers = p;
    }
    public DoubleBufferHolder() : this(1)
    {
    }
    public DoubleBufferHolder(int x)
    {
        this.buffers = new TransferCoefficients(x);
    }

    public double[] GetFirst()
    {
        return this.buffers.Numerator;
    }

    public void SetFirst(double[] value)
    {
        this.buffers.Numerator = value;
    }

    public double[] GetSecond()
    {
        return this.buffers.Denominator;
    }

    public void SetSecond(double[] value)
    {
        this.buffers.Denominator = value;
    }
}
