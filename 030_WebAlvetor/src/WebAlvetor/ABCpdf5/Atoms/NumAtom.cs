using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using WebAlvetor.ABCpdf8.Internal;

#region WebAlvetor.ABCpdf5.Atoms.NumAtom

namespace WebAlvetor.ABCpdf5.Atoms
{
	/// <summary>
	/// An atom representing a numeric value.
	/// </summary>
	[Description("An atom representing a numeric value."), Category("Component")]
	sealed class NumAtom : Atom
	{
#region Constructors, Destructors, and Factory

		/// <summary>
		/// Wraps a native atom that already exists; no new native number is created here.
		/// </summary>
		internal NumAtom(NAtom inAtom)	: base(inAtom) {}

		/// <summary>
		/// Create a number atom.
		/// </summary>
		[Description("Create a number atom."), Category("Settings")]
		public NumAtom()
		{
			mAtom = NAtom.NewFromType(AtomType.Num);
		}

		/// <summary>
		/// Create a number atom from an integer.
		/// </summary>
		/// <param name="value">The integer value.</param>
		/// <returns>A new number atom.</returns>
		[Description("Create a number atom from an integer."), Category("Settings")]
		public NumAtom(int value)
		{
			// A fresh native number is created before the value is written, so the write always
			// targets this wrapper's own atom.
			mAtom = NAtom.NewFromType(AtomType.Num);
			mAtom.set_PropInt32(AtomMethod.IntValue, 0, value);
			// Keeps this wrapper reachable until the native call returns, so a finalizer cannot
			// release the native atom mid-call.
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Create a number atom from a floating point value.
		/// </summary>
		/// <param name="value">The floating point value.</param>
		/// <returns>A new number atom.</returns>
		[Description("Create a number atom from a floating point value."), Category("Settings")]
		public NumAtom(double value)
		{
			mAtom = NAtom.NewFromType(AtomType.Num);
			mAtom.set_PropDouble(AtomMethod.DblValue, 0, value);
			GC.KeepAlive(this);
		}
#endregion

#region Properties

		/// <summary>
		/// The integer value of the number.
		/// </summary>
		[Description("The integer value of the number."), Category("Settings")]
		public int Num
		{
			get
			{
				// Integer and floating views are read through separate property selectors; how the
				// two stay in step is up to the native atom.
				int retVal = mAtom.get_PropInt32(AtomMethod.IntValue, 0);
				GC.KeepAlive(this);
				return retVal;
			}
			set
			{
				mAtom.set_PropInt32(AtomMethod.IntValue, 0, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The floating point value of the number.
		/// </summary>
		[Description("The floating point value of the number."), Category("Settings")]
		public double Real
		{
			get
			{
				double retVal = mAtom.get_PropDouble(AtomMethod.DblValue, 0);
				GC.KeepAlive(this);
				return retVal;
			}
			set
			{
				mAtom.set_PropDouble(AtomMethod.DblValue, 0, value);
				GC.KeepAlive(this);
			}
		}
#endregion
	}
}

#endregion
