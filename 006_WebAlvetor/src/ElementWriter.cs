/*
 * Abstract base for writers tied to a codec type, holding a package exporter and an XML document
 * for subclasses. It follows the dispose pattern: the finalizer and Dispose both call
 * Dispose(bool), whose base form only keeps the object alive. Nothing here assigns Store, so
 * GetLayout throws NullReferenceException until Store is set.
 */
using System;
using System.Xml;

internal abstract class ElementWriter<T0, T1> : HashedNameBase, IDisposable where T0 : PdfImageSupport.ICodec<T0, T1>, new()
{
    protected PackageExporter<T0, T1> Store;
    protected XmlDocument Document;

    ~ElementWriter()
        => Dispose( false);

    public void Dispose()
    {
       Dispose( true);
       GC.SuppressFinalize(this);
    }

    protected virtual void Dispose( bool a)
        => GC.KeepAlive(this);

    public virtual void SetName( string a)
    {
    }

    public virtual IDrawingContext GetContext( )
        => null;

    public PageLayoutBuilder GetLayout()
        => Store.GetDrawingContext();

    public PackageExporter<T0, T1> GetStore()
        => Store;

    public abstract string Serialize( NativeTextRun p0, in ImageOutput.ExportOptions p1);

    public abstract bool LoadElement( XmlElement p0);

    public virtual bool IsReady( )
        => false;

    public abstract uint GetVersion( );

    public abstract double GetMarginLeft( );

    public abstract double GetMarginTop( );

    public abstract double GetMarginRight( );

    public abstract double GetMarginBottom( );
}
