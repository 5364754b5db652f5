/*
 * Holds twenty doubles whose names give a row from 0 to 4 and a column from 0 to 3. The struct has
 * one constructor, which copies every entry of a FlashEngine.ColorMatrixD by matching name. That
 * gives a flat value type with no methods.
 */
#pragma warning disable 1591

namespace WebAlvetor.ABCpdf7.Internal {
internal struct ColorMatrixStruct {
	public double Matrix00;
	public double Matrix01;
	public double Matrix02;
	public double Matrix03;
	public double Matrix10;
	public double Matrix11;
	public double Matrix12;
	public double Matrix13;
	public double Matrix20;
	public double Matrix21;
	public double Matrix22;
	public double Matrix23;
	public double Matrix30;
	public double Matrix31;
	public double Matrix32;
	public double Matrix33;
	public double Matrix40;
	public double Matrix41;
	public double Matrix42;
	public double Matrix43;

	/// <summary>
	/// Each field is assigned from the field of the same name on v. Later changes to v do not show
	/// up in this struct.
	/// </summary>
	public ColorMatrixStruct(WebAlvetor.FlashEngine.ColorMatrixD v) {
		Matrix00 = v.Matrix00;
		Matrix01 = v.Matrix01;
		Matrix02 = v.Matrix02;
		Matrix03 = v.Matrix03;
		Matrix10 = v.Matrix10;
		Matrix11 = v.Matrix11;
		Matrix12 = v.Matrix12;
		Matrix13 = v.Matrix13;
		Matrix20 = v.Matrix20;
		Matrix21 = v.Matrix21;
		Matrix22 = v.Matrix22;
		Matrix23 = v.Matrix23;
		Matrix30 = v.Matrix30;
		Matrix31 = v.Matrix31;
		Matrix32 = v.Matrix32;
		Matrix33 = v.Matrix33;
		Matrix40 = v.Matrix40;
		Matrix41 = v.Matrix41;
		Matrix42 = v.Matrix42;
		Matrix43 = v.Matrix43;
	}
}
}
