// ScriptObject's property lookup and store under the names their callers use (GetProperty/FindProperty, SetProperty).
internal abstract partial class Expression2
{
    internal partial class ScriptObject
    {
        public Expression2 GetProperty(Evaluator2 context, Expression2.ScriptObject thisObject, string name, out Expression2 value, out Expression2.ScriptObject holder) { return GetValue(context, thisObject, name, out value, out holder); }
        public Expression2 GetProperty(Evaluator2 context, Expression2.ScriptObject thisObject, string name, Expression2.ScriptObject stopAt, out Expression2 value, out Expression2.ScriptObject holder) { return GetValue(context, thisObject, name, stopAt, out value, out holder); }
        public Expression2 FindProperty(Evaluator2 context, Expression2.ScriptObject thisObject, string name, out Expression2 value, out Expression2.ScriptObject holder) { return GetValue(context, thisObject, name, out value, out holder); }
        public Expression2 SetProperty(Evaluator2 context, uint index, Expression2 value) { return SetValue(context, index, value); }
        public Expression2 SetProperty(Evaluator2 context, uint index, string name, Expression2 value) { return SetValue(context, index, name, value); }
        public Expression2 SetProperty(Evaluator2 context, uint index, string name, Expression2.ScriptObject stopAt, Expression2 value) { return SetValue(context, index, name, stopAt, value); }
        public Expression2 SetProperty(Evaluator2 context, string name, uint number) { return SetValue(context, name, number); }
        public Expression2 SetProperty(Evaluator2 context, string name, Expression2 value) { return SetValue(context, name, value); }
        public Expression2 SetProperty(Evaluator2 context, string name, Expression2.ScriptObject stopAt, Expression2 value) { return SetValue(context, name, stopAt, value); }
        // The same lookup read as GetPropertyValue/GetIndexedSlot/ProvideOnSelf (5 arguments) and FindSlot (with stopAt: the
        // scope's GetValue override hands its own arguments on to Parent.FindSlot), FindMember read as FindEvaluator (the
        // scope's FindMember override hands its own arguments on to Parent.FindEvaluator); the store of a name read as
        // epl/AssignMember (NameScope assigns in the scope that already has the property, ElementBinding.ApplyTarget)
        // = SetValue, and as __nef81cf48777e06daba2d2912 (NameScope.PutValue: the cached scope or root takes the store,
        // after an in-place assignment with a null value, which Declare's own note says leaves the name unchanged) = Declare.
        public Expression2 GetPropertyValue(Evaluator2 context, Expression2.ScriptObject thisObject, string name, out Expression2 value, out Expression2.ScriptObject holder) { return GetValue(context, thisObject, name, out value, out holder); }
        public Expression2 GetIndexedSlot(Evaluator2 context, Expression2.ScriptObject thisObject, string name, out Expression2 value, out Expression2.ScriptObject holder) { return GetValue(context, thisObject, name, out value, out holder); }
        public Expression2 ProvideOnSelf(Evaluator2 context, Expression2.ScriptObject thisObject, string name, out Expression2 value, out Expression2.ScriptObject holder) { return GetValue(context, thisObject, name, out value, out holder); }
        public Expression2 FindSlot(Evaluator2 context, Expression2.ScriptObject thisObject, string name, Expression2.ScriptObject stopAt, out Expression2 value, out Expression2.ScriptObject holder) { return GetValue(context, thisObject, name, stopAt, out value, out holder); }
        internal Evaluator FindEvaluator(Expression2.ScriptObject thisObject, string name, out Expression2.ScriptObject target, out Expression2.ScriptObject holder) { return FindMember(thisObject, name, out target, out holder); }
        public Expression2 epl(Evaluator2 context, string name, Expression2 value) { return SetValue(context, name, value); }
        public Expression2 AssignMember(Evaluator2 context, string name, Expression2 value) { return SetValue(context, name, value); }
        public Expression2 __nef81cf48777e06daba2d2912(Evaluator2 context, string name, Expression2 value) { return Declare(context, name, value); }
        // The function template's and arguments object's own reads/stores under further names: LookupValue (5 arguments,
        // FunctionTemplate.ResolveFieldReference beside ResolveField = GetOwnValue) = GetValue; PutValue (SetField stores a
        // field by name) and SetPropertyValue (ArgumentsObject.Declare assigns an existing name there where ScriptObject's
        // own Declare calls SetValue) = SetValue, by name or by index and name.
        public Expression2 LookupValue(Evaluator2 context, Expression2.ScriptObject thisObject, string name, out Expression2 value, out Expression2.ScriptObject holder) { return GetValue(context, thisObject, name, out value, out holder); }
        // Also read as LookupProperty (ArgumentsObject.Materialize reads its script-visible length) and as the 5-argument
        // GetMember (Evaluator2 walks a dotted path member by member): GetValue.
        public Expression2 LookupProperty(Evaluator2 context, Expression2.ScriptObject thisObject, string name, out Expression2 value, out Expression2.ScriptObject holder) { return GetValue(context, thisObject, name, out value, out holder); }
        public Expression2 GetMember(Evaluator2 context, Expression2.ScriptObject thisObject, string name, out Expression2 value, out Expression2.ScriptObject holder) { return GetValue(context, thisObject, name, out value, out holder); }
        public Expression2 PutValue(Evaluator2 context, string name, Expression2 value) { return SetValue(context, name, value); }
        public Expression2 PutValue(Evaluator2 context, uint index, string name, Expression2 value) { return SetValue(context, index, name, value); }
        public Expression2 SetPropertyValue(Evaluator2 context, string name, Expression2 value) { return SetValue(context, name, value); }
        public Expression2 SetPropertyValue(Evaluator2 context, uint index, string name, Expression2 value) { return SetValue(context, index, name, value); }
    }
}
