/*
 * Record grouping a Parent, a hit-tester Element, a ushort Order and a transform.
 */
using WebAlvetor.IG.Elements; 

internal class ElementRecord
{
	public bmp Parent;

	public GeometryHitTester Element;

	public ushort Order;

	public AffineTransform Context;
}
