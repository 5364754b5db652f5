/*
 * Abstract base of four push operations, all reporting OperatorKind.Push; the subclasses differ in
 * what they hold and in how Accept evaluates. Lists of values and single values are evaluated
 * through the evaluator, while names and a register yield a quoted error from it. AppendList is
 * shared by the list forms' ToString.
 */
using System;
using System.Collections.Generic;
using System.Text;

abstract class PushAction:Operation {
	protected PushAction () {
		
	}
	public override OperatorKind Kind () {
		return OperatorKind.Push;
	}
	/// <summary>
	/// An empty list appends nothing. Otherwise the items are joined with the resolved separator,
	/// each using its own ToString.
	/// </summary>
	void AppendList (StringBuilder builder_, List<RegisterOperandBase> items_) {
		if (items_.Count <= 0) return;
		builder_.Append (items_[0]);
		for (int index_ = 1; index_ < items_.Count; ++index_) builder_.Append (ManifestStrings.ResolveString (-42041696)).Append (items_[index_]);
	}
	internal sealed class PushValuesAction:PushAction {
		public PushValuesAction () {
			
		}
		public override string ToString () {
			StringBuilder builder_ = new StringBuilder (ManifestStrings.ResolveString (-42059016));
			builder_.Append (' ');
			AppendList (builder_, Values);
			return builder_.ToString ();
		}
		/// <summary>
		/// Each value is first tried through EvaluateRegister, and when that returns null its out
		/// value is pushed. The loop returns the first result that is not the null value. For
		/// example, if the second value gives an error, the third is never evaluated. If every
		/// result is the null value, the method returns null.
		/// </summary>
		public override Expression2 Accept (Evaluator2 evaluator_) {
			for (int index_ = 0, count_ = Values.Count; index_ < count_; ++index_) {
				Expression2 value_;
				Expression2 result_ = Values[index_].EvaluateRegister (evaluator_, out value_) ?? evaluator_.PushOrNull (value_);
				if (!evaluator_.IsNullValue (result_)) return result_;
			}
			return null;
		}
		public List<RegisterOperandBase> Values;
	}
	internal sealed class PushNamesAction:PushAction {
		public PushNamesAction () {
			
		}
		public override string ToString () {
			StringBuilder builder_ = new StringBuilder (ManifestStrings.ResolveString (-42059016));
			builder_.Append (' ');
			AppendList (builder_, Names);
			return builder_.ToString ();
		}
		/// <summary>
		/// The names are not evaluated; the result is always a quoted error with the flag false.
		/// </summary>
		public override Expression2 Accept (Evaluator2 evaluator_) {
			return evaluator_.CreateQuotedError (false, ManifestStrings.ResolveString (-42059016));
		}
		public List<RegisterOperandBase> Names;
	}
	internal sealed class PushRegisterAction:PushAction {
		public PushRegisterAction () {
			
		}
		public override string ToString () {
			return ManifestStrings.ResolveString (-42059017) + Register.ToString ();
		}
		/// <summary>
		/// The same error as PushNamesAction, but with the flag true.
		/// </summary>
		public override Expression2 Accept (Evaluator2 evaluator_) {
			return evaluator_.CreateQuotedError (true, ManifestStrings.ResolveString (-42059016));
		}
		public RegisterOperandBase.UnknownRegisterOperand Register;
	}
	internal sealed class PushValueAction:PushAction {
		public PushValueAction () {
			
		}
		public override string ToString () {
			return ManifestStrings.ResolveString (-42059017) + Value.ToString ();
		}
		/// <summary>
		/// Single-value form of PushValuesAction's loop; the result is returned even when it is the
		/// null value.
		/// </summary>
		public override Expression2 Accept (Evaluator2 evaluator_) {
			Expression2 value_;
			return Value.EvaluateRegister (evaluator_, out value_) ?? evaluator_.PushOrNull (value_);
		}
		public RegisterOperandBase Value;
	}
}
