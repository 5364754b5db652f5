/*
 * Imports a multi-frame source, opened from a path or a stream, into TargetDocument one frame at a
 * time. Import builds a root FrameBuilder and loops: it raises tjd with a frame event, stops when
 * frame.anpf is null, and otherwise, unless the event was cancelled, applies SwfParameters once,
 * renders the frame through ImportFrame when IsFrameIndex accepts it, and reports through tjf.
 * ImportContext holds the dfo importer and a per-document dgu cache. Its ImportSource reads this
 * object's settings back as render options, and FrameWriter forwards bounds and labels to the
 * current FrameBuilder. Settings should be set before Import; with ResetRegions on, the background
 * and clip regions are overwritten at every frame.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;

using WebAlvetor.ImageGlue;
using WebAlvetor.ImageGlue.Internal;

[System.ComponentModel.Category( "Component" )]
internal sealed partial class SwfImportOperation : EffectBase
{
  /// <summary>
  /// Required at render time: ImportFrame throws NullReferenceException when it is null and a frame
  /// event was not cancelled.
  /// </summary>
  [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
  private Document3 targetDocument ;
  /// <summary>
  /// Null makes ImportSource.IsAnimated false; GetDuration reads .Value, so it may only be called
  /// when a value is set.
  /// </summary>
  [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
  private System.Nullable<System.TimeSpan> scriptTimeout ;
  [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
  private Rectangle2 backgroundRegion ;
  [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
  private Rectangle2 clipRegion ;
  /// <summary>
  /// True from the constructor. While true, background and clip are replaced from the region source
  /// before every frame, so values assigned through their properties do not survive.
  /// </summary>
  [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
  private bool resetRegions ;
  /// <summary>
  /// Read only by ImportSource's out-parameter method: null yields four zeros and false.
  /// </summary>
  [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
  internal Rectangle2 sourceRegion ;
  [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
  private System.Nullable<awm> contentAlignment = null ;
  /// <summary>
  /// Starts as bty.ShowAll; ImportSource.GetUnit casts it to ScriptValue.atj, which requires a
  /// value.
  /// </summary>
  [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
  private System.Nullable<bty> scaleMode ;
  /// <summary>
  /// Returned unchanged by ImportSource.GetOpacity.
  /// </summary>
  [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
  internal System.Nullable<ColorValue2> targetFrame = null ;
  /// <summary>
  /// Applied to the region source once, before the first frame whose event is not cancelled; null
  /// skips this step.
  /// </summary>
  [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
  private StageSettings swfParameters = null ;
  [System.ComponentModel.Category( "Settings" )]
  [System.ComponentModel.Description( "SwfImportOperation constructor." )]
  public SwfImportOperation()
  {
    resetRegions = true ;
    scaleMode = bty.ShowAll ;
  }
  /// <summary>
  /// Clears only the document and rectangle references, and only when disposing; nullable and bool
  /// settings keep their values.
  /// </summary>
  [System.ComponentModel.Category( "Settings" )]
  [System.ComponentModel.Description( "Dispose of the Operation." )]
  protected override void Dispose( bool disposing )
  {
    if ( disposing )
    {
      targetDocument = null ;
      backgroundRegion = null ;
      clipRegion = null ;
      sourceRegion = null ;
    }
    base.Dispose( disposing ) ;
  }
  [System.ComponentModel.Category( "Settings" )]
  [System.ComponentModel.Description( "The target PDF Document." )]
  public Document3 TargetDocument
  {
    get
    {
      return  targetDocument ;
    }
    set
    {
      targetDocument = value ;
    }
  }
  [System.ComponentModel.Category( "Settings" )]
  [System.ComponentModel.Description( "The time-out for script execution." )]
  public System.Nullable<System.TimeSpan> ScriptTimeout
  {
    get
    {
      return  scriptTimeout ;
    }
    set
    {
      scriptTimeout = value ;
    }
  }
  [System.ComponentModel.Category( "Settings" )]
  [System.ComponentModel.Description( "The background region." )]
  public Rectangle2 BackgroundRegion
  {
    get
    {
      return  backgroundRegion ;
    }
    set
    {
      backgroundRegion = value ;
    }
  }
  [System.ComponentModel.Category( "Settings" )]
  [System.ComponentModel.Description( "The clip region." )]
  public Rectangle2 ClipRegion
  {
    get
    {
      return  clipRegion ;
    }
    set
    {
      clipRegion = value ;
    }
  }
  [System.ComponentModel.Category( "Settings" )]
  [System.ComponentModel.Description( "Whether to reset regions to frame bounds before importing a frame." )]
  public bool ResetRegions
  {
    get
    {
      return  resetRegions ;
    }
    set
    {
      resetRegions = value ;
    }
  }
  [System.ComponentModel.Category( "Settings" )]
  [System.ComponentModel.Description( "The content alignment." )]
  public System.Nullable<awm> ContentAlignment
  {
    get
    {
      return  contentAlignment ;
    }
    set
    {
      contentAlignment = value ;
    }
  }
  [System.ComponentModel.Category( "Settings" )]
  [System.ComponentModel.Description( "The content scale mode." )]
  public System.Nullable<bty> ScaleMode
  {
    get
    {
      return  scaleMode ;
    }
    set
    {
      scaleMode = value ;
    }
  }
  [System.ComponentModel.Category( "Settings" )]
  [System.ComponentModel.Description( "The parameters for initializing the SWF machine." )]
  public StageSettings SwfParameters
  {
    get
    {
      return  swfParameters ;
    }
    set
    {
      swfParameters = value ;
    }
  }
  /// <summary>
  /// Null passes through as null. Otherwise the rectangle's bounds are read via ukl, ukn, ukr, ukt
  /// into Operand2's four arguments in that order.
  /// </summary>
  private static Operand2 ToOperand( Rectangle2 rect )
  {
    if ( null == rect )
      return  null ;
    RegionBounds bounds = rect.vme() ;
    return  new Operand2( bounds.ukl(), bounds.ukn(), bounds.ukr(), bounds.ukt() ) ;
  }
  /// <summary>
  /// Inverse of ToOperand: null stays null, and otherwise fcg, fch, fci, fcj are copied into a new
  /// rectangle.
  /// </summary>
  private static Rectangle2 ToRectangle( Operand2 operand )
  {
    if ( null == operand )
      return  null ;
    Rectangle2 rect = new Rectangle2() ;
    rect.__n8c8d4b069fad1034a95bc1d2( operand.fcg, operand.fch, operand.fci, operand.fcj ) ;
    return  rect ;
  }
  [System.ComponentModel.Category( "Operation" )]
  public void Import( string path )
  {
    string error ;
    // The source opener reports failure as a string rather than throwing; a non-null error becomes
    // an IGException before any frame is built.
    ImageSource source = ImageSource.jze( path, out error ) ;
    if ( error != null )
      throw  WebAlvetor.ImageGlue.Internal.IGException.Create( error ) ;
    Import( source ) ;
  }
  [System.ComponentModel.Category( "Operation" )]
  public void Import( System.IO.Stream stream, string name )
  {
    string error ;
    ImageSource source = ImageSource.jzf( stream, name, out error ) ;
    if ( error != null )
      throw  WebAlvetor.ImageGlue.Internal.IGException.Create( error ) ;
    Import( source ) ;
  }
  private void Import( ImageSource source )
  {
    // Public imports pass pageIndex -1, Code.Default and null stream, context, rect and matrix.
    // These are the conditions under which ImportFrame may compute its own scaling transform.
    Import( source, -1, Code.Default, null, null, null, null, default( afx ) ) ;
  }
  internal void Import( ImageSource source, int pageIndex, Code code, ContentStream stream, ParseContext context, Rectangle2 rect, AffineMatrix matrix,
                     afx mode )
  {
    FrameBuilder frame ;
    FrameEventArgs args ;
    ParseContext result ;
    bool initialized ;
    Operand2 bounds ;
    SwfImportOperation.ImportContext importContext ;
    // The struct is passed by ref to the helpers so they all act on this single copy, including
    // the frame set by SetFrame.
    importContext = new SwfImportOperation.ImportContext( this, source ) ;
    frame = CreateRootFrame( ref importContext ) ;
    initialized = false ;
    while ( true )
    {
      // Each ToRectangle call creates a new rectangle, so background and clip start equal but are
      // separate objects.
      if ( resetRegions )
      {
        bounds = importContext.GetRegionSource().uxv() ;
        backgroundRegion = ToRectangle( bounds ) ;
        clipRegion = ToRectangle( bounds ) ;
      }
      args = new FrameEventArgs( null, frame ) ;
      this.tjd( args ) ;
      // Tested after the event is raised, so the event fires once more for the frame that ends the
      // loop.
      if ( null == frame.anpf )
        break;
      // A cancelled frame is neither rendered nor reported, but the loop still advances past it.
      if ( !args.Cancel )
      {
        if ( !initialized )
        {
          initialized = true ;
          if ( null != swfParameters )
            swfParameters.ApplySettings( importContext.GetRegionSource() ) ;
        }
        result = null ;
        // Frames that IsFrameIndex rejects are still reported, with a null result and success
        // false.
        if ( importContext.IsFrameIndex( frame.anpf.Value ) )
          result = ImportFrame( ref importContext, frame, pageIndex, code, stream, context, rect, matrix, mode ) ;
        FrameResult frameResult = new FrameResult( result, result != null ) ;
        frameResult.UserData = args.amnf ;
        tjf( frameResult ) ;
      }
      // Advances to the next frame builder, reusing frame.anpg; the next pass decides from anpf
      // whether to continue.
      frame = frame.ahjw( OperationSource.MultiFrameImage, null, frame.anpg, false ) ;
    }
  }
  /// <summary>
  /// The root frame receives ahjd(1), source data from jzj and jzk, and the region bounds through
  /// ahjj, ahjl, ahjm and ahjn, the setters FrameWriter exposes as lower bound, upper bound,
  /// minimum and its fourth method.
  /// </summary>
  private FrameBuilder CreateRootFrame( ref SwfImportOperation.ImportContext importContext )
  {
    FrameBuilder frame = new FrameBuilder( OperationSource.MultiFrameImage ) ;
    frame.ahjd( 1 ) ;
    ImageSource source = importContext.GetSource() ;
    frame.ahjf( source.jzj() ) ;
    frame.ahjh( source.jzk().aiih() ) ;
    Operand2 bounds = importContext.GetRegionSource().uxv() ;
    frame.ahjj( bounds.fcg ) ;
    frame.ahjl( bounds.fch ) ;
    frame.ahjm( bounds.fci ) ;
    frame.ahjn( bounds.fcj ) ;
    return  frame ;
  }
  /// <summary>
  /// Renders one frame as a child of parent. It returns the render result, or null when the child
  /// event is cancelled or rendering produces nothing; either way a FrameResult is raised unless
  /// cancelled.
  /// </summary>
  private ParseContext ImportFrame( ref SwfImportOperation.ImportContext importContext, FrameBuilder parent, int pageIndex, Code code, ContentStream stream, ParseContext context,
                   Rectangle2 rect, AffineMatrix matrix, afx mode )
  {
    FrameBuilder frame ;
    double [] elements ;
    ParseContext result = null ;
    FrameEventArgs args ;
    double scaleX, scaleY ;
    if ( resetRegions )
    {
      Operand2 bounds = importContext.GetRegionSource().uxv() ;
      backgroundRegion = ToRectangle( bounds ) ;
      clipRegion = ToRectangle( bounds ) ;
    }
    frame = new FrameBuilder( OperationSource.ImageFrame, parent ) ;
    frame.ahjr( false ) ;
    // The frame label comes from the importer's current frame index, formatted by
    // Diagnostics2.laq.
    frame.ahjp( Diagnostics2.laq( importContext.GetFrameIndex() ) ) ;
    args = new FrameEventArgs( null, frame ) ;
    this.tjd( args ) ;
    if ( !args.Cancel )
    {
      // Checked only after the event, so a cancelled frame passes even without a document.
      if ( targetDocument == null )
        throw  new System.NullReferenceException( StringTable.adwg( 1990441259 ) ) ;
      try
      {
        cje renderState ;
        renderState = default(cje) ;
        // The current frame must be set before rendering so ImportSource callbacks receive a
        // writer holding it; the finally block clears it even when rendering throws.
        importContext.SetFrame( frame ) ;
        // A null rect takes both rect and matrix from the document, replacing any matrix passed
        // in.
        if ( null == rect )
        {
          rect = targetDocument.anru ;
          matrix = targetDocument.anry ;
        }
        Matrix2 transform = null ;
        // The scaling path runs only for plain imports with no stream, no context and
        // Code.Default.
        if ( null == stream && null == context && Code.Default == code )
        {
          RegionBounds bounds = rect.vme() ;
          // aczr derives scaleX and scaleY from the width and height; a false return skips the
          // transform entirely.
          if ( cky.aczr( bounds.ukr(), bounds.ukt(), out scaleX, out scaleY ) )
          {
            if ( null == matrix )
              transform = new Matrix2( 1 / scaleX, 0, 0, 1 / scaleY, bounds.ukl(), bounds.ukn() ) ;
            else
            {
              elements = matrix.anbs ;
              transform = new Matrix2( elements[0], elements[1], elements[2], elements[3], elements[4], elements[5] ) ;
              transform.ahms( bounds.ukl(), bounds.ukn() ) ;
              transform.ahmt( 1 / scaleX, 1 / scaleY ) ;
              // When this check fails the transform is discarded, and rect and matrix stay as they
              // were.
              if ( !transform.__n028dfe4b86be2050b244ec24() )
                transform = null ;
            }
            if ( null != transform )
            {
              // With a transform, rendering gets no matrix, and a rect at the origin scaled up by
              // the factors. For width 100, height 50 and scales 2 this gives 0, 0, 200, 100, with
              // renderState offsets -10 and -20 for the bounds above.
              matrix = null ;
              rect = new Rectangle2() ;
              rect.__n8c8d4b069fad1034a95bc1d2( 0, 0, scaleX * bounds.ukr(), scaleY * bounds.ukt() ) ;
              renderState.acmm = true ;
              renderState.acmn = scaleX ;
              renderState.acmo = scaleY ;
              renderState.acmp = -bounds.ukl() ;
              renderState.acmq = -bounds.ukn() ;
            }
          }
        }
        result = importContext.RenderFrame( targetDocument, ToOperand( backgroundRegion ), ToOperand( clipRegion ), pageIndex, code, stream, context, rect, matrix, mode, ref
        renderState ) ;
        // The six transform values are stored in result.amuj under a string-table key, in ahmi to
        // ahmn order.
        if ( null != result && null != transform )
        {
          AtomList values = new AtomList() ;
          values.jym( transform.ahmi ) ;
          values.jym( transform.ahmj ) ;
          values.jym( transform.ahmk ) ;
          values.jym( transform.ahml ) ;
          values.jym( transform.ahmm ) ;
          values.jym( transform.ahmn ) ;
          ((AtomDictionary)(object) result.amuj)[StringTable.adwg( 1990517117 )] = values ;
        }
      }
      finally
      {
        importContext.SetFrame( null ) ;
      }
      // This result carries success only, without the ParseContext, unlike the one raised by
      // Import's loop.
      FrameResult frameResult = new FrameResult( null, result != null ) ;
      frameResult.UserData = args.amnf ;
      tjf( frameResult ) ;
    }
    return  result ;
  }
  [System.Runtime.InteropServices.StructLayout( System.Runtime.InteropServices.LayoutKind.Auto )]
  private partial struct ImportContext
  {
    /// <summary>
    /// Pairs the dfo importer with a cache, keyed by document, that ewi starts empty at
    /// construction.
    /// </summary>
    private dfo<SwfImportOperation.ImportContext.FrameWriter,SwfImportOperation.ImportContext.ImportSource> importer ;
    public ImportContext( SwfImportOperation owner, ImageSource source )
    {
      importer = new dfo<SwfImportOperation.ImportContext.FrameWriter,SwfImportOperation.ImportContext.ImportSource>( new SwfImportOperation.ImportContext.ImportSource( owner ), source ) ;
      ewi = new CountMap<Document3,dgu>() ;
    }
    public ImageSource GetSource()
    {
      return  importer.aish() ;
    }
    public bim GetRegionSource()
    {
      return  importer.aisi() ;
    }
    public FrameBuilder GetFrame()
    {
      return  importer.aisj().frame ;
    }
    public void SetFrame( FrameBuilder frame )
    {
      importer.aisk( new SwfImportOperation.ImportContext.FrameWriter( frame ) ) ;
    }
    public System.Nullable<ColorValue2> GetFrameIndex()
    {
      return  importer.aisl() ;
    }
    public bool IsFrameIndex( long index )
    {
      return  importer.aism( index ) ;
    }
    public ParseContext RenderFrame( Document3 document, Operand2 background, Operand2 clip, int pageIndex, Code code, ContentStream stream, ParseContext context, Rectangle2 rect,
      AffineMatrix matrix, afx mode, ref cje renderState )
    {
      // A negative index means the document has no entry yet. A new dgu is then created and
      // stored, so later frames for the same document reuse it.
      int position = ewi.txm( document ) ;
      dgu entry ;
      if ( position < 0 )
      {
        entry = new dgu( document, true ) ;
        ewi.txb( document, entry ) ;
      }
      else
        entry = ewi[position].Value ;
      return importer.aiso( document, entry, background, clip, pageIndex, code, stream, context, rect, matrix, mode, ref renderState );
    }

    /// <summary>
    /// Each getter reads the owner live, so setting changes between frames are seen. Value getters
    /// throw if the matching Has-style check is false, because they read Nullable.Value.
    /// </summary>
    internal struct ImportSource : IRenderOptions<SwfImportOperation.ImportContext.FrameWriter>
    {
      private SwfImportOperation owner ;
      public ImportSource( SwfImportOperation operation )
      {
        owner = operation;
      }
      [System.Runtime.CompilerServices.SpecialName]
      public bool IsAnimated()
      {
        return  owner.scriptTimeout.HasValue ;
      }
      [System.Runtime.CompilerServices.SpecialName]
      public TimeSpan GetDuration()
      {
        return  owner.scriptTimeout.Value ;
      }
      [System.Runtime.CompilerServices.SpecialName]
      public bool IsVisible()
      {
        return  owner.scaleMode.HasValue ;
      }
      [System.Runtime.CompilerServices.SpecialName]
      public ScriptValue.atj GetUnit()
      {
        return  (ScriptValue.atj) owner.scaleMode.Value ;
      }
      [System.Runtime.CompilerServices.SpecialName]
      public bool __nbb28ddecf02c8ac5528b5bc0()
      {
        return  owner.contentAlignment.HasValue ;
      }
      [System.Runtime.CompilerServices.SpecialName]
      public ScriptValue.ari __nbc9886dbecd63ec6001ca7ef()
      {
        return  (ScriptValue.ari) owner.contentAlignment.Value ;
      }
      [System.Runtime.CompilerServices.SpecialName]
      public System.Nullable<ColorValue2> GetOpacity()
      {
        return  owner.targetFrame ;
      }
      /// <summary>
      /// Left comes from ukl and top from ukj, with width and height from ukr and ukt.
      /// </summary>
      public bool __nf1c4badd304d25c4d549e5c2( out double left, out double top,
                                               out double width, out double height )
      {
        if ( null == owner.sourceRegion )
        {
          left = 0 ;
          top = 0 ;
          width = 0 ;
          height = 0 ;
          return  false ;
        }
        RegionBounds bounds = owner.sourceRegion.vme() ;
        left = bounds.ukl() ;
        top = bounds.ukj() ;
        width = bounds.ukr() ;
        height = bounds.ukt() ;
        return  true ;
      }
      /// <summary>
      /// Raises the same tjd event Import uses and returns the event's amnf, the object that Import
      /// also stores as UserData.
      /// </summary>
      public  object GetProperty( ParseContext context, SwfImportOperation.ImportContext.FrameWriter writer )
      {
        FrameEventArgs args = new FrameEventArgs( context, writer.frame ) ;
        owner.tjd( args ) ;
        return  args.amnf ;
      }
      public void SetProperty( ParseContext context, bool success, object userData )
      {
        FrameResult result = new FrameResult( context, success ) ;
        result.UserData = userData ;
        owner.tjf( result ) ;
      }
      /// <summary>
      /// Nests the new builder under the writer's frame when it has one, otherwise creates it at
      /// the root.
      /// </summary>
      public SwfImportOperation.ImportContext.FrameWriter __nc18f107ecff5f66feffaff70( OperationSource kind, SwfImportOperation.ImportContext.FrameWriter writer )
      {
        return  new SwfImportOperation.ImportContext.FrameWriter( writer.frame == null ? new FrameBuilder( kind ) : new FrameBuilder( kind,
        writer.frame ) ) ;
      }
    }
    /// <summary>
    /// IsDefined is true exactly when no frame is held; the setters dereference frame, so they need
    /// a non-null one.
    /// </summary>
    internal struct FrameWriter : IBoundsSettings
    {
      public readonly FrameBuilder frame ;
      public FrameWriter( FrameBuilder builder )
      {
        frame = builder;
      }
      [System.Runtime.CompilerServices.SpecialName]
      public bool IsDefined()
      {
        return  frame == null ;
      }
      public void SetLowerBound( System.Nullable<double> value )
      {
        frame.ahjj( value ) ;
      }
      public void SetUpperBound( System.Nullable<double> value )
      {
        frame.ahjl( value ) ;
      }
      public void SetMinimum( System.Nullable<double> value )
      {
        frame.ahjm( value ) ;
      }
      public void __n0663612ee82adbea22c7499d( System.Nullable<double> value )
      {
        frame.ahjn( value ) ;
      }
      public void SetLabel( string label )
      {
        frame.ahjp( label ) ;
      }
    }
  }
}
