/*
 * Binary operator that expects an object on the left and a native function on the right. It reads
 * a named property of the function, requires that property to be an object, creates a new object
 * in the runtime's global scope with it as prototype and the function as constructor, and stores
 * the new object on the left operand under the same property name.
 */
using System.Runtime.CompilerServices;

  internal sealed class ExtendsExpression : OperatorBase
  {
    public ExtendsExpression()
    {
    }

    public override string ToString() => StringTable.Get(1990507001);

    [SpecialName]
    public override OperatorKind Category() => OperatorKind.Extends;

    public override ScriptValue Evaluate(EvalContext theParser)
    {
      ScriptValue left;
      ScriptValue right;
      // Any non-null result from popping operands or reading the property is an error value and is
      // returned at once; a wrong operand or property type raises one shared error message.
      ScriptValue result = theParser.PopOperands(out left, out right);
      if (result != null)
        return result;
      ScriptValue.JsObject target = left as ScriptValue.JsObject;
      if (target == null)
        return theParser.RaiseError(false, StringTable.Get(1990506511));
      ScriptValue.NativeFunction constructor = right as ScriptValue.NativeFunction;
      if (constructor == null)
        return theParser.RaiseError(false, StringTable.Get(1990506511));
      ScriptValue value;
      ScriptValue.JsObject holder;
      result = constructor.GetProperty(theParser, (ScriptValue.JsObject) constructor, StringTable.Get(1990522489), out value, out holder);
      if (result != null)
        return result;
      ScriptValue.JsObject prototype = value as ScriptValue.JsObject;
      if (prototype == null)
        return theParser.RaiseError(false, StringTable.Get(1990506511));
      ScriptValue.JsObject created = ScriptValue.JsObject.Create(theParser.GetRuntime().GetGlobal(), prototype, constructor);
      return target.SetProperty(theParser, StringTable.Get(1990522489), (ScriptValue) created);
    }
  }
