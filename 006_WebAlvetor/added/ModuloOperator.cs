internal sealed class ModuloOperator : Operation {
    public ModuloOperator() {
    }
    public override OperatorKind Kind() {
        return OperatorKind.Modulo;
    }
    public override Expression2 Accept(Evaluator2 a) {
        Expression2 b;Expression2 c;Expression2 d=a.PopTwo(out b,out c);if(d!=null)return a.NullToUndefined(d);double e;d=b.ToNumber(a,out e);if(d!=null)return a.NullToUndefined(d);double f;d=c.ToNumber(a,out f);if(d!=null)return a.NullToUndefined(d);return a.PushNumber(e%f);
    }
}
