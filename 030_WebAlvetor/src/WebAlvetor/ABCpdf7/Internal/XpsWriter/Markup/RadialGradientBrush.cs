/*
 * Models an XPS radial gradient brush and writes it as a RadialGradientBrush markup element. The
 * center, gradient origin and radii are held here, while the mapping mode and the stop list belong
 * to the GradientBrush base. Add writes the geometry attributes, lets the base write its part,
 * then nests each stop's own markup inside a RadialGradientBrush.GradientStops property element.
 */
namespace WebAlvetor.ABCpdf7.Internal.XpsWriter.Markup {
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Xml;

	internal class RadialGradientBrush : GradientBrush {
		private Point _center;
		private Point _gradientOrigin;
		private double _radiusX;
		private double _radiusY;

		public RadialGradientBrush(System.Windows.Point center, System.Windows.Point gradientOrigin, double radiusX, double radiusY, EMappingMode mappingMode
			, List<GradientStop> gradientStops) {
			_center = center;
			_gradientOrigin = gradientOrigin;
			_radiusX = radiusX;
			_radiusY = radiusY;
			MappingMode = mappingMode;
			// Stops are copied one by one into the base collection, so later changes to the
			// caller's list do not reach this brush.
			foreach (GradientStop gradientStop in gradientStops) {
				GradientStops.Add(gradientStop);
			}
		}

		/// <summary>
		/// Works like the Point constructor, except that center and origin arrive as strings that
		/// StringHelper.MakePoint parses.
		/// </summary>
		public RadialGradientBrush(String center, String gradientOrigin, double radiusX, double radiusY, EMappingMode mappingMode
			, List<GradientStop> gradientStops) {
			_center = StringHelper.MakePoint(center);
			_gradientOrigin = StringHelper.MakePoint(gradientOrigin);
			_radiusX = radiusX;
			_radiusY = radiusY;
			MappingMode = mappingMode;
			foreach (GradientStop gradientStop in gradientStops) {
				GradientStops.Add(gradientStop);
			}
		}

		public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter) {
			xmlWriter.WriteStartElement("RadialGradientBrush");
			xmlWriter.WriteAttributeString("Center", StringHelper.MakeString(Center));
			xmlWriter.WriteAttributeString("GradientOrigin", StringHelper.MakeString(GradientOrigin));
			xmlWriter.WriteAttributeString("RadiusX", StringHelper.MakeString(RadiusX));
			xmlWriter.WriteAttributeString("RadiusY", StringHelper.MakeString(RadiusY));
			// base.Add runs while the start tag is still open and before any child element, so
			// whatever it writes comes ahead of the stops.
			base.Add(resources, xmlWriter);
			xmlWriter.WriteStartElement("RadialGradientBrush.GradientStops");
			foreach (GradientStop gradientStop in GradientStops) {
				gradientStop.Add(resources, xmlWriter);
			}
			xmlWriter.WriteEndElement();
			xmlWriter.WriteEndElement();
			xmlWriter.WriteString("\n");
		}

		public Point Center {
			get {
				return _center;
			}
		}

		public Point GradientOrigin {
			get {
				return _gradientOrigin;
			}
		}

		public double RadiusX {
			get {
				return _radiusX;
			}
			set {
				_radiusX = value;
			}
		}

		public double RadiusY {
			get {
				return _radiusY;
			}
			set {
				_radiusY = value;
			}
		}
	}
}
