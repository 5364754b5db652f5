/*
 * Holds the current PDF graphics state while a content stream is interpreted: transform, stroke
 * and fill colour spaces and colours, text parameters, line style, blend and soft-mask settings,
 * and alpha. Clone makes an independent copy for saving state; it deep-copies the transform, the
 * colour arrays and any device state, and shares the other references. Rarely used device
 * parameters live in a DeviceState that is created only when one is set to a non-default value.
 * Until then the state carries a null reference and the getters return defaults. The transform is
 * split into an outer part and a current part, which GlobalTransform combines.
 */
using System;
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8.Internal.Render.Parser;
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf8.Operations.Text;
using WebAlvetor.ABCpdf8.Objects;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace WebAlvetor.ABCpdf8.Internal.Render
{
    /// <summary>
    /// PDF graphics execution state.
    /// </summary>
    internal class GraphicsState
    {
        /// <summary>
        /// Default colorspaces.
        /// </summary>
        public static readonly NameAtom
            DefaultDeviceGray = new NameAtom("DeviceGray"),
            DefaultDeviceRgb = new NameAtom("DeviceRGB"),
            DefaultDeviceCmyk = new NameAtom("DeviceCMYK"),
            PatternColorSpace = new NameAtom("Pattern");

        /// <summary>
        /// Nested device extension - aggregates all device parameters so that nested copies
        /// are created only when someone sets one of the parameters.
        /// </summary>
        private sealed class DeviceState
        {
            /// <summary>
            /// The default flatness. The outer Flatness property returns it when there is no device
            /// state, and compares against it to decide whether one must be created.
            /// </summary>
            public const double InitialFlatness = 1;
            private bool _strokeOverprint, _fillOverprint;
            private int _overprintMode;
            private AtomOrObject _blackGenFunc, _undercolorRemovalFunc, _transferFunc, _halftone;
            private double _flatness;
            /// <summary>
            /// Null means smoothness has not been set.
            /// </summary>
            private double? _smoothness;

            /// <summary>
            /// A new device state is all false, 0 or null, except flatness, which starts at 1.
            /// </summary>
            public DeviceState()
            {
                _flatness = InitialFlatness;
            }
            /// <summary>
            /// Copies every field. Function and halftone objects are shared by reference.
            /// </summary>
            public DeviceState(DeviceState v)
            {
                _strokeOverprint = v._strokeOverprint;
                _fillOverprint = v._fillOverprint;
                _overprintMode = v._overprintMode;
                _blackGenFunc = v._blackGenFunc;
                _undercolorRemovalFunc = v._undercolorRemovalFunc;
                _transferFunc = v._transferFunc;
                _halftone = v._halftone;
                _flatness = v._flatness;
                _smoothness = v._smoothness;
            }

            public bool StrokeOverprint { get { return _strokeOverprint; } set { _strokeOverprint = value; } }
            public bool FillOverprint { get { return _fillOverprint; } set { _fillOverprint = value; } }
            public int OverprintMode { get { return _overprintMode; } set { _overprintMode = value; } }
            public AtomOrObject BlackGenerationFunction { get { return _blackGenFunc; } set { _blackGenFunc = value; } }
            public AtomOrObject UndercolorRemovalFunction { get { return _undercolorRemovalFunc; } set { _undercolorRemovalFunc = value; } }
            public AtomOrObject TransferFunction { get { return _transferFunc; } set { _transferFunc = value; } }
            public AtomOrObject Halftone { get { return _halftone; } set { _halftone = value; } }
            public double Flatness { get { return _flatness; } set { _flatness = value; } }
            public double? Smoothness { get { return _smoothness; } set { _smoothness = value; } }
        }

        #region Fields
        /// <summary>
        /// The transform accumulated by TransferTransformToOuter; null until that first folds in a
        /// non-identity transform.
        /// </summary>
        private MatrixD _outerTransform;
        /// <summary>
        /// The current transform. MultiplyTransform replaces it with a new object, while
        /// TransferTransformToOuter resets it in place.
        /// </summary>
        private MatrixD _transform;
        private Atom _strokeColorSpace, _fillColorSpace;
        /// <summary>
        /// Colour component arrays. Setters store the caller's array as is; the copy constructor
        /// duplicates them element by element.
        /// </summary>
        private double[] _strokeColor, _fillColor;
        private AtomOrObject _strokePattern, _fillPattern;
        private double _fontSize, _charSpacing, _wordSpacing, _horzTextScale, _textLeading;
        private TextRenderingMode _textRender;
        private double _textRise;
        private double _lineWidth;
        private LineCap _lineCap;
        private LineJoin _lineJoin;
        private double _miterLimit;
        /// <summary>
        /// The dash array is shared by reference between clones, not copied.
        /// </summary>
        private double[] _dashPattern;
        private double _dashStart;
        private RenderingIntent _renderingIntent;
        private AtomOrObject _font;
        private bool _strokeAdjustment;
        private BlendMode _blendMode;

        private object _softMask;
        private MatrixD _softMaskTransform;
        private double _strokeAlpha, _fillAlpha;
        /// <summary>
        /// A multiplier applied on top of both stroke and fill alpha; see CombinedStrokeAlpha.
        /// </summary>
        private double _pendingAlpha;
        private bool _alphaIsShape;
        private bool _textKnockout;

        /// <summary>
        /// Null until a device parameter is set to a non-default value.
        /// </summary>
        private DeviceState _deviceState;
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public GraphicsState()
        {
            // Initial values: gray colour spaces, 100% horizontal text scale, fill text rendering,
            // width 1, flat caps, miter joins with limit 10, relative colorimetric intent, full
            // opacity and text knockout on. Colours, patterns and font start null.
            _transform = new MatrixD();
            _strokeColorSpace = _fillColorSpace = DefaultDeviceGray;
            _horzTextScale = 100;
            _textRender = TextRenderingMode.Fill;
            _lineWidth = 1;
            _lineCap = LineCap.Flat;
            _lineJoin = LineJoin.MiterClipped;
            _miterLimit = 10;
            _renderingIntent = RenderingIntent.RelativeColorimetric;

            _strokeAlpha = _fillAlpha = _pendingAlpha = 1;
            _textKnockout = true;
        }
        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="v"></param>
        public GraphicsState(GraphicsState v)
        {
            // The outer transform is shared, not cloned. Within this class it is only ever
            // replaced, never changed in place, so the sharing cannot leak changes between copies.
            _outerTransform = v._outerTransform;
            // The current transform must be cloned because TransferTransformToOuter calls
            // SetIdentity on it in place. A shared instance would also reset the state it was
            // copied from.
            _transform = v._transform.Clone();
            _strokeColorSpace = v._strokeColorSpace;
            _fillColorSpace = v._fillColorSpace;
            // A null colour stays null in the copy.
            if (v._strokeColor != null)
            {
                _strokeColor = new double[v._strokeColor.Length];
                Array.Copy(v._strokeColor, _strokeColor, _strokeColor.Length);
            }
            _strokePattern = v._strokePattern;
            if (v._fillColor != null)
            {
                _fillColor = new double[v._fillColor.Length];
                Array.Copy(v._fillColor, _fillColor, _fillColor.Length);
            }
            _fillPattern = v._fillPattern;
            _font = v._font;
            _fontSize = v._fontSize;
            _charSpacing = v._charSpacing;
            _wordSpacing = v._wordSpacing;
            _horzTextScale = v._horzTextScale;
            _textLeading = v._textLeading;
            _textRender = v._textRender;
            _textRise = v._textRise;
            _lineWidth = v._lineWidth;
            _lineCap = v._lineCap;
            _lineJoin = v._lineJoin;
            _miterLimit = v._miterLimit;
            _dashPattern = v._dashPattern;
            _dashStart = v._dashStart;
            _renderingIntent = v._renderingIntent;
            // A device state is copied only if present, so each clone owns its own and setting
            // overprint on one does not affect the other.
            if (v._deviceState != null)
                _deviceState = new DeviceState(v._deviceState);
            _strokeAdjustment = v._strokeAdjustment;
            _blendMode = v._blendMode;
            // The soft mask and its transform are shared by reference.
            _softMask = v._softMask;
            _softMaskTransform = v._softMaskTransform;
            _strokeAlpha = v._strokeAlpha;
            _fillAlpha = v._fillAlpha;
            _pendingAlpha = v._pendingAlpha;
            _alphaIsShape = v._alphaIsShape;
            _textKnockout = v._textKnockout;
        }
        /// <summary>
        /// Clone.
        /// </summary>
        public virtual GraphicsState Clone()
        {
            return new GraphicsState(this);
        }
        /// <summary>
        /// Clone transform if different.
        /// </summary>
        public MatrixD CloneTransformIfDifferent(MatrixD original)
        {
            // Returns null only when there is no current transform. If the transform equals
            // original, that same original object is returned, so callers can detect "unchanged"
            // by reference. Otherwise a fresh clone is returned.
            if (_transform == null)
                return null;

            if (original != null && _transform.Equals(original))
                return original;

            return _transform.Clone();
        }
        /// <summary>
        /// Transfer the current transform to the outer transform.
        /// </summary>
        public void TransferTransformToOuter()
        {
            // Folds the current transform into the outer one, then resets the current one to
            // identity. An identity current transform leaves the outer untouched. When there is no
            // outer transform yet, a clone is stored, so the SetIdentity below does not also reset
            // it.
            if (!_transform.IsIdentity)
                _outerTransform = _outerTransform == null
                    ? _transform.Clone()
                    : new MatrixD(_outerTransform, _transform);
            _transform.SetIdentity();
        }
        /// <summary>
        /// Get global transform, preferably without a clone.
        /// </summary>
        /// <param name="needsClone">Output needs to be cloned.</param>
        /// <returns>The global transform.</returns>
        public MatrixD GetGlobalTransform(out bool needsClone)
        {
            if (_outerTransform == null)
            {
                // needsClone is true whenever the returned object is one of this state's own
                // matrices, which the caller must clone before changing.
                needsClone = true;
                return _transform;
            }

            if (_transform.IsIdentity)
            {
                needsClone = true;
                return _outerTransform;
            }

            // A combined matrix is built fresh here, so the caller may keep or change it without
            // cloning.
            needsClone = false;
            return new MatrixD(_outerTransform, _transform); // this will create a clone
        }
        /// <summary>
        /// Get global transform.
        /// </summary>
        public MatrixD GlobalTransform
        {
            get
            {
                // Makes the same choice as GetGlobalTransform without reporting whether the result
                // is shared. The first and last branches return this state's own matrices.
                if (_outerTransform == null)
                    return _transform;
                else if (!_transform.IsIdentity)
                    return new MatrixD(_outerTransform, _transform);
                else
                    return _outerTransform;
            }
        }
        /// <summary>
        /// Get the transform.
        /// </summary>
        public MatrixD Transform
        {
            // Returns the live matrix, not a copy; changes to it change this state.
            get { return _transform; }
        }
        /// <summary>
        /// Get the stroke colorspace.
        /// </summary>
        public Atom StrokeColorSpace
        {
            get { return _strokeColorSpace; }
        }
        /// <summary>
        /// Set stroke colorspace and color.
        /// </summary>
        public void SetStrokeColorSpace(Atom colorSpace, double[] color, AtomOrObject pattern)
        {
            // The colour array is kept by reference, so the caller should not reuse it afterwards.
            _strokeColorSpace = colorSpace;
            _strokeColor = color;
            _strokePattern = pattern;
        }
        /// <summary>
        /// Get the fill colorspace.
        /// </summary>
        public Atom FillColorSpace
        {
            get { return _fillColorSpace; }
        }
        /// <summary>
        /// Set fill colorspace and color.
        /// </summary>
        public void SetFillColorSpace(Atom colorSpace, double[] color, AtomOrObject pattern)
        {
            _fillColorSpace = colorSpace;
            _fillColor = color;
            _fillPattern = pattern;
        }
        /// <summary>
        /// Get the stroke color.
        /// </summary>
        public double[] StrokeColor
        {
            get { return _strokeColor; }
        }
        /// <summary>
        /// Get the stroke pattern.
        /// </summary>
        public AtomOrObject StrokePattern
        {
            get { return _strokePattern; }
        }
        /// <summary>
        /// Set the stroke color.
        /// </summary>
        public void SetStrokeColor(double[] color, AtomOrObject pattern)
        {
            // Changes only the colour and pattern; the stroke colour space stays as it was.
            _strokeColor = color;
            _strokePattern = pattern;
        }
        /// <summary>
        /// Get the fill color.
        /// </summary>
        public double[] FillColor
        {
            get { return _fillColor; }
        }
        /// <summary>
        /// Get the fill pattern.
        /// </summary>
        public AtomOrObject FillPattern
        {
            get { return _fillPattern; }
        }
        /// <summary>
        /// Set the fill color.
        /// </summary>
        public void SetFillColor(double[] color, AtomOrObject pattern)
        {
            _fillColor = color;
            _fillPattern = pattern;
        }
        /// <summary>
        /// Current font.
        /// </summary>
        public AtomOrObject Font
        {
            get { return _font; }
            set { _font = value; }
        }
        /// <summary>
        /// Font size.
        /// </summary>
        public double FontSize
        {
            get { return _fontSize; }
            set { _fontSize = value; }
        }
        /// <summary>
        /// Character spacing.
        /// </summary>
        public double CharSpacing
        {
            get { return _charSpacing; }
            set { _charSpacing = value; }
        }
        /// <summary>
        /// Word spacing.
        /// </summary>
        public double WordSpacing
        {
            get { return _wordSpacing; }
            set { _wordSpacing = value; }
        }
        /// <summary>
        /// Horizontal text scale.
        /// </summary>
        public double HorzTextScale
        {
            get { return _horzTextScale; }
            set { _horzTextScale = value; }
        }
        /// <summary>
        /// Leading.
        /// </summary>
        public double TextLeading
        {
            get { return _textLeading; }
            set { _textLeading = value; }
        }
        /// <summary>
        /// Text render mode.
        /// </summary>
        public TextRenderingMode TextRender
        {
            get { return _textRender; }
            set { _textRender = value; }
        }
        /// <summary>
        /// Text rise.
        /// </summary>
        public double TextRise
        {
            get { return _textRise; }
            set { _textRise = value; }
        }
        /// <summary>
        /// Line width.
        /// </summary>
        public double LineWidth
        {
            get { return _lineWidth; }
            set { _lineWidth = value; }
        }
        /// <summary>
        /// Line cap.
        /// </summary>
        public LineCap LineCap
        {
            get { return _lineCap; }
            set { _lineCap = value; }
        }
        /// <summary>
        /// Line join.
        /// </summary>
        public LineJoin LineJoin
        {
            get { return _lineJoin; }
            set { _lineJoin = value; }
        }
        /// <summary>
        /// Miter limit.
        /// </summary>
        public double MiterLimit
        {
            get { return _miterLimit; }
            set { _miterLimit = value; }
        }
        /// <summary>
        /// Dash pattern.
        /// </summary>
        public double[] DashPattern
        {
            get { return _dashPattern; }
            set { _dashPattern = value; }
        }
        /// <summary>
        /// Dash start.
        /// </summary>
        public double DashStart
        {
            get { return _dashStart; }
            set { _dashStart = value; }
        }
        /// <summary>
        /// Rendering intent.
        /// </summary>
        public RenderingIntent RenderingIntent
        {
            get { return _renderingIntent; }
            set { _renderingIntent = value; }
        }
        /// <summary>
        /// Stroke adjustment.
        /// </summary>
        public bool StrokeAdjustment
        {
            get { return _strokeAdjustment; }
            set { _strokeAdjustment = value; }
        }
        /// <summary>
        /// Blend mode.
        /// </summary>
        public BlendMode BlendMode
        {
            get { return _blendMode; }
            set { _blendMode = value; }
        }
        /// <summary>
        /// Set soft mask.
        /// </summary>
        /// <param name="mask"></param>
        /// <param name="transform"></param>
        public void SetSoftMask(object mask, MatrixD transform)
        {
            _softMask = mask;
            _softMaskTransform = transform;
        }
        /// <summary>
        /// Get soft mask.
        /// </summary>
        public object SoftMask
        {
            get { return _softMask; }
        }
        /// <summary>
        /// Get soft mask transform.
        /// </summary>
        public MatrixD SoftMaskTransform
        {
            get { return _softMaskTransform; }
        }
        /// <summary>
        /// Alpha for stroke operators.
        /// </summary>
        public double StrokeAlpha
        {
            get { return _strokeAlpha; }
            set { _strokeAlpha = value; }
        }
        /// <summary>
        /// Alpha for fill operators.
        /// </summary>
        public double FillAlpha
        {
            get { return _fillAlpha; }
            set { _fillAlpha = value; }
        }
        /// <summary>
        /// Alpha for stroke and fill operators, set by ExtGState.
        /// </summary>
        public double PendingAlpha
        {
            get { return _pendingAlpha; }
            set { _pendingAlpha = value; }
        }
        /// <summary>
        /// Combined stroke alpha, including pending.
        /// </summary>
        public double CombinedStrokeAlpha
        {
            // Example: pending 0.5 and stroke 0.8 give 0.4.
            get { return _pendingAlpha * _strokeAlpha; }
        }
        /// <summary>
        /// Combined fill alpha, including pending.
        /// </summary>
        public double CombinedFillAlpha
        {
            // Example: pending 1 with fill 0.25 gives 0.25.
            get { return _pendingAlpha * _fillAlpha; }
        }
        /// <summary>
        /// Alpha is shape.
        /// </summary>
        public bool AlphaIsShape
        {
            get { return _alphaIsShape; }
            set { _alphaIsShape = value; }
        }

        public bool TextKnockout
        {
            get { return _textKnockout; }
            set { _textKnockout = value; }
        }
        public bool StrokeOverprint
        {
            // Reads false when no device state exists.
            get { return _deviceState != null && _deviceState.StrokeOverprint; }
            // A setter writes into an existing DeviceState. Without one, a DeviceState is created
            // only for a non-default value (true, nonzero, non-null, or a flatness other than 1).
            // Setting a default on a state without one does nothing, because the getter already
            // reads that default.
            set { if (_deviceState != null) _deviceState.StrokeOverprint = value; else if (value) (_deviceState = new DeviceState()).StrokeOverprint = value; }
        }
        public bool FillOverprint
        {
            get { return _deviceState != null && _deviceState.FillOverprint; }
            set { if (_deviceState != null) _deviceState.FillOverprint = value; else if (value) (_deviceState = new DeviceState()).FillOverprint = value; }
        }
        public int OverprintMode
        {
            get { return _deviceState != null ? _deviceState.OverprintMode : 0; }
            // Example: setting 0 without a device state allocates nothing; setting 1 creates one.
            set { if (_deviceState != null) _deviceState.OverprintMode = value; else if (value != 0) (_deviceState = new DeviceState()).OverprintMode = value; }
        }
        public AtomOrObject BlackGenerationFunction
        {
            get { return _deviceState != null ? _deviceState.BlackGenerationFunction : null; }
            set { if (_deviceState != null) _deviceState.BlackGenerationFunction = value; else if (value != null) (_deviceState = new DeviceState()).BlackGenerationFunction = value; }
        }
        public AtomOrObject UndercolorRemovalFunction
        {
            get { return _deviceState != null ? _deviceState.UndercolorRemovalFunction : null; }
            set { if (_deviceState != null) _deviceState.UndercolorRemovalFunction = value; else if (value != null) (_deviceState = new DeviceState()).UndercolorRemovalFunction = value; }
        }
        public AtomOrObject TransferFunction
        {
            get { return _deviceState != null ? _deviceState.TransferFunction : null; }
            set { if (_deviceState != null) _deviceState.TransferFunction = value; else if (value != null) (_deviceState = new DeviceState()).TransferFunction = value; }
        }
        public AtomOrObject Halftone
        {
            get { return _deviceState != null ? _deviceState.Halftone : null; }
            set { if (_deviceState != null) _deviceState.Halftone = value; else if (value != null) (_deviceState = new DeviceState()).Halftone = value; }
        }
        public double Flatness
        {
            get { return _deviceState != null ? _deviceState.Flatness : DeviceState.InitialFlatness; }
            // Example: 1 with no device state is a no-op, while 0.5 creates a DeviceState holding
            // 0.5.
            set { if (_deviceState != null) _deviceState.Flatness = value; else if (value != DeviceState.InitialFlatness) (_deviceState = new DeviceState()).Flatness = value; }
        }
        public double? Smoothness
        {
            get { return _deviceState != null ? _deviceState.Smoothness : null; }
            // Setting null without a device state does nothing, since the getter already returns
            // null.
            set { if (_deviceState != null) _deviceState.Smoothness = value; else if (value != null) (_deviceState = new DeviceState()).Smoothness = value; }
        }

        /// <summary>
        /// Multiply the current transform by the given transform.
        /// </summary>
        public void MultiplyTransform(MatrixD transform)
        {
            // Replaces the current transform with a new combined matrix rather than changing it in
            // place. A matrix obtained earlier from Transform or GlobalTransform keeps its old
            // value.
            _transform = new MatrixD(_transform, transform);
        }
    }
}
