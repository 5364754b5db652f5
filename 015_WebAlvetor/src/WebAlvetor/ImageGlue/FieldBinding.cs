/*
 * Ties a field name, and an optional parent name, to the object that a ParseContext points at in
 * its Document3. Trace passes a rectangle's amzj to the document under the field's key. Resolve
 * looks the field up on that object, then on each parent reached through parentName, until a value
 * turns up. Resolve clears enabled while it runs, so any Trace call made in that time returns the
 * rectangle untouched.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Diagnostics;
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

namespace WebAlvetor.ImageGlue
{
	using System;
	using WebAlvetor.ImageGlue.Internal;
	using WebAlvetor.Utilities;

	internal sealed class FieldBinding
	{
		private ParseContext context;
		private string fieldName;
		private string parentName;
		private bool enabled;
	
		public FieldBinding(
			ParseContext context,
			string fieldName,
			string parentName)
		{
			this.context = context;
			this.fieldName = fieldName;
			this.parentName = parentName;
			this.enabled = true;
		}
	
		public Rectangle2 Trace(
			Rectangle2 rect)
		{
			if (!this.enabled)
			{
				return rect;
			}
			Document3 document = (this.context == null ? null : this.context.amuk);
			if (document == null)
			{
				return rect;
			}
			Rectangle2 result;
			// A null rectangle still reaches the document, with an empty string in place of amzj,
			// and the rectangle is returned as given in both cases.
			if (rect != null)
			{
				document.__n039cc3082ed3eba64d31e107(this.context.amud, this.fieldName + StringTable.adwg(1990498496), rect.amzj);
			}
			else
			{
				document.__n039cc3082ed3eba64d31e107(this.context.amud, this.fieldName + StringTable.adwg(1990498516), string.Empty);
			}
			result = rect;
			return result;
		}
	
		public Rectangle2 Resolve(
			Rectangle2 rect)
		{
			Document3 document = (this.context == null ? null : this.context.amuk);
			if (rect == null || document == null)
			{
				return null;
			}
			int objectId = this.context.amud;
			try
			{
				this.enabled = false;
				string text = string.Empty;
				// At most 99 objects are tried. If object 5 has no text for the field and the
				// parent lookup gives 3, which has text, that text goes to rect.vlr.qli and
				// objectId stays 3.
				for (int i = 1; i < 100; i++)
				{
					text = document.__n76126fbaae91aded22f5007c(objectId, this.fieldName + StringTable.adwg(1990498527));
					if (text.Length > 0)
					{
						rect.vlr.qli(text);
						break;
					}
					objectId = ((this.parentName == null) ? 0 : document.__n476064b9206420a88e5e5667(objectId, this.parentName + StringTable.adwg(1990498540)));
					if (objectId == 0)
					{
						break;
					}
				}
				// If the chain ends without a value, or parentName is null and the first object
				// has none, the rectangle is zeroed and null is returned. If all 99 tries pass
				// with neither a value nor a zero id, rect comes back unchanged.
				if (objectId == 0)
				{
					rect.__n8c8d4b069fad1034a95bc1d2(0.0, 0.0, 0.0, 0.0);
				}
			}
			finally
			{
				this.enabled = true;
			}
			GC.KeepAlive(rect);
			if (objectId == 0)
			{
				return null;
			}
			return rect;
		}
	}
}
