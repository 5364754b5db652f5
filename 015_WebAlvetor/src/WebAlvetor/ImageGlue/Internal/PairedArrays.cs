/*
 * Holds two parallel arrays, Colors and Weights, created with the same length, and gives the pair
 * value equality. Equals compares both arrays through ArrayEquality, and GetHashCode folds both
 * through HashCombiner in the same order.
 */
using System.Security.Cryptography;
using System.Security.Principal;
using System.Security.AccessControl;
using System.IO.Compression;
using WebAlvetor.Utilities;
using WebAlvetor.ImageGlue.Utilities;
using WebAlvetor.ImageGlue.Filters;
using WebAlvetor.ImageGlue.Documents;
using WebAlvetor.ImageGlue.Formats;
using WebAlvetor.ImageGlue.Encrypt;
using WebAlvetor.ImageGlue.Internal.Trim;
using WebAlvetor.ImageGlue.Internal;
using WebAlvetor.ImageGlue.OCR;
using WebAlvetor.ImageGlue.Errors;
using WebAlvetor.ImageGlue.Constants;
using WebAlvetor.ImageGlue.Resources;
using WebAlvetor.ImageGlue.Extensions;
using WebAlvetor.ImageGlue.ExceptionHandling;
using WebAlvetor.ImageGlue.ParameterCheck;
#pragma warning disable 419
#pragma warning disable 1574
#pragma warning disable 1584
#pragma warning disable 1591
#pragma warning disable 659
#pragma warning disable 1658
#pragma warning disable 162
#pragma warning disable 429

namespace WebAlvetor.ImageGlue.Internal
{
	using System.Collections.Concurrent;
	using WebAlvetor.ImageGlue;

	internal sealed class PairedArrays
	{
		public ColorValue3[] Colors;
	
		public double[] Weights;
	
		/// <summary>
		/// The parameterless form makes one-element arrays.
		/// </summary>
		public PairedArrays() : this(1)
		{
		}
	
		public PairedArrays(int size)
		{
			this.Colors = new ColorValue3[size];
			this.Weights = new double[size];
		}
	
		public override bool Equals(object obj)
		{
			// A null argument, or one of any other type, gives false, since the is test fails for
			// both.
			if (!(obj is PairedArrays))
			{
				return false;
			}
			PairedArrays other = (PairedArrays)obj;
			return ArrayEquality.ArraysEqual<ColorValue3>(this.Colors, other.Colors) && ArrayEquality.ArraysEqual<double>(this.Weights, other.Weights);
		}
	
		public override int GetHashCode()
		{
			// The hash starts from 0 and combines Colors before Weights; because both arrays are
			// public fields, replacing either one changes both the hash and equality.
			int num = 0;
			HashCombiner.aisa<ColorValue3>(ref num, this.Colors);
			HashCombiner.aisa<double>(ref num, this.Weights);
			return num;
		}
	}
}
