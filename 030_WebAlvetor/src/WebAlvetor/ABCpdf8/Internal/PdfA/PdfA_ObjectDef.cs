/*
 * Supports PDF/A validation by carrying per-object message context and by resolving the named
 * resources used by content streams. The FormatObjectDef structs bundle an object definition, the
 * indirect object being checked and its validation context. They build message format strings
 * lazily and pass errors and warnings to a PdfAValidator with the object's ID filled in;
 * FormatItemDef adds a dictionary entry name for entry-level messages. The resolvers look up
 * resources through a caller-supplied delegate and report, through ResourcePath, which object ID
 * and path each lookup reached. ContentsData collects a container's content stream objects and
 * page resources and builds the stream and resolver that content checking reads.
 */
using System;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Internal.PdfValidation;
using WebAlvetor.ABCpdf8.Objects;

namespace WebAlvetor.ABCpdf8.Internal.PdfA
{
	#region FormatObjectDef

	/// <summary>
	/// Non-generic front for FormatObjectDef&lt;ObjectDef&gt;: every member forwards to _v, so
	/// callers can hold a definition without naming a DefT.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct FormatObjectDef
	{
		private FormatObjectDef<ObjectDef> _v;

		public FormatObjectDef(ObjectDef def, IndirectObject obj, ValidationContext context) { _v = new FormatObjectDef<ObjectDef>(def, obj, context); }
		public FormatObjectDef(ObjectDef def, IndirectObject obj, ValidationContext context, string format, string formatArg) { _v = new FormatObjectDef<ObjectDef>(def, obj, context, format, formatArg); }
		/// <summary>
		/// The definition is taken from context.Def, not from def.Def; only the object and cached
		/// strings come from def.
		/// </summary>
		public FormatObjectDef(ref FormatObjectDef<ObjectDef> def, ValidationContext context) { _v = new FormatObjectDef<ObjectDef>(ref def, context); }

		public ObjectDef Def { get { return _v.Def; } }
		public IndirectObject Object { get { return _v.Object; } }
		public ValidationContext Context { get { return _v.Context; } }
		public string Format { get { return _v.Format; } }
		public string FormatArg { get { return _v.FormatArg; } }
		public string EntryFormat { get { return _v.EntryFormat; } }

		/// <summary>
		/// The cast to DefT happens in the ref constructor, which throws InvalidCastException if
		/// Def is a different ObjectDef type; cached format strings carry over, so they are not
		/// rebuilt.
		/// </summary>
		public FormatObjectDef<DefT> ToDef<DefT>() where DefT : ObjectDef { return new FormatObjectDef<DefT>(ref _v); }

		public void AddErrorFormat(PdfAValidator validator, PdfAClause clause, string arg) { _v.AddErrorFormat(validator, clause, arg); }
		public void AddWarningFormat(PdfAValidator validator, string arg) { _v.AddWarningFormat(validator, arg); }
		public void AddTypeError(PdfAValidator validator, PdfAClause clause) { _v.AddTypeError(validator, clause); }
		public void AddWarningForUsing(PdfAValidator validator) { _v.AddWarningForUsing(validator); }
		public void AddWarningForUsing(PdfAValidator validator, PdfVers pdfVers, string arg10) { _v.AddWarningForUsing(validator, pdfVers, arg10); }
	}

	/// <summary>
	/// Format and EntryFormat are computed on first read and stored in mutable fields. Because this
	/// is a struct, that cache stays only on the instance the property is read from, and a copy
	/// taken earlier computes the strings again.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct FormatObjectDef<DefT> where DefT : ObjectDef
	{
		public readonly DefT Def;
		public readonly IndirectObject Object;
		public readonly ValidationContext Context;
		private string _format;
		public readonly string FormatArg;
		private string _entryFormat;

		public FormatObjectDef(DefT def, IndirectObject obj, ValidationContext context) { Def = def; Object = obj; Context = context; _format = null; FormatArg = null; _entryFormat = null; }
		public FormatObjectDef(DefT def, IndirectObject obj, ValidationContext context, string format, string formatArg) { Def = def; Object = obj; Context = context; _format = format; FormatArg = formatArg; _entryFormat = null; }
		/// <summary>
		/// Reuses the other struct's cached _format and _entryFormat as they are, including null.
		/// </summary>
		public FormatObjectDef(ref FormatObjectDef<ObjectDef> def) { Def = (DefT)def.Def; Object = def.Object; Context = def.Context; _format = def._format; FormatArg = def.FormatArg; _entryFormat = def._entryFormat; }
		/// <summary>
		/// As in the non-generic wrapper, Def comes from context.Def, and the cast fails if that is
		/// not a DefT.
		/// </summary>
		public FormatObjectDef(ref FormatObjectDef<ObjectDef> def, ValidationContext context) { Def = (DefT)context.Def; Object = def.Object; Context = context; _format = def._format; FormatArg = def.FormatArg; _entryFormat = def._entryFormat; }

		public string Format { get { if (_format == null) _format = PdfAValidator.GetFormat(Def.CapTypeName); return _format; } }
		/// <summary>
		/// GetEntryFormat receives _format by ref, so building the entry format may also fill or
		/// change the cached Format.
		/// </summary>
		public string EntryFormat { get { if (_entryFormat == null) _entryFormat = PdfAValidator.GetEntryFormat(ref _format, FormatArg, Def.CapTypeName); return _entryFormat; } }

		/// <summary>
		/// The object initializer copies the private _entryFormat, which no public constructor
		/// accepts, so the general view keeps both cached strings.
		/// </summary>
		public FormatObjectDef<ObjectDef> ToDef() { return new FormatObjectDef<ObjectDef>(Def, Object, Context, _format, FormatArg) { _entryFormat = _entryFormat }; }

		public void AddErrorFormat(PdfAValidator validator, PdfAClause clause, string arg) { validator.AddErrorFormat(clause, Format, Object.ID, FormatArg, arg); }
		public void AddWarningFormat(PdfAValidator validator, string arg) { validator.AddWarningFormat(Format, Object.ID, FormatArg, arg); }
		/// <summary>
		/// Passes the raw _format field, which is null until Format has been read, instead of the
		/// Format property.
		/// </summary>
		public void AddTypeError(PdfAValidator validator, PdfAClause clause) { validator.AddTypeError(Def, _format, FormatArg, clause, Object); }
		/// <summary>
		/// Uses the definition's own PdfVersion and TypeName with flag true; the overload below
		/// takes the version and argument from the caller and passes false.
		/// </summary>
		public void AddWarningForUsing(PdfAValidator validator) { validator.AddWarningForUsing(Def.PdfVersion, Format, Object.ID, FormatArg, Def.TypeName, true); }
		public void AddWarningForUsing(PdfAValidator validator, PdfVers pdfVers, string arg10) { validator.AddWarningForUsing(pdfVers, Format, Object.ID, FormatArg, arg10, false); }
	}

	/// <summary>
	/// Pairs an object's message context with one dictionary entry name. The plain methods report
	/// against the object, and the Entry methods use EntryFormat with Entry in place of FormatArg.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct FormatItemDef
	{
		private FormatObjectDef<ObjectDef> _def;
		public readonly string Entry;
		public FormatItemDef(ref FormatObjectDef<ObjectDef> def, string entry) { _def = def; Entry = entry; }

		public ObjectDef Def { get { return _def.Def; } }
		public IndirectObject Object { get { return _def.Object; } }
		public ValidationContext Context { get { return _def.Context; } }
		public string Format { get { return _def.Format; } }
		public string FormatArg { get { return _def.FormatArg; } }
		public string EntryFormat { get { return _def.EntryFormat; } }

		public void AddErrorFormat(PdfAValidator validator, PdfAClause clause, string arg) {_def.AddErrorFormat(validator, clause, arg); }
		public void AddWarningFormat(PdfAValidator validator, string arg) { _def.AddWarningFormat(validator, arg); }
		public void AddErrorEntryFormat(PdfAValidator validator, PdfAClause clause, string arg) { validator.AddErrorFormat(clause, _def.EntryFormat, _def.Object.ID, Entry, arg); }
		public void AddWarningEntryFormat(PdfAValidator validator, string arg) { validator.AddWarningFormat(_def.EntryFormat, _def.Object.ID, Entry, arg); }
		/// <summary>
		/// The entry name becomes the final argument of the version warning.
		/// </summary>
		public void AddWarningForUsing(PdfAValidator validator, PdfVers pdfVers) { _def.AddWarningForUsing(validator, pdfVers, Entry); }
	}

	#endregion

	#region ResolverBase

	internal abstract class ResolverBase : Render.ResourceResolver
	{
		private ResolveObjDelegate _resolveObj;

		/// <summary>
		/// Returns the validation object an atom leads to, or null; outAtom is always assigned, and
		/// the caller uses it when null is returned.
		/// </summary>
		public delegate ValidationObject ResolveObjDelegate(Atom atom, out Atom outAtom, ref bool isNew);

		protected ResolverBase(ResolveObjDelegate resolveObj) { _resolveObj = resolveObj; }

		public abstract int Id { get; }
		public abstract string Path { get; }
		public abstract DictAtom Resources { get; }

		/// <summary>
		/// When an independent object starts, it gets its own resolver if it carries usable
		/// Resources; otherwise this resolver keeps serving lookups. The reversal stores this
		/// resolver with null data, and UnsetIndependentObject ignores it.
		/// </summary>
		public override Render.ResourceResolver SetIndependentObject(IndirectObject obj, out IndependentObjectReversal outReversal)
		{
			outReversal = new IndependentObjectReversal(this, null);
			return NewLocalResolver(_resolveObj, obj) ?? this;
		}
		protected override void UnsetIndependentObject(object data) {}
		protected override IndirectObject ResolveObject(ref Atom atom) { return ResolveObject(_resolveObj, ref atom); }
		/// <summary>
		/// If the delegate returns null, atom keeps the delegate's outAtom and null is returned;
		/// otherwise atom becomes v.Atom and v.Object is returned. The isNew result is discarded.
		/// </summary>
		private static IndirectObject ResolveObject(ResolveObjDelegate resolveObj, ref Atom atom)
		{
			bool isNew = false;
			var v = resolveObj(atom, out atom, ref isNew);
			if (v == null) return null;
			atom = v.Atom;
			return v.Object;
		}

		/// <summary>
		/// Returns null when obj is not a dictionary or its Resources resolves to a null atom, so
		/// the caller falls back to the current resolver. Example: inline Resources in object 12
		/// give Id 12 with path "Resources"; Resources referring to object 30 give Id 30 with a
		/// null path.
		/// </summary>
		public static ResolverBase NewLocalResolver(ResolveObjDelegate resolveObj, IndirectObject obj)
		{
			DictAtom dict4 = obj.Atom as DictAtom;
			if (dict4 == null) return null;

			Atom resourcesAtom = dict4["Resources"];
			var resourceObj = ResolveObject(resolveObj, ref resourcesAtom);

			if (PdfValidator.IsNull(resourcesAtom)) return null;
			dict4 = resourcesAtom as DictAtom;
			// A Resources value that is not a dictionary, or is an empty one, still gets a
			// resolver, but every lookup through it fails and is attributed to obj.ID.
			if (dict4 == null || dict4.Count <= 0) return new EmptyResolver(resolveObj, obj.ID);

			if (resourceObj == null) return new ResourceResolver(resolveObj, dict4, obj.ID, "Resources");
			else return new ResourceResolver(resolveObj, dict4, resourceObj.ID, null);
		}
	}
	/// <summary>
	/// Answers every lookup with null and a path naming only the stored ID.
	/// </summary>
	internal sealed class EmptyResolver : ResolverBase
	{
		private int _id;

		public EmptyResolver(ResolveObjDelegate resolveObj, int id) : base(resolveObj) { _id = id; }

		public override int Id { get { return _id; } }
		public override string Path { get { return null; } }
		public override DictAtom Resources { get { return null; } }
		protected override Atom GetAtom(Render.ResourceType type, string name, out ResourcePath outPath) { outPath = new ResourcePath(_id); return null; }
	}
	internal sealed class ResourceResolver : ResolverBase
	{
		/// <summary>
		/// _res is the resources dictionary with its owner ID and path; _resList caches one entry
		/// per resource type, indexed by (int)ResourceType.
		/// </summary>
		private IdResources _res;
		private IdResources[] _resList;

		public ResourceResolver(ResolveObjDelegate resolveObj, DictAtom resources, int id, string path) : base(resolveObj) { _res.Dict = resources; _res.Id = id; _res.Path = path; }

		public override int Id { get { return _res.Id; } }
		public override string Path { get { return _res.Path; } }
		public override DictAtom Resources { get { return _res.Dict; } }
		protected override Atom GetAtom(Render.ResourceType type, string name, out ResourcePath outPath)
		{
			int typeInt = (int)type;
			DictAtom typeDict;
			// A fresh list gets at least 8 slots, and a larger index grows it to exactly typeInt +
			// 1. Example: type 10 first gives 11 slots, and a later type 12 grows it to 13 with
			// the old entries copied.
			if (_resList == null) { _resList = new IdResources[Math.Max(8, typeInt + 1)]; typeDict = null; }
			else if (typeInt >= _resList.Length) { var temp = new IdResources[typeInt + 1]; Array.Copy(_resList, temp, _resList.Length); _resList = temp; typeDict = null; }
			else typeDict = _resList[typeInt].Dict;

			string subType = null;
			Atom atom2;
			if (typeDict == null)
			{
				// A null Dict with a non-zero Id marks a type whose subdictionary was already
				// found missing, so the cached location is returned without resolving it again.
				if (_resList[typeInt].Id != 0) { outPath = new ResourcePath(_resList[typeInt].Id, _resList[typeInt].Path, null); return null; }
				subType = ResourceTypeToString(type);
				IndirectObject obj3;
				atom2 = _res.Dict[subType];
				obj3 = ResolveObject(ref atom2);
				typeDict = atom2 as DictAtom;
				// The type entry is missing or not a dictionary: the resources dictionary's ID and
				// path are stored in the slot, so a non-zero ID sends later lookups to the branch
				// above.
				if (typeDict == null) { outPath = new ResourcePath(_resList[typeInt].Id = _res.Id, _resList[typeInt].Path = _res.Path, null); return null; }

				// A subdictionary reached through an indirect object is attributed to that
				// object's ID with a null path; an inline one inherits the resources dictionary's
				// ID and path.
				if (obj3 != null) _resList[typeInt].Id = obj3.ID;
				else { _resList[typeInt].Id = _res.Id; _resList[typeInt].Path = _res.Path; }
				_resList[typeInt].Dict = typeDict;
			}

			atom2 = typeDict[name];
			string typePath;
			// The type key appears in the path only when the name was found; it is recomputed when
			// this call found the subdictionary in the cache.
			if (atom2 != null) typePath = subType ?? ResourceTypeToString(type); else typePath = null;
			outPath = new ResourcePath(_resList[typeInt].Id, _resList[typeInt].Path, typePath);
			return atom2;
		}
	}

	#endregion

	#region ContentsData

	/// <summary>
	/// Objects and VObjs are parallel arrays: index i of VObjs is the validation object for content
	/// stream object i.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct ContentsData
	{
		public IndirectObject Container;
		public IndirectObject[] Objects;
		public ValidationObject[] VObjs;
		public int PageResourcesId;
		public string PageResourcesPath;
		public DictAtom PageResources;

		public ContentsData(IndirectObject container, IndirectObject[] objList, ValidationObject[] vobjList, IndirectObject pageResourcesObj, string pageResourcesPath, DictAtom pageResources)
		{
			Container = container; Objects = objList; VObjs = vobjList;
			// A null resources object gives ID 0, which NewResourceResolver replaces with
			// Container.ID.
			PageResourcesId = pageResourcesObj == null ? 0 : pageResourcesObj.ID; PageResourcesPath = pageResourcesPath; PageResources = pageResources;
		}

		/// <summary>
		/// Exactly one object is read straight from its raw stream data; any other count, including
		/// zero, goes through the concatenated stream. A raw data failure is reported and null is
		/// returned, so callers must handle null.
		/// </summary>
		public Render.ContentStream NewContentStream(PdfAValidator validator)
		{
			Render.ContentStream stream;
			if (Objects.Length != 1) stream = new UnmanagedConcatenatedStream(Objects, VObjs);
			else
			{
				var indObj = Objects[0]; IntPtr cont; uint contLen;
				if (!indObj.GetStreamRawData(out cont, out contLen)) { validator.ReportStreamRawDataFailure(indObj); return null; }
				stream = new ContentStreamData.UnmanagedContentStream(VObjs[0], cont, contLen);
			}
			stream.Validator = validator;
			return stream;
		}
		public ResolverBase NewResourceResolver(ResolverBase.ResolveObjDelegate resolveObj)
		{
			// Missing or empty page resources give a resolver where every lookup fails, attributed
			// to PageResourcesId, or to Container.ID when that ID is 0.
			if (PageResources == null || PageResources.Count <= 0) return new EmptyResolver(resolveObj, PageResourcesId != 0 ? PageResourcesId : Container.ID);
			return new ResourceResolver(resolveObj, PageResources, PageResourcesId, PageResourcesPath);
		}

		private sealed class UnmanagedConcatenatedStream : Render.UnmanagedConcatenatedStream, IValidationContentStream
		{
			private ValidationObject[] _vobjList;

			public UnmanagedConcatenatedStream(IndirectObject[] objList, ValidationObject[] vobjList) : base(objList) { _vobjList = vobjList; }

			/// <summary>
			/// Relies on the parallel arrays lining up, so the current object index also selects
			/// its validation object.
			/// </summary>
			public ValidationObject CurrentValidationObject { get { return _vobjList[CurrentObjectIndex]; } }
		}
		public sealed class ValidationComparer
		{
			private ContentsData _v;
			public ValidationComparer(ref ContentsData v) { _v = v; }

			public bool EqualTo(ContentsData v) { return Equal(_v, v); }
			/// <summary>
			/// Equal when the stream objects match element by element, in order, by mIndirectObject
			/// (the same array or both null skips this check) and PageResources compare equal by
			/// AtomsEqual. Container, VObjs and the resources ID and path are not compared.
			/// </summary>
			public static bool Equal(ContentsData v0, ContentsData v1)
			{
				if (v0.Objects != v1.Objects)
				{
					if (v0.Objects == null || v1.Objects == null || v0.Objects.Length != v1.Objects.Length) return false;
					for (int ii = 0; ii < v0.Objects.Length; ii++) if (v0.Objects[ii].mIndirectObject != v1.Objects[ii].mIndirectObject) return false;
				}
				return PdfValidator.AtomsEqual(v0.PageResources, v1.PageResources);
			}
		}
	}

	#endregion
}
