/*
 * Accumulates drawing statements, each an array of operands followed by one or more operator
 * tokens taken from the Operators table, and renders them as text. Every public method other than
 * GetCount, ToString, Clear and Append2 appends statements to the list; SetDashPattern appends two
 * and the rest one each. ToString joins the parts of a statement with single spaces and statements
 * with a resolved separator, so list order is output order.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed partial class PathBuilder {
    public readonly TokenTable Operators;

    public readonly FlagValue Colors;

    /// <summary>
    /// Every statement has at least one element, which ToString relies on when it reads
    /// statement[0].
    /// </summary>
    private List<BaseResource[]> Statements;

    public PathBuilder(TokenTable operators, FlagValue colors) {
        Operators = operators;
        Colors = colors;
        Statements = new List<BaseResource[]>();
    }

    /// <summary>
    /// Counts statements, not tokens; SetDashPattern raises it by two.
    /// </summary>
    public int GetCount() {
        return Statements.Count;
    }

    public override string ToString() {
        var builder = new StringBuilder();
        for (var index = 0; index < Statements.Count; index++) {
            var statement = Statements[index];
            // The separator goes between statements only, never before the first.
            if (builder.Length > 0) {
                builder.Append(ManifestStrings.ResolveString(-42045813));
            }

            builder.Append(statement[0]);
            for (var part = 1; part < statement.Length; part++) {
                builder.Append(' ').Append(statement[part]);
            }
        }

        return builder.ToString();
    }

    public void Clear() {
        Statements.Clear();
    }

    public void Append2(PathBuilder other) {
        // AddRange copies the array references, so both builders then share the same statement
        // arrays; other itself is not changed.
        Statements.AddRange(other.Statements);
    }

    public void AppendText(string text) {
        // Trims trailing whitespace, so "ab  " becomes "ab". An all-whitespace string keeps its
        // first character, since the loop cannot go below index 0 and end + 1 characters are kept:
        // "   " becomes " ". An empty string is stored as is, and null throws on Length.
        var end = text.Length;
        if (end > 0) {
            string current;
            int last;
            do {
                current = text;
                last = end - 1;
                end = last;
            } while (char.IsWhiteSpace(current, last) && end > 0);

            text = text.Substring(0, end + 1);
        }

        var statement = new BaseResource[] {new StringValue(text)};
        Statements.Add(statement);
    }

    public void AddClosePath() {
        var statement = new BaseResource[] {Operators.Token1};
        Statements.Add(statement);
    }

    public void AddFillOperator() {
        var statement = new BaseResource[] {Operators.Token2};
        Statements.Add(statement);
    }

    public void AppendRectangle(AffineMatrix3 matrix) {
        // Matrix components go out in M11, M12, M21, M22, OffsetX, OffsetY order before the
        // operator.
        var statement = new BaseResource[] {
            new NumericValue(matrix.M11),
            new NumericValue(matrix.M12),
            new NumericValue(matrix.M21),
            new NumericValue(matrix.M22),
            new NumericValue(matrix.OffsetX),
            new NumericValue(matrix.OffsetY),
            Operators.Token3
        };
        Statements.Add(statement);
    }

    public void SetFillColor(SymbolReference symbol) {
        var statement = new BaseResource[] {symbol, Operators.Token4};
        Statements.Add(statement);
    }

    public void SetStrokeColor(SymbolReference symbol) {
        var statement = new BaseResource[] {symbol, Operators.Token5};
        Statements.Add(statement);
    }

    public void EndPath() {
        var statement = new BaseResource[] {Operators.Token7};
        Statements.Add(statement);
    }

    public void LineTo(double x, double y) {
        var statement = new BaseResource[] {new NumericValue(x), new NumericValue(y), Operators.Token8};
        Statements.Add(statement);
    }

    public void MoveTo(double x, double y) {
        var statement = new BaseResource[] {new NumericValue(x), new NumericValue(y), Operators.Token9};
        Statements.Add(statement);
    }

    public void CurveTo(double x1, double y1, double x2, double y2, double x3, double y3) {
        var statement = new BaseResource[] {
            new NumericValue(x1),
            new NumericValue(y1),
            new NumericValue(x2),
            new NumericValue(y2),
            new NumericValue(x3),
            new NumericValue(y3),
            Operators.Token10
        };
        Statements.Add(statement);
    }

    public void AppendBox(Rectangle2 rect) {
        // Box operands are X, Y, Width and Height in that order.
        var statement = new BaseResource[] {new NumericValue(rect.X), new NumericValue(rect.Y), new NumericValue(rect.Width), new NumericValue(rect.Height), Operators.Token11};
        Statements.Add(statement);
    }

    public void StrokeClosed() {
        // Two operator tokens sit in one statement, so they are joined by a space and GetCount
        // rises by one.
        var statement = new BaseResource[] {Operators.Token12, Operators.Token6};
        Statements.Add(statement);
    }

    public void FillClosed() {
        var statement = new BaseResource[] {Operators.Token13, Operators.Token6};
        Statements.Add(statement);
    }

    public void Save() {
        var statement = new BaseResource[] {Operators.Token14};
        Statements.Add(statement);
    }

    public void Restore() {
        var statement = new BaseResource[] {Operators.Token15};
        Statements.Add(statement);
    }

    public void Clip() {
        var statement = new BaseResource[] {Operators.Token16};
        Statements.Add(statement);
    }

    public void CloseSubpath() {
        var statement = new BaseResource[] {Operators.Token17};
        Statements.Add(statement);
    }

    public void SetLineWidth(double width) {
        var statement = new BaseResource[] {new NumericValue(width), Operators.Token18};
        Statements.Add(statement);
    }

    public void SetMiterLimit(double limit) {
        var statement = new BaseResource[] {new NumericValue(limit), Operators.Token19};
        Statements.Add(statement);
    }

    public void SetFillRgb(Color32 color) {
        // Each channel byte is divided by 255, giving values from 0 to 1; 51 becomes 0.2.
        var statement = new BaseResource[] {new NumericValue(color.G/255.0), new NumericValue(color.B/255.0), new NumericValue(color.A/255.0), Operators.Token20};
        Statements.Add(statement);
    }

    public void SetStrokeRgb(Color32 color) {
        var statement = new BaseResource[] {new NumericValue(color.G/255.0), new NumericValue(color.B/255.0), new NumericValue(color.A/255.0), Operators.Token21};
        Statements.Add(statement);
    }

    public void BeginFillText(SymbolReference symbol) {
        // Four parts in one statement: two operators, the symbol, then the same text fill operator
        // SetTextFill uses.
        var statement = new BaseResource[] {Operators.Token33, Operators.Token22, symbol, Operators.Token24};
        Statements.Add(statement);
    }

    public void BeginStrokeText(SymbolReference symbol) {
        var statement = new BaseResource[] {Operators.Token33, Operators.Token23, symbol, Operators.Token25};
        Statements.Add(statement);
    }

    public void SetTextFill(SymbolReference symbol) {
        var statement = new BaseResource[] {symbol, Operators.Token24};
        Statements.Add(statement);
    }

    public void SetTextStroke(SymbolReference symbol) {
        var statement = new BaseResource[] {symbol, Operators.Token25};
        Statements.Add(statement);
    }

    public void SetDashLength(double length) {
        // Negative lengths are clamped to 0.
        var statement = new BaseResource[] {new NumericValue(length >= 0.0 ? length : 0.0), Operators.Token26};
        Statements.Add(statement);
    }

    public void SetDashMinimum(double minimum) {
        // Values below 1e-4, including zero and negatives, are raised to 1e-4.
        if (minimum < 1.0E-4) {
            minimum = 1.0E-4;
        }

        var statement = new BaseResource[] {new NumericValue(minimum), Operators.Token27};
        Statements.Add(statement);
    }

    public void SetLineCap(BlendMode mode) {
        int value;
        // Square maps to 2, Round to 1, and every other mode to 0.
        if (mode == BlendMode.Square) {
            value = 2;
        } else if (mode == BlendMode.Round) {
            value = 1;
        } else {
            value = 0;
        }

        var statement = new BaseResource[] {new NumericValue(value), Operators.Token28};
        Statements.Add(statement);
    }

    public void SetLineJoin(AlignmentKind kind) {
        int value;
        // Bevel maps to 2, Round to 1, and every other kind to 0.
        if (kind == AlignmentKind.Bevel) {
            value = 2;
        } else if (kind == AlignmentKind.Round) {
            value = 1;
        } else {
            value = 0;
        }

        var statement = new BaseResource[] {new NumericValue(value), Operators.Token29};
        Statements.Add(statement);
    }

    public void SetDashPattern(SymbolReference pattern, double phase) {
        var begin = new BaseResource[] {Operators.Token30};
        var dash = new BaseResource[] {pattern, new NumericValue(phase), Operators.Token32};
        // The leading statement is added before the pattern and phase statement, as two separate
        // entries.
        Statements.Add(begin);
        Statements.Add(dash);
    }

    public void Reset() {
        var statement = new BaseResource[] {Operators.Token31};
        Statements.Add(statement);
    }
}
