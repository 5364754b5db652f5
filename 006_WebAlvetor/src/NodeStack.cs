/*
 * Builds a tree of ElementGroup nodes while tracking, for each open scope, how many nodes,
 * attributes and sub-attributes it pushed and which name is current. BeginScope opens a level by
 * pushing zero counters and a copy of the enclosing name. The Push methods add to shared stacks
 * and bump the innermost counter, and EndScope pops exactly that many entries from each stack.
 * Finish closes the last scope and returns the bottom node, which is the tree root. A scope must
 * be open before any Push call.
 */
using System;
using System.Collections.Generic;

internal sealed class NodeStack {

    /// <summary>
    /// Set by Finish so that a later EndScope returns null without popping; BeginScope clears it.
    /// </summary>
    private bool ended;
    private Stack<ElementGroup> stack = new Stack<ElementGroup>();
    /// <summary>
    /// Holds one counter per open scope, kept in step with shaderCount, entryShaderCount and
    /// conditionStack; the top counts the nodes pushed in the innermost scope.
    /// </summary>
    private Stack<int> entryCount = new Stack<int>();
    private Stack<XmlElementSerializer> shaderStack = new Stack<XmlElementSerializer>();
    private Stack<int> shaderCount = new Stack<int>();
    private Stack<XmlElementSerializer> entryShaderStack = new Stack<XmlElementSerializer>();
    private Stack<int> entryShaderCount = new Stack<int>();
    private Stack<string> conditionStack = new Stack<string>();

    public NodeStack() {
    }

    /// <summary>
    /// EndScope pops the innermost scope, and the loop then drains the remaining nodes, keeping the
    /// last one popped, which is the first one pushed and so the root. The result is null if no
    /// node was pushed. An open scope is needed unless ended is already set, since Stack.Pop throws
    /// on an empty stack.
    /// </summary>
    public ElementGroup Finish() {
        this.EndScope();
        this.ended = true;

        ElementGroup res = null;
        while (this.stack.Count > 0)
            res = this.stack.Pop();

        this.shaderStack.Clear();
        this.shaderCount.Clear();
        this.entryCount.Clear();
        this.entryShaderCount.Clear();
        this.conditionStack.Clear();

        return res;
    }

    public void BeginScope() {
        this.ended = false;

        this.shaderCount.Push(0);
        this.entryShaderCount.Push(0);
        this.entryCount.Push(0);

        // A new scope inherits the enclosing name, so SetName inside it changes only its own
        // entry, which EndScope later pops.
        if (this.conditionStack.Count > 0)
            this.conditionStack.Push(this.conditionStack.Peek());
        else
            this.conditionStack.Push(null);
    }

    public ElementGroup EndScope() {
        if (this.ended) return null;

        int totalCount;
        for (totalCount = this.shaderCount.Pop(); totalCount > 0; totalCount--)
            this.shaderStack.Pop();

        int entryStackPopCount;
        for (entryStackPopCount = this.entryShaderCount.Pop(); entryStackPopCount > 0; entryStackPopCount--)
            this.entryShaderStack.Pop();

        ElementGroup last = null;
        // Pops only the nodes pushed in this scope; last ends up as the earliest of them.
        for (int conditionListItemPopCount = this.entryCount.Pop(); conditionListItemPopCount > 0; conditionListItemPopCount--)
            last = this.stack.Pop();

        this.conditionStack.Pop();

        // The first node is returned only when the closed scope emptied the node stack, that is
        // when the outermost scope ends; inner scopes return null.
        if (this.stack.Count != 0) return null;

        return last;
    }

    /// <summary>
    /// The new node becomes a child of the current top node, if there is one, and then becomes the
    /// top itself. Consecutive pushes therefore nest: pushing A, B and C in one scope makes B a
    /// child of A and C a child of B, not three siblings. Throws when no scope is open.
    /// </summary>
    public void PushNode(ElementGroup item) {
        if (this.entryCount.Count > 0) {
            if (this.stack.Count > 0)
                this.stack.Peek().GetChildren().Add(item);

            this.stack.Push(item);

            int entryLevelCount = this.entryCount.Pop();
            this.entryCount.Push(++entryLevelCount);
        } else {
            throw new InvalidOperationException(ValidationMessages.StackEnded);
        }
    }

    public void PushAttribute(XmlElementSerializer shader) {
        if (this.shaderCount.Count > 0) {
            this.shaderStack.Push(shader);
            int shaderLevelCount = this.shaderCount.Pop();
            this.shaderCount.Push(++shaderLevelCount);
        } else {
            throw new InvalidOperationException(ValidationMessages.StackEnded);
        }
    }

    public void PushSubAttribute(XmlElementSerializer shader) {
        if (this.entryShaderCount.Count > 0) {
            this.entryShaderStack.Push(shader);
            int entryShaderLevelCount = this.entryShaderCount.Pop();
            this.entryShaderCount.Push(++entryShaderLevelCount);
        } else {
            throw new InvalidOperationException(ValidationMessages.StackEnded);
        }
    }

    public ElementGroup CurrentNode() {
        if (this.stack.Count <= 0) return null;
        return this.stack.Peek();
    }

    public XmlElementSerializer CurrentAttribute() {
        // When the stack is empty, each call builds a new serializer from Color32.Black() rather
        // than returning a stored one, so changes made to it are not kept.
        if (this.shaderStack.Count <= 0)
            return new XmlElementSerializer(Color32.Black());

        return this.shaderStack.Peek();
    }

    public XmlElementSerializer CurrentSubAttribute() {
        if (this.entryShaderStack.Count <= 0)
            return new XmlElementSerializer(Color32.Black());

        return this.entryShaderStack.Peek();
    }

    public string CurrentName() {
        if (this.conditionStack.Count <= 0)
            return null;

        return this.conditionStack.Peek();
    }

    /// <summary>
    /// Replaces the innermost name instead of stacking a new one; with an empty stack it pushes the
    /// first entry.
    /// </summary>
    public void SetName(string text) {
        if (this.conditionStack.Count > 0)
            this.conditionStack.Pop();

        this.conditionStack.Push(text);
    }
}
