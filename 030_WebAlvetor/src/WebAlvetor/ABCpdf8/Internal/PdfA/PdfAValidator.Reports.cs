/*
 * Turns low-level parse, fix and stream reports from the base validator into PDF/A error or
 * warning entries, each tagged with a clause (or None) and formatted with object id, generation
 * and position. The object-fix overrides re-check the named dictionary entry against the type
 * definition from PdfAObjectDefinitions before always calling the base implementation. Resolution
 * helpers follow references through the _objList cache of ValidationObject entries keyed by object
 * id, loading misses from the document's object soup and folding a parent's resource lists into
 * the result. AddMetadataErrors splits an encoded "list[n]" result string into separate entries.
 * Complete finishes validation and then removes duplicate entries from both lists.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Internal.PdfValidation;
using WebAlvetor.ABCpdf8.Objects;

namespace WebAlvetor.ABCpdf8.Internal.PdfA
{

	/// <summary>
	/// ABCpdf-specific implementation of <see cref="PdfValidator"/> that validates for pdfa.
	/// </summary>
	internal partial class PdfAValidator : PdfValidator
	{
		/// <summary>
		/// <undoc />
		/// </summary>
		/// <param name="error"><undoc /></param>
		/// <param name="objId"><undoc /></param>
		/// <param name="objGen"><undoc /></param>
		/// <param name="container"><undoc /></param>
		/// <param name="streamOffset"><undoc /></param>
		public override void ReportAtomError(PdfValidator.AtomError error, int objId, int objGen, PdfValidator.AtomContainer container, uint streamOffset)
		{
			// Every message uses {0} for the container name, {1} for object id, {2} for generation
			// and {3} for the stream offset. Size and range limits go through AddErrorOrWarning
			// under Part1_1_12, while plain syntax faults are errors with no clause.
			switch (error)
			{
				case PdfValidator.AtomError.IntegerInvalidChar:
					AddErrorFormat(PdfAClause.None, "Integer at {3} contained in {0} {1} {2} contains an invalid character.", GetContainerName(container), objId, objGen, streamOffset);
					break;
				case PdfValidator.AtomError.RealInvalidChar:
					AddErrorFormat(PdfAClause.None, "Real number at {3} contained in {0} {1} {2} contains an invalid character.", GetContainerName(container), objId, objGen, streamOffset);
					break;
				case PdfValidator.AtomError.RealOverflow:
					AddErrorOrWarning(PdfAClause.Part1_1_12, "Real number at {3} contained in {0} {1} {2} overflows.", GetContainerName(container), objId, objGen, streamOffset);
					break;
				case PdfValidator.AtomError.RealUnderflow:
					AddErrorOrWarning(PdfAClause.Part1_1_12, "Real number at {3} contained in {0} {1} {2} underflows.", GetContainerName(container), objId, objGen, streamOffset);
					break;
				case PdfValidator.AtomError.RealPrecisionTooHigh:
					AddErrorOrWarning(PdfAClause.Part1_1_12, "Real number at {3} contained in {0} {1} {2} has too high a precision.", GetContainerName(container), objId, objGen, streamOffset);
					break;
				case PdfValidator.AtomError.StringNotTerminated:
					AddErrorFormat(PdfAClause.None, "String at {3} contained in {0} {1} {2} is not terminated.", GetContainerName(container), objId, objGen, streamOffset);
					break;
				case PdfValidator.AtomError.StringTooLong:
					AddErrorOrWarning(PdfAClause.Part1_1_12, "String at {3} contained in {0} {1} {2} is too long.", GetContainerName(container), objId, objGen, streamOffset);
					break;
				case PdfValidator.AtomError.StringTooLongInContentStream:
					AddErrorOrWarning(PdfAClause.Part1_1_12, "String (in content stream) at {3} contained in {0} {1} {2} is too long.", GetContainerName(container), objId, objGen, streamOffset);
					break;
				case PdfValidator.AtomError.HexStringOddCharCount:
					// Hex string faults are reported only when IsPdfAPart1 is true; for other
					// parts they are dropped without any entry.
					if (IsPdfAPart1)
						AddErrorFormat(PdfAClause.Part1_1_6, "Hexadecimal string at {3} contained in {0} {1} {2} contains an odd number of non-white-space characters.", GetContainerName(container), objId, objGen, streamOffset);
					break;
				case PdfValidator.AtomError.HexStringInvalidChar:
					if (IsPdfAPart1)
						AddErrorFormat(PdfAClause.Part1_1_6, "Hexadecimal string at {3} contained in {0} {1} {2} contains an invalid non-white-space character.", GetContainerName(container), objId, objGen, streamOffset);
					break;
				case PdfValidator.AtomError.NameInvalidPrefix:
					AddErrorFormat(PdfAClause.None, "Name at {3} contained in {0} {1} {2} does not start with a slash.", GetContainerName(container), objId, objGen, streamOffset);
					break;
				case PdfValidator.AtomError.NameInvalidChar:
					AddErrorFormat(PdfAClause.None, "Name at {3} contained in {0} {1} {2} contains an invalid character.", GetContainerName(container), objId, objGen, streamOffset);
					break;
				case PdfValidator.AtomError.NameTooLong:
					AddErrorOrWarning(PdfAClause.Part1_1_12, "Name at {3} contained in {0} {1} {2} is too long.", GetContainerName(container), objId, objGen, streamOffset);
					break;
				case PdfValidator.AtomError.ArrayNotTerminated:
					AddErrorFormat(PdfAClause.None, "Array at {3} contained in {0} {1} {2} is not terminated.", GetContainerName(container), objId, objGen, streamOffset);
					break;
				case PdfValidator.AtomError.ArraySyntaxError:
					AddErrorFormat(PdfAClause.None, "Array at {3} contained in {0} {1} {2} contains a syntax error.", GetContainerName(container), objId, objGen, streamOffset);
					break;
				case PdfValidator.AtomError.ArrayTooBig:
					AddErrorOrWarning(PdfAClause.Part1_1_12, "Array at {3} contained in {0} {1} {2} contains too many elements.", GetContainerName(container), objId, objGen, streamOffset);
					break;
				case PdfValidator.AtomError.DictNotTerminated:
					AddErrorFormat(PdfAClause.None, "Dictionary at {3} contained in {0} {1} {2} is not terminated.", GetContainerName(container), objId, objGen, streamOffset);
					break;
				case PdfValidator.AtomError.DictSyntaxError:
					AddErrorFormat(PdfAClause.None, "Dictionary at {3} contained in {0} {1} {2} contains a syntax error.", GetContainerName(container), objId, objGen, streamOffset);
					break;
				case PdfValidator.AtomError.DictTooBig:
					AddErrorOrWarning(PdfAClause.Part1_1_12, "Array at {3} contained in {0} {1} {2} contains too many entries.", GetContainerName(container), objId, objGen, streamOffset);
					break;
				case PdfValidator.AtomError.InlineImageNotTerminated:
					AddErrorFormat(PdfAClause.None, "Inline image at {3} contained in {0} {1} {2} is not terminated.", GetContainerName(container), objId, objGen, streamOffset);
					break;
				case PdfValidator.AtomError.InlineImageSyntaxError:
					AddErrorFormat(PdfAClause.None, "Inline image at {3} contained in {0} {1} {2} contains a syntax error.", GetContainerName(container), objId, objGen, streamOffset);
					break;
				case PdfValidator.AtomError.InlineImagePrematurelyTerminated:
					AddErrorFormat(PdfAClause.None, "Inline image at {3} contained in {0} {1} {2} is terminated prematurely.", GetContainerName(container), objId, objGen, streamOffset);
					break;
				// Atom errors not listed above produce no entry.
				default:
					break;
			}
		}

		/// <summary>
		/// Passes the first object in the file along.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <param name="offset">Its offset.</param>
		/// <param name="len">Its length.</param>
		public override void ReportFirstObject(IndirectObject obj, uint offset, uint len)
		{
			// Each step tolerates null, so a missing object, a non-dictionary atom, or a missing
			// or non-numeric Linearized entry all give 0, which fails the range test below.
			Atoms.DictAtom dict = obj == null ? null : obj.Atom as Atoms.DictAtom;
			Atoms.NumAtom real = dict == null ? null : dict["Linearized"] as Atoms.NumAtom;
			double val = real == null ? 0 : real.Real;
			// Only a Linearized value in [1.0, 2.0) counts, so 1.0 marks the file linearized while
			// 2.0 or 0 does not.
			if (val >= 1.0 && val < 2.0)
			{
				_linearized = true;
				// The object must end within the first 1024 bytes; for example offset 9 and length
				// 1100 end at 1109 and are reported. _linearized stays set even when this check
				// fails.
				if ((offset + len) > 1024)
					AddError(PdfAClause.None, "The linearization parameter dictionary is not within the first 1024 bytes.");
			}
			// The base implementation runs whether or not a Linearized entry was found.
			base.ReportFirstObject(obj, offset, len);
		}

		/// <summary>
		/// Determines whether the specified def is required.
		/// </summary>
		/// <param name="def">The def.</param>
		/// <param name="key">The key.</param>
		/// <returns></returns>
		private static bool DictItemIsRequired(DictDef def, string key)
		{
			// With no definition or no item list the key counts as optional. The scan stops at the
			// first matching key, so a later duplicate key has no effect, and the Required bit
			// alone decides the result.
			if (def == null || def.ItemDefs == null) return false;
			for (int i = 0; i < def.ItemDefs.Length; i++)
			{
				if (def.ItemDefs[i].Key == key)
					return (def.ItemDefs[i].Value.Flags & Internal.PdfValidation.ItemFlags.Required) == Internal.PdfValidation.ItemFlags.Required;
			}
			return false;
		}

		/// <summary>
		/// Passes errors in fixing objects along.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <param name="type">The type.</param>
		/// <param name="key">The key.</param>
		public override void ReportObjectFix(IndirectObject obj, PdfObjectType type, string key)
		{
			// With no object, only a missing catalog is reported; other types go on to the base
			// call without an entry.
			if (obj == null)
			{
				if (type == PdfObjectType.Catalog)
					AddError(PdfAClause.None, "Catalog is missing.");
			}
			else
			{
				// def may not be a DictDef, leaving dictDef null; DictItemIsRequired then returns
				// false, so def.CapTypeName below is only reached when a dictionary definition
				// exists.
				ObjectDef def = PdfAObjectDefinitions.GetDef(type);
				DictDef dictDef = def as DictDef;
				// The cast needs obj.Atom to be a DictAtom and throws InvalidCastException
				// otherwise.
				Atoms.DictAtom dict = (Atoms.DictAtom)obj.Atom;
				Atoms.Atom atom = dict[key];
				// The entry is resolved through references first, so a reference to a missing or
				// null object counts as absent.
				Atoms.Atom resolved = obj.Resolve(atom);
				if (IsNull(resolved))
				{
					if (DictItemIsRequired(dictDef, key))
					{
						AddErrorFormat(PdfAClause.None, StringFormat(_formatGeneric, def.CapTypeName), obj.ID, null, StringFormat(_formatRequiredMissing, key));
					}
				}
				else
				{
					// A present value is validated against each item definition whose key matches;
					// the loop does not stop at the first match.
					KeyValuePair<string, ItemDef>[] itemDefs = dictDef == null ? null : dictDef.ItemDefs;
					if (itemDefs != null)
					{
						for (int i = 0; i < itemDefs.Length; i++)
						{
							if (itemDefs[i].Key == key)
							{
								// Each match gets a fresh validation context over this dictionary,
								// and Complete is called on it right after ValidateItem.
								FormatObjectDef<ObjectDef> def2 = new FormatObjectDef<ObjectDef>(dictDef, obj, new ValidationContext(dictDef, dict));
								ValidationObject valObj = null;
								ItemFlags flags;
								ValidateItem(true, new FormatItemDef(ref def2, key), itemDefs[i].Value, atom, null, null, ref valObj, def2.Context, new DirectParent(dict, key), out flags);
								def2.Context.Complete();
							}
						}
					}
				}
			}
			// The base implementation is always called after the checks, whatever they found.
			base.ReportObjectFix(obj, type, key);
		}

		/// <summary>
		/// Passes errors in fixing objects along.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <param name="type">The type.</param>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		public override void ReportObjectFix(IndirectObject obj, PdfObjectType type, string key, string value)
		{
			// Unlike the overload above, obj must be non-null and hold a dictionary atom, because
			// it is used and cast directly.
			Atoms.DictAtom dict = (Atoms.DictAtom)obj.Atom;
			Atoms.Atom atom = dict[key];
			Atoms.Atom resolved = obj.Resolve(atom);
			if (IsNull(resolved))
			{
				ObjectDef def = PdfAObjectDefinitions.GetDef(type);
				if (DictItemIsRequired(def as DictDef, key))
				{
					AddErrorFormat(PdfAClause.None, StringFormat(_formatGeneric, def.CapTypeName), obj.ID, null, StringFormat(_formatRequiredMissingValue, key, value));
				}
			}
			else
			{
				// The value must be a name whose text equals value exactly under string ==; a
				// string atom with the same text is still reported.
				Atoms.NameAtom name = resolved as Atoms.NameAtom;
				if (name == null || name.Text != value)
				{
					AddErrorFormat(PdfAClause.None, StringFormat(_formatGeneric, PdfAObjectDefinitions.GetDef(type).CapTypeName), obj.ID, null, StringFormat(_formatValueIsNot, key, value));
				}
			}
			base.ReportObjectFix(obj, type, key, value);
		}

		/// <summary>
		/// Passes errors in fixing objects along.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <param name="type">The type.</param>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		public override void ReportObjectFix(IndirectObject obj, PdfObjectType type, string key, int value)
		{
			Atoms.DictAtom dict = (Atoms.DictAtom)obj.Atom;
			Atoms.Atom atom = dict[key];
			Atoms.Atom resolved = obj.Resolve(atom);
			if (IsNull(resolved))
			{
				ObjectDef def = PdfAObjectDefinitions.GetDef(type);
				if (DictItemIsRequired(def as DictDef, key))
				{
					AddErrorFormat(PdfAClause.None, StringFormat(_formatGeneric, def.CapTypeName), obj.ID, null, StringFormat(_formatRequiredMissingValue, key, value));
				}
			}
			else
			{
				// A non-numeric value, or a number whose Num differs from the expected int, is
				// reported as not having that value.
				Atoms.NumAtom number = resolved as Atoms.NumAtom;
				if (number == null || number.Num != value)
				{
					AddErrorFormat(PdfAClause.None, StringFormat(_formatGeneric, PdfAObjectDefinitions.GetDef(type).CapTypeName), obj.ID, null, StringFormat(_formatValueIsNot, key, value));
				}
			}
			base.ReportObjectFix(obj, type, key, value);
		}

		/// <summary>
		/// Passes errors in fixing objects along.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <param name="type">The type.</param>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		public override void ReportObjectFix(IndirectObject obj, PdfObjectType type, string key, double value)
		{
			Atoms.DictAtom dict = (Atoms.DictAtom)obj.Atom;
			Atoms.Atom atom = dict[key];
			Atoms.Atom resolved = obj.Resolve(atom);
			if (IsNull(resolved))
			{
				ObjectDef def = PdfAObjectDefinitions.GetDef(type);
				if (DictItemIsRequired(def as DictDef, key))
				{
					AddErrorFormat(PdfAClause.None, StringFormat(_formatGeneric, def.CapTypeName), obj.ID, null, StringFormat(_formatRequiredMissingValue, key, value));
				}
			}
			else
			{
				Atoms.NumAtom number = resolved as Atoms.NumAtom;
				// Uses exact double equality on Real, so any difference at all, even a tiny one,
				// is reported.
				if (number == null || number.Real != value)
				{
					AddErrorFormat(PdfAClause.None, StringFormat(_formatGeneric, PdfAObjectDefinitions.GetDef(type).CapTypeName), obj.ID, null, StringFormat(_formatValueIsNot, key, value));
				}
			}
			base.ReportObjectFix(obj, type, key, value);
		}

		/// <summary>
		/// Passes errors in fixing objects along.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <param name="type">The type.</param>
		/// <param name="key">The key.</param>
		/// <param name="valueId">The value id.</param>
		/// <param name="valueGen">The value generation number.</param>
		public override void ReportObjectFixRef(IndirectObject obj, PdfObjectType type, string key, int valueId, int valueGen)
		{
			Atoms.DictAtom dict = (Atoms.DictAtom)obj.Atom;
			Atoms.Atom atom = dict[key];
			// The raw entry is tested without resolving, because the expected value is itself a
			// reference; an entry holding the target object directly is reported.
			if (IsNull(atom))
			{
				ObjectDef def = PdfAObjectDefinitions.GetDef(type);
				if (DictItemIsRequired(def as DictDef, key))
				{
					// The expected reference is rendered in the message as quoted text, e.g. id 12
					// and generation 0 give "12 0 R" in quotes.
					AddErrorFormat(PdfAClause.None, StringFormat(_formatGeneric, def.CapTypeName), obj.ID, null, StringFormat(_formatRequiredMissingValue, key, StringFormat("\"{0} {1} R\"", valueId, valueGen)));
				}
			}
			else
			{
				Atoms.RefAtom reference = atom as Atoms.RefAtom;
				// Both the id and the generation must match; any other atom type counts as a
				// mismatch.
				if (reference == null || reference.ID != valueId || reference.Gen != valueGen)
				{
					AddErrorFormat(PdfAClause.None, StringFormat(_formatGeneric, PdfAObjectDefinitions.GetDef(type).CapTypeName), obj.ID, null, StringFormat(_formatValueIsNot, key, StringFormat("\"{0} {1} R\"", valueId, valueGen)));
				}
			}
			base.ReportObjectFixRef(obj, type, key, valueId, valueGen);
		}

		/// <summary>
		/// Passes errors in fixing streams along.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <param name="error">The error.</param>
		/// <param name="v">The v.</param>
		public override void ReportStreamError(Internal.Render.ContentStream stream, PdfValidator.StreamError error, string v)
		{
			long pos, num;
			// pos is the reader's current position in the stream; num is not used here. The
			// returned object must be non-null, since its ID is read.
			IndirectObject obj = stream.GetCurrentObject(out pos, out num);
			switch (error)
			{
				case PdfValidator.StreamError.OperatorError:
					AddErrorFormat(PdfAClause.None, "Error reading object at {0} in stream {1}.", pos, obj.ID);
					break;
				case PdfValidator.StreamError.NotAnOperator:
					// v only picks the template; with null, the template has no {2}, so the extra
					// argument is ignored.
					AddErrorFormat(PdfAClause.None, v == null ? "Object at {0} in stream {1} is not an operator." : "Object \"{2}\" at {0} in stream {1} is not an operator.", pos, obj.ID, v);
					break;
				case PdfValidator.StreamError.UnknownOperator:
					// Only undefined operators carry a clause, Part1_2_10; the other stream errors
					// use None.
					AddErrorFormat(PdfAClause.Part1_2_10, v == null ? "Object at {0} in stream {1} is not a defined operator." : "Object \"{2}\" at {0} in stream {1} is not a defined operator.", pos, obj.ID, v);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Passes errors in fixing streams along.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <param name="opStr">The op STR.</param>
		/// <param name="error">The error.</param>
		public override void ReportOperatorError(Internal.Render.ContentStream stream, string opStr, string error)
		{
			long pos, num;
			IndirectObject obj = stream.GetCurrentObject(out pos, out num);
			// opStr is passed as {3}, so it appears only in the second template, chosen when opStr
			// is non-null.
			AddErrorFormat(PdfAClause.None, opStr == null ? "Operator error at {0} in stream {1}: {2}" : "Operator {3} error at {0} in stream {1}: {2}", pos, obj.ID, error, opStr);
		}

		/// <summary>
		/// Passes errors in fixing streams along.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <param name="opStr">The op text.</param>
		public override void ReportOperandError(Internal.Render.ContentStream stream, string opStr)
		{
			long pos, num;
			IndirectObject obj = stream.GetCurrentObject(out pos, out num);
			// Same null handling: the operand text is placed in the message only when opStr is
			// non-null.
			AddErrorFormat(PdfAClause.None, opStr == null ? "Error reading operand at {0} in stream {1}." : "Error reading operand {2} at {0} in stream {1}.", pos, obj.ID, opStr);
		}

		/// <summary>
		/// Resolves the specified atom.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="vobj">The vobj.</param>
		/// <returns></returns>
		protected Atoms.Atom Resolve(Atoms.Atom atom, ValidationObject vobj)
		{
			Atoms.Atom outAtom;
			bool ret = false;
			// A non-reference atom comes back unchanged in outAtom; a reference gives the resolved
			// object's atom, or null when it cannot be resolved. The isNew result is discarded.
			ValidationObject obj = ResolveObj(atom, vobj, out outAtom, ref ret);
			return outAtom ?? (obj != null ? obj.Atom : null);
		}

		/// <summary>
		/// Resolves the obj.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="outAtom">The out atom.</param>
		/// <param name="isNew">if set to <see langword="true"/> [is new].</param>
		/// <returns></returns>
		private ValidationObject ResolveObjInternal(Atoms.Atom atom, out Atoms.Atom outAtom, ref bool isNew)
		{
			// No parent object is passed, so no resources are propagated.
			return ResolveObj(atom, null, out outAtom, ref isNew);
		}

		/// <summary>
		/// Resolves the obj.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="vobj">The vobj.</param>
		/// <param name="outAtom">The out atom.</param>
		/// <param name="isNew">if set to <see langword="true"/> [is new].</param>
		/// <returns></returns>
		protected ValidationObject ResolveObj(Atoms.Atom atom, ValidationObject vobj, out Atoms.Atom outAtom, ref bool isNew)
		{
			// Only the reference's ID is used; its generation is ignored. For a non-reference,
			// outAtom carries the atom and null is returned, so callers must look at outAtom
			// first.
			Atoms.RefAtom reference = atom as Atoms.RefAtom;
			if (reference == null)
			{
				outAtom = atom;
				return null;
			}
			outAtom = null;
			return ResolveObj(reference.ID, vobj, ref isNew);
		}

		/**
		* <summary>
		* Resolves the specified ID.
		* </summary>
		* <param name="id">The ID.</param>
		* <param name="vobj">The vobj.</param>
		* <returns></returns>
		*/
		public ValidationObject ResolveObj(int id, ValidationObject vobj)
		{
			bool ret = false;
			// The isNew result is discarded.
			return ResolveObj(id, vobj, ref ret);
		}

		/// <summary>
		/// Resolves the obj.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="vobj">The vobj.</param>
		/// <returns></returns>
		protected ValidationObject ResolveObj(int id, ValidationObject vobj, ref bool isNew)
		{
			// startId records the first id loaded during this call, not taken from the cache; 0
			// means every step was a cache hit.
			int startId = 0;
			int loops = 0;
			ValidationObject retObj;
			// keep resolving until lack of a reference or depth of 11
			do
			{
				// Chains are cut after 11 steps by returning null, which also ends cycles: 5
				// pointing to 6 pointing back to 5 stops on the twelfth pass.
				if (++loops > 11)
					return null;
				if (!_objList.TryGetValue(id, out retObj))
				{
					// A miss loads the object through the object soup with _cache.Invoke; an
					// object that cannot be found returns null and is not cached.
					IndirectObject obj = _doc.ObjectSoup.GetObject(id, _cache.Invoke);
					if (obj == null) return null;
					retObj = new ValidationObject(obj);
					_objList.Add(id, retObj);
					if (startId == 0)
						startId = id;
				}
				// If the object's atom is itself a reference, resolution continues with that id;
				// id 0 ends the loop, so it is treated as no reference.
				Atoms.RefAtom refAtom = retObj.Atom as Atoms.RefAtom;
				id = refAtom == null ? 0 : refAtom.ID;
			} while (id != 0);
			// isNew is set only when the first freshly loaded object is the final one. If 7 is
			// cached and points to uncached 8, startId and the result are both 8, so it is true;
			// if both are uncached, startId is 7 and it stays unchanged. It is never cleared here.
			if (startId != 0 && startId == retObj.Object.ID)
				isNew = true;
			// Resources are only inherited when a parent is given and the parent is not marked
			// ResourcesIndependent.
			if (vobj != null && !vobj.ResourcesIndependent)
			{
				retObj.MakeResourcesLists(false);
				if (vobj.PageResourcesList != null)
				{
					retObj.PageResourcesList.AddResources(vobj.PageResourcesList);
					// Page resources are copied into the object's own list as well, unless the
					// object keeps unique resources.
					if (!retObj.ResourcesUnique)
						// add page's resources to resources
						retObj.ResourcesList.AddResources(retObj.PageResourcesList);
				}
				// add vobj's resources
				if (!retObj.ResourcesUnique && vobj.ResourcesList != null)
					retObj.ResourcesList.AddResources(vobj.ResourcesList);
			}
			return retObj;
		}

		/// <summary>
		/// Completes this instance.
		/// </summary>
		public void Complete()
		{
			// Validation is completed before de-duplication, so entries added while completing are
			// also de-duplicated.
			CompleteValidation();
			PdfAObjectDefinitions.RemoveDuplicates(_errorList);
			PdfAObjectDefinitions.RemoveDuplicates(_warningList);
		}

		/// <summary>
		/// Gets the PDF/A clause for metadata.
		/// </summary>
		/// <param name="ch">The ch.</param>
		/// <param name="outClause">The out clause.</param>
		/// <returns></returns>
		private bool GetPdfAClauseForMetadata(char ch, out PdfAClause outClause)
		{
			// Clearing bit 0x20 leaves the code that picks the clause, and the bit itself is
			// returned as the warning flag: 0x23 gives Part1_7_3 and true, 0x03 gives the same
			// clause and false. Unknown codes give None.
			switch ((char)(ch & ~0x20))
			{
				case (char)0x02:
					outClause = PdfAClause.Part1_7_2;
					break;
				case (char)0x03:
					outClause = PdfAClause.Part1_7_3;
					break;
				case (char)0x04:
					outClause = PdfAClause.Part1_7_5;
					break;
				case (char)0x05:
					outClause = PdfAClause.Part1_7_7;
					break;
				case (char)0x06:
					outClause = PdfAClause.Part1_7_8;
					break;
				case (char)0x07:
					outClause = PdfAClause.Part1_7_9;
					break;
				case (char)0x08:
					outClause = PdfAClause.Part1_7_11;
					break;
				default:
					outClause = PdfAClause.None;
					break;
			}
			return (ch & 0x20) != 0;
		}

		/// <summary>
		/// Adds the metadata errors.
		/// </summary>
		/// <param name="result">The result.</param>
		/// <param name="isDocLevel">if set to <see langword="true"/> [is doc level].</param>
		/// <param name="vobj">The vobj.</param>
		private void AddMetadataErrors(string result, bool isDocLevel, ValidationObject vobj)
		{
			// "OK" means the metadata passed and nothing is recorded.
			if (result == "OK")
				return;
			if (string.IsNullOrEmpty(result))
			{
				AddErrorFormat(PdfAClause.None, "Failed to validate XMP Metadata {0}.", vobj.Object.ID);
				return;
			}
			// Any text not in the list form is treated as a message and reported verbatim.
			if (!result.StartsWith("list[", StringComparison.Ordinal))
			{
				AddErrorFormat(PdfAClause.None, "Error validating XMP Metadata {0}: {1}", vobj.Object.ID, result);
				return;
			}
			int pos = -1;
			// The count sits between "list[" and "]". A missing bracket, empty brackets or
			// unparsable text leave pos at -1.
			int close = result.IndexOf(']', "list[".Length);
			if (close > "list[".Length) if (!Utilities.TryParseInt32(result.Substring("list[".Length, close - "list[".Length), out pos)) { pos = -1; }
			// close now indexes the first character after "]", the code character of the first
			// item.
			close++;
			// A count of 0 means one item whose text runs from after the code character to the end
			// of the result.
			if (pos == 0 && close < result.Length)
			{
				PdfAClause clause;
				// Warnings carry no clause; errors use the clause decoded from the code character.
				if (GetPdfAClauseForMetadata(result[close], out clause)) AddWarningFormat("Metadata {0}--{1}", vobj.Object.ID, result.Substring(close + 1));
				else AddErrorFormat(clause, "Metadata {0}--{1}", vobj.Object.ID, result.Substring(close + 1));
			}
			else if (pos > 0)
			{
				string objId = null;
				int obCount = 0;
				int nextClose;
				// With a positive count, each item is a code character at close followed by text
				// up to a '\0' terminator found by IndexOf.
				while ((nextClose = close >= result.Length ? -1 : result.IndexOf('\0', close + 1)) >= 0)
				{
					if (objId == null)
						objId = vobj.Object.ID.ToString(NumberFormat);
					PdfAClause clause;
					if (GetPdfAClauseForMetadata(result[close], out clause)) AddWarningFormat("Metadata {0}--{1}", objId, result.Substring(close + 1, nextClose - (close + 1)));
					else AddErrorFormat(clause, "Metadata {0}--{1}", objId, result.Substring(close + 1, nextClose - (close + 1)));
					// After pos items the method returns only if the last terminator is the final
					// character; trailing data breaks out to the unexpected-error report.
					if (++obCount >= pos)
					{
						if ((nextClose + 1) != result.Length)
							break;
						return;
					}
					// The next item's code character starts right after the terminator.
					close = nextClose + 1;
				}
				// Reached when terminators run out before pos items or data follows the last one;
				// entries already added stay in the lists.
				AddErrorFormat(PdfAClause.None, "Unexpected error occurred while validating XMP Metadata {0}.", vobj.Object.ID);
			}
			else
			{
				// Covers a negative or unparsable count, and a count of 0 with nothing after "]".
				AddErrorFormat(PdfAClause.None, "Unexpected error occurred while validating XMP Metadata {0}.", vobj.Object.ID);
			}
		}

		/// <summary>
		/// Gets the value of the StringAtom at the specified key in the specified atom.
		/// </summary>
		/// <param name="dict">The DictAtom.</param>
		/// <param name="key">The key.</param>
		/// <returns></returns>
		private string GetEntryString(Atoms.DictAtom dict, string key)
		{
			// Follows references through Resolve; a missing key or a non-string value gives null.
			Atoms.StringAtom atom = Resolve(dict[key], null) as Atoms.StringAtom;
			return atom == null ? null : atom.Text;
		}

		/// <summary>
		/// For null, returns "0" and leaves outHandle untouched. Otherwise it pins the string and
		/// returns its address as text; the caller owns the handle and must free it once the
		/// address is no longer used.
		/// </summary>
		private static string GetPinnedAddress(string s, ref GCHandle outHandle)
		{
			if (s == null)
				return "0";
			outHandle = GCHandle.Alloc(s, GCHandleType.Pinned);
			return Utilities.GetAddressString(outHandle.AddrOfPinnedObject());
		}
	}
}
