using System;

/// <summary>
/// Disposable graphics state: the current font and matrix, edge coordinates, scale, rotation and
/// clip box, a list element, and an index, depth and order for each matrix element.
/// </summary>
internal interface IGraphicsContext : IDisposable
{
	FontInfo GetFont();

	MatrixElement GetMatrix();

	double GetLeft();

	double GetTop();

	double GetRight();

	double GetBottom();

	double GetScaleX();

	double GetScaleY();

	double GetRotation();

	RectangleValue GetClipBox();

	ListElement GetListElement();

	void SetListElement(ListElement element);

	int GetIndexOf(MatrixElement element);

	void SetDepth(MatrixElement element, int depth);

	void SetOrder(MatrixElement element, int order);
}
