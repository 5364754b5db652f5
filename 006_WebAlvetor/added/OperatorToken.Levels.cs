partial struct OperatorToken
{
    public static bool IsForced(ActionKind kind) { return IsOperator(kind); }

    public static bool IsReplaced(ActionKind kind) { return IsUnary(kind); }

    public static bool IsMixed(ActionKind kind) { return IsUnaryVariant(kind); }

    public static bool IsUnrecognized(ActionKind kind) { return IsBinary(kind); }

    public static bool IsHidden(ActionKind kind) { return IsTernary(kind); }

    public static bool IsPrimaryA(ActionKind kind) { return IsBinaryVariant(kind); }

    public static bool IsPrimaryB(ActionKind kind) { return IsTernaryVariant(kind); }

    public static bool IsSecondaryA(ActionKind kind) { return IsBinaryStrict(kind); }

    public static bool IsSecondaryB(ActionKind kind) { return IsTernaryStrict(kind); }
}
