/*
 * Content block that holds a content stream and the list of operators to run against it, and takes
 * its context from the stream. The list is stored as given, not copied.
 */
using System.Collections.Generic;

internal sealed class ScriptBlock
    : ContentBlockBase {
    public List<OperatorBase> Statements;
              public ScriptBlock(ContentStream2 stream, List<OperatorBase> statements) {
        Stream = stream;
        Statements = statements; }


    [System.Runtime.CompilerServices.SpecialName]
    public override ImageSource Context() {
        return Stream.Context(); } }
