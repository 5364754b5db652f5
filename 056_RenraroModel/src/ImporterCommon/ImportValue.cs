/*
 * Holds one imported cell value as a tagged union: each constructor fixes _importValueType, fills
 * only the matching field and rejects null input. Each typed getter checks that tag and throws on
 * a mismatch rather than returning a default. Besides scalar kinds (string, number, date, boolean,
 * binary), a value can be an item id, a parent id, an Empty marker, or a Hierarchy list of further
 * ImportValues. Two pieces of state are added after construction: a Stage through SetStage, and
 * row ids through SetRowItemAndParentId, which hierarchical values reject. ToDisplay,
 * ToDebugString and AsPqlString render the value by switching on the same tag.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Serialization;
using Renraro.Localization;

namespace Renraro.Model.ImporterCommon {
    public class ImportValue {

        /// <summary>
        /// The tag that decides which of the value fields below is meaningful; it is assigned only
        /// during construction, directly or through setImportValueType.
        /// </summary>
        private ImportValueType _importValueType;
        private readonly string _string;
        private readonly double _number;
        private readonly DateTime _date;
        private readonly bool _boolean;
        /// <summary>
        /// Set only for Binary values; HasBinaryData reads it directly, so it reports false for any
        /// other type instead of throwing.
        /// </summary>
        private readonly IBinaryData _binaryData;
        private readonly int _item;
        private readonly int _parentId;
        private readonly List<ImportValue> _hierarchy;
        /// <summary>
        /// Meaningful only for Hierarchy values; the HierarchyBehavior getter guards every read.
        /// </summary>
        private readonly HierarchyBehavior _hierarchyBehavior;
        /// <summary>
        /// Mutable after construction through SetStage; null means not staged. A staged value
        /// appends its stage to display text and takes part in equality.
        /// </summary>
        private Stage _stage;
        /// <summary>
        /// Null when the value was not built from an imported cell; Cell throws in that case, so
        /// test HasCell first.
        /// </summary>
        private readonly Cell _cell;
        /// <summary>
        /// Both row ids stay null until SetRowItemAndParentId runs, and their getters throw while
        /// they are null.
        /// </summary>
        private int? _rowItemId;
        private int? _rowParentId;

        /// <summary>
        /// Returns the scalar payload boxed as object by switching on the tag. Id, hierarchy and
        /// empty kinds have no single scalar and throw. For Binary it returns the BinaryId rather
        /// than the binary data itself.
        /// </summary>
        public object Default {
            get {
                switch (_importValueType) {
                    case ImportValueType.Item:
                    case ImportValueType.Hierarchy:
                    case ImportValueType.ParentId:
                    case ImportValueType.Empty:
                        throw new Exception($"Can't get {nameof(Default)} when {nameof(_importValueType)} is '{_importValueType}'");
                    case ImportValueType.String:
                        return _string;
                    case ImportValueType.Number:
                        return _number;
                    case ImportValueType.Date:
                        return _date;
                    case ImportValueType.Boolean:
                        return _boolean;
                    case ImportValueType.Binary:
                        return _binaryData.BinaryId;
                    default:
                        throw new Exception($"Unknown {nameof(_importValueType)} '{_importValueType}'");
                }
            }
        }

        public ImportValueType ImportValueType => _importValueType;

        public Stage Stage => _stage;

        public void SetStage( Stage stage ) { _stage = stage; }

        public bool IsStaged => _stage != null;

        public Cell Cell => 
            _cell == null
                ? throw new Exception("Cell cannot be read, since it is not assigned. Maybe ImportValue comes from database instead of imported data?")
                : _cell;

        public bool HasCell => 
            _cell != null;

        #region Various types implementation

        /// <summary>
        /// Each typed getter below checks the tag first, so reading Number from a String value
        /// throws rather than giving 0.
        /// </summary>
        public string String {
            get {
                checkImportValueType(ImportValueType.String);
                return _string;
            }
        }

        public double Number {
            get {
                checkImportValueType(ImportValueType.Number);
                return _number;
            }
        }

        public DateTime Date {
            get {
                checkImportValueType(ImportValueType.Date);
                return _date;
            }
        }

        public bool Boolean {
            get {
                checkImportValueType(ImportValueType.Boolean);
                return _boolean;
            }
        }

		public IBinaryData Binary {
            get {
				checkImportValueType(ImportValueType.Binary);
				return _binaryData;
            }
        }

		public int Item {
            get {
				checkImportValueType(ImportValueType.Item);
                return _item;
            }
        }

		public int ParentId {
            get {
				checkImportValueType(ImportValueType.ParentId);
                return _parentId;
            }
        }

        /// <summary>
        /// Null and empty strings both throw, so a String value is never empty; blank cells need
        /// the Empty constructor instead.
        /// </summary>
        public ImportValue(string s, Cell cell = null) {
            _cell = cell;
            if(string.IsNullOrEmpty(s)) {
                throwExceptionSinceNull(ImportValueType.String);
            }
            _importValueType = ImportValueType.String;
            _string = s ?? "";
        }

        public ImportValue(double? d, Cell cell = null) {
            _cell = cell;
            // setImportValueType sets the tag and throws on null before the cast below, so the
            // cast only ever sees a value.
            setImportValueType<double>(d, ImportValueType.Number);
            _number = (double)d;
        }

        public ImportValue(DateTime? d, Cell cell = null) {
            _cell = cell;
            setImportValueType<DateTime>(d, ImportValueType.Date);
            // Only the calendar date is kept: a time of 14:30 becomes midnight of the same day, so
            // equality and hashing ignore the time of day.
            _date = ((DateTime)d).Date;
        }

        public ImportValue(bool? b, Cell cell = null) {
            _cell = cell;
            setImportValueType<bool>(b, ImportValueType.Boolean);
            _boolean = (bool)b;
        }

		public ImportValue(IBinaryData binaryData, Cell cell = null) {
            _cell = cell;
			if(binaryData == null) {
                throwExceptionSinceNull(ImportValueType.Binary);
			}
			_importValueType = ImportValueType.Binary;
			_binaryData = binaryData;
		}

        /// <summary>
        /// Accepts only ImportValueType.Empty and throws for any other type; an Empty value never
        /// has a cell attached.
        /// </summary>
        public ImportValue(ImportValueType importValueType) {
            if(importValueType != ImportValueType.Empty) {
                throw new Exception($"Tried to create Empty {nameof(ImportValue)} with type {importValueType}.");
            }
            _importValueType = ImportValueType.Empty;
        }

        public bool IsBinary => _importValueType == ImportValueType.Binary;
        /// <summary>
        /// True only for Binary values, since no other constructor sets _binaryData.
        /// </summary>
        public bool HasBinaryData => _binaryData != null;

        /// <summary>
        /// Builds an id-based value: ItemId yields an Item value and ParentId a ParentId value,
        /// while ExplicitValue and unknown kinds throw.
        /// </summary>
        public ImportValue(int itemOrParentId, ImportValueKind importValueKind, Cell cell = null) {
            _cell = cell;
            switch (importValueKind) {
                case ImportValueKind.ExplicitValue:
                    throw new ArgumentException($"{nameof(ImportValueKind)} may not be {ImportValueKind.ExplicitValue}");
                case ImportValueKind.ItemId:
                    _importValueType = ImportValueType.Item;
                    _item = itemOrParentId;
                    break;
                case ImportValueKind.ParentId:
                    _importValueType = ImportValueType.ParentId;
                    _parentId = itemOrParentId;
                    break;
                default:
                    throw new Exception($"Unknown {nameof(ImportValueKind)} '{importValueKind}'");
            }
        }

        public bool IsSelectable => 
            _importValueType == ImportValueType.Item;

        public bool IsParentId =>
            _importValueType == ImportValueType.ParentId;

        public bool IsString =>
            _importValueType == ImportValueType.String;

		public ImportValue(List<ImportValue> hierarchy, HierarchyBehavior hierarchyBehavior, Cell cell = null) {
            _cell = cell;
            // The tag is set before the null check so that the exception names Hierarchy as the
            // failing type.
            _importValueType = ImportValueType.Hierarchy;
			if (hierarchy == null) {
                throwExceptionSinceNull(_importValueType);
			}
			// The list is stored as given, not copied, so later changes to it show through
			// Hierarchy.
			_hierarchy = hierarchy;
			_hierarchyBehavior = hierarchyBehavior;
		}

		public bool IsHierarchical => _importValueType == ImportValueType.Hierarchy;

		public HierarchyBehavior HierarchyBehavior {
			get {
				if (_importValueType != ImportValueType.Hierarchy) {
					throw new Exception("Not allowed to get HierarchyBehavior when ImportValue is not hierarchical");
				}
				return _hierarchyBehavior;
			}
		}

		/// <summary>
		/// Both checks read HierarchyBehavior, so they throw on non-hierarchical values instead of
		/// returning false.
		/// </summary>
		public bool HasFullPathHierarchyBehavior =>
			HierarchyBehavior == HierarchyBehavior.FullPath;

		public bool HasSinglePathElementHierarchyBehavior =>
			HierarchyBehavior == HierarchyBehavior.SinglePathElement;

		public List<ImportValue> Hierarchy {
			get {
				checkImportValueType(ImportValueType.Hierarchy);
				return _hierarchy;
			}
		}
        
		public bool IsEmpty => _importValueType == ImportValueType.Empty;

		#endregion Various types implementation

		#region ToString

		/// <summary>
		/// ToString gives the debug form, not the display form.
		/// </summary>
		public override string ToString() {
            return ToDebugString();
        }

        /// <summary>
        /// Renders the value for messages. Hierarchy elements are joined with '|' and drawn without
        /// their own quotes, so a hierarchy of A and B gives 'A|B'. Item ids are never quoted, and
        /// a stage is appended after quoting, as in '5' [Stage: ...].
        /// </summary>
        public string ToDisplay(Quotes quotes = Quotes.WithQuotes) {
            string s;
            switch (_importValueType) {
                case ImportValueType.Empty:
                    s = "<Empty>";
                    break;
                case ImportValueType.Hierarchy:
                    s = string.Join( "|", Hierarchy.Select( iv => iv.ToDisplay(Quotes.WithoutQuotes) ) );
                    break;
                case ImportValueType.ParentId:
                    s = $"{ParentId}";
                    break;
                case ImportValueType.Item:
                    s = $"{Item}";
                    break;
                case ImportValueType.Binary:
                    s = Binary.ToDisplay();
                    break;

                case ImportValueType.String:
                case ImportValueType.Number:
                case ImportValueType.Date:
                case ImportValueType.Boolean:
                    // A null result from ValueUtil.ToDisplay becomes an empty string, which prints
                    // as '' when quoted.
                    s = ValueUtil.ToDisplay(Default) ?? "";
                    break;
                default:
                    throw new Exception($"Unknown {nameof(ImportValueType)} '{_importValueType}'");
            }

            if (quotes == Quotes.WithQuotes && _importValueType != ImportValueType.Item) {
                s = "'" + s + "'";
            }

            if (IsStaged) {
                s = $"{s} [Stage: {Stage}]";
            }
            return s; 
        }

        /// <summary>
        /// Null-tolerant form of ToDisplay for callers holding a value that may be null.
        /// </summary>
        public static string ToDisplayNullable(ImportValue importValue, string displayIfNull = "<Null>", Quotes quotes = Quotes.WithQuotes) =>
            importValue == null ? displayIfNull : importValue.ToDisplay(quotes);

		/// <summary>
		/// Unlike ToDisplay it names the kind: a FullPath hierarchy of A and B gives Hierarchical
		/// [FULL, 2]: 'A', 'B', and ids carry the prefix ItemId: or ParentId:.
		/// </summary>
		public string ToDebugString() {
            string s = $"{nameof(_importValueType)} '{_importValueType}'";
            switch (_importValueType) {
                case ImportValueType.Empty:
                    s = "<Empty>";
                    break;
                case ImportValueType.Hierarchy:
                    s = $"Hierarchical [{getHierarchyBehaviorDesignator()}, {Hierarchy.Count}]: " +
                        $"{string.Join(", ", Hierarchy.Select(iv => iv.ToDebugString()))}";
                    break;
                case ImportValueType.ParentId:
                    s = $"ParentId: {ParentId}";
                    break;
                case ImportValueType.Item:
                    s = $"ItemId: {Item}";
                    break;
                case ImportValueType.Binary:
                    s = $"'{Binary}'";
                    break;
                case ImportValueType.String:
                case ImportValueType.Number:
                case ImportValueType.Date:
                case ImportValueType.Boolean:
                    s = "'" + ValueUtil.ToDisplay(Default) + "'";
                    break;

                default:
                    throw new Exception($"Unknown {nameof(ImportValueType)} '{_importValueType}'");
            }
            if (IsStaged) {
                s = $"{s} [Stage: {Stage}]";
            }

            return s;
        }

		/// <summary>
		/// Maps the behavior to the short code used in ToDebugString; it reads HierarchyBehavior,
		/// so it must be called only on hierarchical values.
		/// </summary>
		private string getHierarchyBehaviorDesignator() {
			string hierarchyBehaviorDesignator;
			switch (HierarchyBehavior) {
				case HierarchyBehavior.Indetermined:
					hierarchyBehaviorDesignator = "INDET";
					break;
				case HierarchyBehavior.FullPath:
					hierarchyBehaviorDesignator = "FULL";
					break;
				case HierarchyBehavior.SinglePathElement:
					hierarchyBehaviorDesignator = "SINGLE";
					break;
                default:
                    throw new Exception($"Unknown {nameof(HierarchyBehavior)} '{HierarchyBehavior}'");
            }
			return hierarchyBehaviorDesignator;
		}

		/// <summary>
		/// Produces the plain, unquoted text of the value. Number uses the invariant culture, so
		/// 1.5 prints as 1.5 in every locale, and dates print as year-month-day with no time.
		/// Boolean, Hierarchy and Empty values throw.
		/// </summary>
		public string AsPqlString {
            get {
                // Item and ParentId are excluded because Default throws for them. For Hierarchy
                // and Empty, the read of Default here throws first, so those fail with Default's
                // message.
                if(_importValueType != ImportValueType.Item && _importValueType != ImportValueType.ParentId && Default == null) {
                    throw new Exception("Trying to output a null-value by calling method AsPqlString");
                }
                string s;
                switch (_importValueType) {
                    case ImportValueType.Boolean:
                    case ImportValueType.Hierarchy:
                    case ImportValueType.Empty:
                        throw new Exception($"{nameof(ImportValueType)} '{_importValueType}' cannot be output as a PqlString");
                    case ImportValueType.Binary:
                        s = Binary.BinaryId.Value.ToString();
                        break;
                    case ImportValueType.Number:
                        s = Number.ToString(CultureInfo.InvariantCulture);
                        break;
                    case ImportValueType.Date:
                        s = Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                        break;
                    case ImportValueType.String:
                        s = String;
                        break;
                    case ImportValueType.Item:
                        s = Item.ToString();
                        break;
                    case ImportValueType.ParentId:
                        s = ParentId.ToString();
                        break;
                    default:
                        throw new Exception($"Unknown {nameof(ImportValueType)} '{_importValueType}'");
                }
                return s;
            }
        }

        #endregion ToString

        #region RowId

        /// <summary>
        /// Row ids exist only for non-hierarchical values, and the getter also throws until
        /// SetRowItemAndParentId has set them.
        /// </summary>
        public int RowItemId {
            get {
                throwIfHierarchical(nameof(RowItemId));
                throwIfNull(nameof(RowItemId), _rowItemId);
                return (int)_rowItemId;
            }
            // Private so that both ids are always written together through SetRowItemAndParentId.
            private set {
                throwIfHierarchical(nameof(RowItemId));
                _rowItemId = value;
            }
        }

        public int RowParentItemId {
            get {
                throwIfHierarchical(nameof(RowParentItemId));
                throwIfNull(nameof(RowParentItemId), _rowParentId);
                return (int)_rowParentId;
            }
            private set {
                throwIfHierarchical(nameof(RowParentItemId));
                _rowParentId = value;
            }
        }

        /// <summary>
        /// A hierarchical value has no row ids of its own, so this reads them from its last
        /// element, which must already have them set. An empty hierarchy makes Last throw
        /// InvalidOperationException.
        /// </summary>
        public int HierarchicalLeafRowItemId {
            get {
                throwIfNotHierarchical(nameof(HierarchicalLeafRowItemId));
                return Hierarchy.Last().RowItemId;
            }
        }

        /// <summary>
        /// Sets both row ids. On a hierarchical value the first setter throws before anything is
        /// stored.
        /// </summary>
        public void SetRowItemAndParentId(int rowItemId, int rowParentId) {
            RowItemId = rowItemId;
            RowParentItemId = rowParentId;
        }

        #endregion RowId

        #region Code validation

        /// <summary>
        /// Shared guard for the typed getters; the message names both the requested type and the
        /// actual type.
        /// </summary>
        private void checkImportValueType( ImportValueType checkImportValueType) {
            if(_importValueType != checkImportValueType) {
                throw new Exception($"Not allowed to get {checkImportValueType} from an {nameof(ImportValue)} that is {_importValueType}");
            }
        }

        /// <summary>
        /// Sets the tag before the null check so that the exception reports the intended type.
        /// Constructors rely on it throwing on null before they cast.
        /// </summary>
        private void setImportValueType<T>(T? nullable, ImportValueType importValueType) where T : struct {
            _importValueType = importValueType;
            if(nullable == null) {
                throwExceptionSinceNull(importValueType);
            }
        }

		private void throwIfHierarchical(string propertyName) {
			if (IsHierarchical) {
				throw new Exception("Can't access " + propertyName + " for hierarchical ImportValue");
			}
		}

		private void throwIfNotHierarchical(string propertyName) {
			if (!IsHierarchical) {
				throw new Exception("Can't access " + propertyName + " for a non-hierarchical ImportValue");
			}
		}

        private void throwIfNull(string propertyName, int? itemId) {
            if (itemId == null) {
                throw new Exception("Trying to access " + propertyName + " on ImportValue which is null");
            }
        }

        /// <summary>
        /// Always throws. The String case mentions empty strings because that constructor rejects
        /// both null and empty.
        /// </summary>
        private static void throwExceptionSinceNull(ImportValueType importValueType) {
            if(importValueType == ImportValueType.String) {
                throw new Exception($"Tried to create {nameof(ImportValue)} of {nameof(ImportValueType)} '{importValueType}' with a null-value or an empty string");
            }
            throw new Exception($"Tried to create {nameof(ImportValue)} of {nameof(ImportValueType)} '{importValueType}' with a null-value");
        }

        #endregion Code validation
    }
}
