/*
 * Pairs an Element, fixed at construction, with a string tag and an integer index that can be
 * changed later; a new instance starts with an empty tag and index -1.
 */
using WebAlvetor.IG.Elements;

	internal sealed class ElementInfo
	{
		private Element element;
		private string tag;
		private int index;

		public ElementInfo(
			Element eElement
			)
		{
			this.SetElement(eElement);
			this.SetTag("");
			this.SetIndex(-1);
		}
		public Element GetElement()
		{
			return this.element;
		}
		private void SetElement(
			Element eElement
			)
		{
			this.element=eElement;
		}
		public string GetTag()
		{
			return this.tag;
		}
		public void SetTag(
			string strHostVersion
			)
		{
			this.tag=strHostVersion;
		}
		public int GetIndex()
		{
			return this.index;
		}
		public void SetIndex(
			int iOrder
			)
		{
			this.index=iOrder;
		}
	}
