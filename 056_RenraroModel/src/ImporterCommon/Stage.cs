/*
 * Describes the stage an ImportValue can be attached to: empty, by id, by value, or by both, fixed
 * by whichever constructor is chosen. Id and Value are guarded by that kind, and a stage built
 * with both answers to both. All equality and hashing go through one shared StageEqualityComparer,
 * so Equals and GetHashCode stay consistent.
 */
using System;
using System.Collections.Generic;

namespace Renraro.Model.ImporterCommon {
	public class Stage : IEquatable<Stage> {
		/// <summary>
		/// Creates a new Empty instance on every read.
		/// </summary>
		public static Stage Empty => new Stage();

        private static StageEqualityComparer _stageEqualityComparer = new StageEqualityComparer();

        private readonly StageKind _stageKind;
		private readonly int? _id;
		private readonly string _value;

		private Stage() {
            _stageKind = StageKind.Empty;
        }

		public Stage(int id) {
            _stageKind = StageKind.ById;
            _id = id;
		}

		public Stage(string value) {
            _stageKind = StageKind.ByValue;
            _value = value; 
		}

		public Stage(int id, string value) {
            _stageKind = StageKind.BothByIdAndValue;
            _id = id;
            _value = value;
		}

		public StageKind StageKind => _stageKind;

        public int Id {
			get {
                throwIfNotById();
				return (int)_id;
			}
		}

		public string Value {
			get {
                throwIfNotByValue();
				return _value;
			}
		}

		/// <summary>
		/// Examples: Stage(7, "X") gives X (id: 7), a by-value stage holding an empty string gives
		/// &lt;empty&gt;, and Stage.Empty gives &lt;Empty&gt;.
		/// </summary>
		public override string ToString() {
            List<string> list = new List<string>();
            if (IsEmpty) {
                list.Add("<Empty>");
            } else {
                if (IsByValue) {
                    list.Add(string.IsNullOrEmpty(_value) ? "<empty>" : (_value ?? ""));
                }
                if (IsById) {
                    list.Add($"(id: {_id})"); 
                }
            }
            return string.Join(" ", list);
        }

        /// <summary>
        /// When both id and value are set, the id wins. An Empty stage yields null here because
        /// _value is never assigned.
        /// </summary>
        public string AsPqlString =>
            IsById
                ? _id.ToString() 
                : _value;

        public bool IsById => _stageKind == StageKind.ById || _stageKind == StageKind.BothByIdAndValue;

        public bool IsByValue => _stageKind == StageKind.ByValue || _stageKind == StageKind.BothByIdAndValue;

		public bool IsEmpty => _stageKind == StageKind.Empty;

		private void throwIfNotById() {
			if (!IsById) {
				throw new Exception("Can't access Stage.Id since Stage is by Value");
			}
		}

		private void throwIfNotByValue() {
			if (!IsByValue) {
				throw new Exception("Can't access Stage.Value, since Stage is by id");
			}
		}

        public static bool Equals(Stage x, Stage y) =>
            _stageEqualityComparer.Equals(x, y);

        public override int GetHashCode() => _stageEqualityComparer.GetHashCode(this);

        /// <summary>
        /// Binds to the static Equals above, so instance and static equality share the comparer.
        /// </summary>
        public bool Equals(Stage other) => 
            Equals(this, other);

        public override bool Equals(object other) => 
            other is Stage && Equals((Stage)other);

        /// <summary>
        /// Gives a printable object even for a stage that was never assigned, which shows as
        /// &lt;Unassigned&gt;.
        /// </summary>
        public static object OutputStage(Stage stage) => stage == null ? "<Unassigned>" : (object)stage.ToString();
    }
}
