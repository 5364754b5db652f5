/*
 * Holds a 5-row by 4-column grid of doubles used as a colour transform in the
 * System.Drawing.Imaging ColorMatrix convention, where rows 0 to 3 are the red, green, blue and
 * alpha inputs, row 4 is a constant offset, and columns 0 to 3 are the outputs. Every constructor,
 * factory method, cell property, array view and the indexer reads or writes the same `_matrix`
 * field. The static factories start from a blank instance and fill only the cells their transform
 * needs. The `ColorMatrix` property converts to and from the GDI+ type cell by cell through the
 * indexer.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Imaging;

namespace WebAlvetor.ImageGlue7 {

    /// <summary>
    /// Sealed wrapper whose whole state is `_matrix`; two instances never share it, since each
    /// factory and constructor fills its own field.
    /// </summary>
    [Category("Component")]
    [Description("This object represents a matrix which can be used for color transforms.")]
    public sealed class XColorMatrix {

        /// <summary>
        /// Backing store for all twenty cells; internal so other code in the assembly can reach the
        /// cells without going through the bounds-checked indexer.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Matrix5x4 _matrix;

        /// <summary>
        /// Sets the four diagonal cells of the input/output block to 1, so with the rest left unset
        /// each channel maps to itself.
        /// </summary>
        [Category("Operation")]
        [Description("XColorMatrix Constructor.")]
        public XColorMatrix() {
            _matrix.Cell00 = 1;
            _matrix.Cell11 = 1;
            _matrix.Cell22 = 1;
            _matrix.Cell33 = 1;
        }

        /// <summary>
        /// Copies the first four columns of a GDI+ matrix through the `ColorMatrix` setter; its
        /// fifth column is not kept, and a null argument fails on the first element read.
        /// </summary>
        [Category("Operation")]
        [Description("XColorMatrix Constructor.")]
        public XColorMatrix(ColorMatrix matrix) {
            this.ColorMatrix = matrix;
        }

        [Category("Operation")]
        [Description("XColorMatrix Constructor.")]
        public XColorMatrix(double[] array) {
            _matrix.LoadFromArray(array);
        }

        [CLSCompliant(false)]
        [Category("Operation")]
        [Description("XColorMatrix Constructor.")]
        public XColorMatrix(double[,] array2d) {
            _matrix.LoadFromMatrix(array2d);
        }
        
        [CLSCompliant(false)]
        [Category("Operation")]
        [Description("XColorMatrix Constructor.")]
        public XColorMatrix(double[][] arrayJagged) {
            _matrix.LoadFromJaggedArray(arrayJagged);
        }

        /// <summary>
        /// The bool only gives a distinct signature, so the factories can build an instance without
        /// the diagonal ones set by the public parameterless constructor.
        /// </summary>
        private XColorMatrix(bool dummy) {
        }

        /// <summary>
        /// Each of red, green and blue output takes the source alpha (row 3), and the offset row
        /// sets output alpha to 1, so a pixel with alpha 0.25 becomes an opaque gray of 0.25.
        /// </summary>
        [Category("Settings")]
        [Description("Create a color matrix that converts an alpha channel to gray.")]
        public static XColorMatrix MakeAlphaToGray() {
            XColorMatrix result = new XColorMatrix(false);
            result._matrix.Cell30 = 1;
            result._matrix.Cell31 = 1;
            result._matrix.Cell32 = 1;
            result._matrix.Cell43 = 1;
            return result;
        }

        /// <summary>
        /// Applies one factor to all three colour channels by delegating to the three-weight
        /// overload.
        /// </summary>
        [Category("Settings")]
        [Description("Create a color matrix that adjusts brightness.")]
        public static XColorMatrix MakeBrightness(double weight) {
            return MakeBrightness(weight, weight, weight);
        }

        /// <summary>
        /// Scales each colour channel by its own factor and passes alpha through unchanged; for
        /// example, a red of 0.5 with redWeight 1.2 comes out as 0.6.
        /// </summary>
        [Category("Settings")]
        [Description("Create a color matrix that adjusts brightness.")]
        public static XColorMatrix MakeBrightness(double redWeight, double greenWeight, double blueWeight) {

            XColorMatrix colorMatrix = new XColorMatrix(false);
            colorMatrix._matrix.Cell00 = redWeight;
            colorMatrix._matrix.Cell11 = greenWeight;
            colorMatrix._matrix.Cell22 = blueWeight;
            colorMatrix._matrix.Cell33 = 1.0;
            return colorMatrix;
        }
        
        /// <summary>
        /// Fixed saturation of 0 with the default luminance weights; see `MakeSaturation` for how
        /// the cells are derived.
        /// </summary>
        [Category("Settings")]
        [Description("Create a color matrix that converts an image to grayscale.")]
        public static XColorMatrix MakeGrayscale() {

            return MakeGrayscale(0.3086, 0.6094, 0.0820);
        }

        /// <summary>
        /// Grayscale is saturation 0: every colour output becomes the same weighted sum of the
        /// inputs.
        /// </summary>
        [Category("Settings")]
        [Description("Create a color matrix that converts an image to grayscale.")]
        public static XColorMatrix MakeGrayscale(double redWeight, double greenWeight, double blueWeight) {

            return MakeSaturation(redWeight,greenWeight,blueWeight,0);
        }

        /// <summary>
        /// Uses the same default luminance weights as `MakeGrayscale`, which sum to 1.0.
        /// </summary>
        [Category("Settings")]
        [Description("Create a color matrix that adjusts the color saturation of an image.")]
        public static XColorMatrix MakeSaturation(double saturation) {

            return MakeSaturation(0.3086, 0.6094, 0.0820, saturation);
        }

        [Category("Settings")]
        [Description("Create a color matrix that adjusts the color saturation of an image.")]
        public static XColorMatrix MakeSaturation(
            double redWeight,
            double greenWeight,
            double blueWeight,
            double saturation) {

            XColorMatrix colorMatrix = new XColorMatrix(false);

            // The weights are divided by their total, so only their ratios matter; a total of zero
            // makes the doubles non-finite instead of throwing.
            double inverseSaturation = (1.0 - saturation);
            double total = (redWeight + greenWeight + blueWeight);
            // Row i holds how much input channel i adds to each colour output. With default
            // weights and saturation 0.5, R is 0.1543, so red output is 0.6543*r + 0.3047*g +
            // 0.041*b.
            double R = inverseSaturation * redWeight / total;
            double G = inverseSaturation * greenWeight / total;
            double B = inverseSaturation * blueWeight / total;

			// Adding saturation on the diagonal only blends between the weighted gray (saturation
			// 0) and the unchanged colour (saturation 1, where R, G and B are all 0); values above
			// 1 make the off-diagonal cells negative and push colours further from gray.
			colorMatrix._matrix.Cell00 = R + saturation;
			colorMatrix._matrix.Cell01 = R;
			colorMatrix._matrix.Cell02 = R;
			colorMatrix._matrix.Cell10 = G;
			colorMatrix._matrix.Cell11 = G + saturation;
            colorMatrix._matrix.Cell12 = G;
            colorMatrix._matrix.Cell20 = B;
			colorMatrix._matrix.Cell21 = B;
			colorMatrix._matrix.Cell22 = B + saturation;
			// Alpha passes through; the offset row is not set by this method.
			colorMatrix._matrix.Cell33 = 1.0;

			return colorMatrix;
		}

		/// <summary>
		/// Each Mrc property maps straight to cell row r, column c, with no range checks or side
		/// effects.
		/// </summary>
		[Category("Settings")]
		[Description("The element at row 0 and column 0.")]
		public double M00 {
			get { return _matrix.Cell00; }
			set { _matrix.Cell00 = value; }
		}
		[Category("Settings")]
		[Description("The element at row 0 and column 1.")]
		public double M01 {
			get { return _matrix.Cell01; }
			set { _matrix.Cell01 = value; }
		}
		[Category("Settings")]
		[Description("The element at row 0 and column 2.")]
		public double M02 {
			get { return _matrix.Cell02; }
			set { _matrix.Cell02 = value; }
		}
		[Category("Settings")]
		[Description("The element at row 0 and column 3.")]
		public double M03 {
			get { return _matrix.Cell03; }
			set { _matrix.Cell03 = value; }
		}
		[Category("Settings")]
		[Description("The element at row 1 and column 0.")]
		public double M10 {
			get { return _matrix.Cell10; }
			set { _matrix.Cell10 = value; }
		}
		[Category("Settings")]
		[Description("The element at row 1 and column 1.")]
		public double M11 {
			get { return _matrix.Cell11; }
			set { _matrix.Cell11 = value; }
		}
		[Category("Settings")]
		[Description("The element at row 1 and column 2.")]
		public double M12 {
			get { return _matrix.Cell12; }
			set { _matrix.Cell12 = value; }
		}
		[Category("Settings")]
		[Description("The element at row 1 and column 3.")]
		public double M13 {
			get { return _matrix.Cell13; }
			set { _matrix.Cell13 = value; }
		}
		[Category("Settings")]
		[Description("The element at row 2 and column 0.")]
		public double M20 {
			get { return _matrix.Cell20; }
			set { _matrix.Cell20 = value; }
		}
		[Category("Settings")]
		[Description("The element at row 2 and column 1.")]
		public double M21 {
			get { return _matrix.Cell21; }
			set { _matrix.Cell21 = value; }
		}
		[Category("Settings")]
		[Description("The element at row 2 and column 2.")]
		public double M22 {
			get { return _matrix.Cell22; }
			set { _matrix.Cell22 = value; }
		}
		[Category("Settings")]
		[Description("The element at row 2 and column 3.")]
		public double M23 {
			get { return _matrix.Cell23; }
			set { _matrix.Cell23 = value; }
		}
		[Category("Settings")]
		[Description("The element at row 3 and column 0.")]
		public double M30 {
			get { return _matrix.Cell30; }
			set { _matrix.Cell30 = value; }
		}
		[Category("Settings")]
		[Description("The element at row 3 and column 1.")]
		public double M31 {
			get { return _matrix.Cell31; }
			set { _matrix.Cell31 = value; }
		}
		[Category("Settings")]
		[Description("The element at row 3 and column 2.")]
		public double M32 {
			get { return _matrix.Cell32; }
			set { _matrix.Cell32 = value; }
		}
		[Category("Settings")]
		[Description("The element at row 3 and column 3.")]
		public double M33 {
			get { return _matrix.Cell33; }
			set { _matrix.Cell33 = value; }
		}
		[Category("Settings")]
		[Description("The element at row 4 and column 0.")]
		public double M40 {
			get { return _matrix.Cell40; }
			set { _matrix.Cell40 = value; }
		}
		[Category("Settings")]
		[Description("The element at row 4 and column 1.")]
		public double M41 {
			get { return _matrix.Cell41; }
			set { _matrix.Cell41 = value; }
		}
		[Category("Settings")]
		[Description("The element at row 4 and column 2.")]
		public double M42 {
			get { return _matrix.Cell42; }
			set { _matrix.Cell42 = value; }
		}
		[Category("Settings")]
		[Description("The element at row 4 and column 3.")]
		public double M43 {
			get { return _matrix.Cell43; }
			set { _matrix.Cell43 = value; }
		}

		[Category("Settings")]
		[Description("The elements within the matrix.")]
		public ColorMatrix ColorMatrix {
			get {
				// A new GDI+ ColorMatrix starts as a 5x5 identity, so its fifth column, which this
				// class does not store, keeps those identity values.
				ColorMatrix cm = new ColorMatrix();
				for (int row=0;row<5;row++) {
					for (int column=0;column<4;column++) {
						// Narrowing to float can lose precision beyond about seven significant
						// digits.
						cm[row,column] = (float) this[row,column];
					}
				}
				return cm;
			}
			set {
				// Only columns 0 to 3 are read from the incoming matrix; its fifth column is
				// ignored.
				for (int row=0;row<5;row++) {
					for (int column=0;column<4;column++) {
						this[row,column] = value[row,column];
					}
				}
			}
		}

		[Category("Settings")]
		[Description("The elements within the matrix.")]
		public double[] Elements {
			get { return _matrix.ToArray(); }
			set { _matrix.LoadFromArray(value); }
		}
	
		[Category("Settings")]
		[Description("The elements within the matrix as a two dimensional array.")]
		public double[,] Elements2D {
			get { return _matrix.ToMatrix(); }
			set { _matrix.LoadFromMatrix(value); }
		}

		[Category("Settings")]
		[Description("The elements within the matrix as a jagged array.")]
		public double[][] ElementsJagged {
			get { return _matrix.ToJaggedArray(); }
			set { _matrix.LoadFromJaggedArray(value); }
		}

		/// <summary>
		/// Valid rows are 0 to 4 and valid columns are 0 to 3. Each row case returns directly for a
		/// valid column and otherwise breaks out of the outer switch.
		/// </summary>
		public double this[int row, int column] {
			get {
                switch (row) {
					case 0:
					switch (column) {
						case 0:
						return _matrix.Cell00;
						case 1:
						return _matrix.Cell01;
						case 2:
						return _matrix.Cell02;
						case 3:
						return _matrix.Cell03;
					}
					break;
					case 1:
					switch (column) {
						case 0:
						return _matrix.Cell10;
						case 1:
						return _matrix.Cell11;
						case 2:
						return _matrix.Cell12;
						case 3:
						return _matrix.Cell13;
					}
					break;
					case 2:
					switch (column) {
						case 0:
						return _matrix.Cell20;
						case 1:
						return _matrix.Cell21;
						case 2:
						return _matrix.Cell22;
						case 3:
						return _matrix.Cell23;
					}
					break;
					case 3:
					switch (column) {
						case 0:
						return _matrix.Cell30;
						case 1:
						return _matrix.Cell31;
						case 2:
						return _matrix.Cell32;
						case 3:
						return _matrix.Cell33;
					}
					break;
					case 4:
					switch (column) {
						case 0:
						return _matrix.Cell40;
						case 1:
						return _matrix.Cell41;
						case 2:
						return _matrix.Cell42;
						case 3:
						return _matrix.Cell43;
					}
					break;
					default:
					// An out-of-range row is reported here with the row value, before the column
					// is checked at all.
					throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42340985),row,ManifestStrings.ResolveString(-42340974));
                }
				// Reached only when the row was valid but no column case matched, so the exception
				// carries the column value.
				throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42340879),column,ManifestStrings.ResolveString(-42340916));
			}
			set {
				// Mirrors the getter: each valid pair writes one cell and returns, and a valid row
				// with a bad column breaks out to the column exception below.
				switch (row) {
					case 0:
					switch (column) {
						case 0:
						_matrix.Cell00 = value;
						return;
						case 1:
						_matrix.Cell01 = value;
						return;
						case 2:
						_matrix.Cell02 = value;
						return;
						case 3:
						_matrix.Cell03 = value;
						return;
					}
					break;
					case 1:
					switch (column) {
						case 0:
							_matrix.Cell10 = value;
						return;
						case 1:
							_matrix.Cell11 = value;
						return;
						case 2:
							_matrix.Cell12 = value;
						return;
						case 3:
							_matrix.Cell13 = value;
						return;
					}
					break;
					case 2:
					switch (column) {
						case 0:
							_matrix.Cell20 = value;
						return;
						case 1:
							_matrix.Cell21 = value;
						return;
						case 2:
							_matrix.Cell22 = value;
						return;
						case 3:
							_matrix.Cell23 = value;
						return;
					}
					break;
					case 3:
					switch (column) {
						case 0:
							_matrix.Cell30 = value;
						return;
						case 1:
							_matrix.Cell31 = value;
						return;
						case 2:
							_matrix.Cell32 = value;
						return;
						case 3:
							_matrix.Cell33 = value;
						return;
					}
					break;
					case 4:
					switch (column) {
						case 0:
							_matrix.Cell40 = value;
						return;
						case 1:
							_matrix.Cell41 = value;
						return;
						case 2:
							_matrix.Cell42 = value;
						return;
						case 3:
							_matrix.Cell43 = value;
						return;
					}
					break;
					default:
					// Same row check as the getter, so an invalid row never writes any cell.
					throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42343901),row,ManifestStrings.ResolveString(-42340974));
				}
				// As in the getter, reaching this point means the row was valid and only the
				// column was out of range.
				throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42343874),column,ManifestStrings.ResolveString(-42340916));
			}
		}
	}
}
