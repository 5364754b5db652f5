/*
 * Exposes System.Xml nodes to the script engine and holds a copyable set of drawing style values.
 * XmlElementObject routes attribute writes, checks and removals to the wrapped element's
 * XmlAttributeCollection. It matches names exactly first, then with the comparer from rad() when
 * that is not the ordinal one, and its AttributeEnumerator walks the collection as name/value
 * pairs. XmlFunctionLibrary registers named accessors and methods whose handlers take the receiver
 * from args.GetObject() and unwrap it to an XmlNode through ExtractNode. They then act on the live
 * DOM and wrap any resulting node in a fresh XmlNodeObject or XmlDocumentObject. RenderStyle
 * stores eleven plain fields that can be filled from a LayoutItem, read back through its interface
 * methods and copied wholesale by CopyFrom.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

internal abstract partial class ScriptValue : ExpressionBase {

    internal partial class XmlNodeObject : ScriptValue.JsObject, ScriptValue.IXmlNodeHolder {
        internal sealed partial class XmlElementObject : ScriptValue.JsObject {
            
            /// <summary>
            /// Writes value onto the wrapped XML element after converting it to a string through
            /// __n3a3c548661d9cb4e323a01d9; a conversion error is returned unchanged with nothing
            /// written, and success returns null. Lookup runs in three steps so an existing
            /// attribute is updated rather than duplicated: exact name through the collection
            /// indexer, then a scan with the comparer from rad(), then creation. For example, if
            /// rad() yields a case-insensitive comparer and the element holds Class, setting class
            /// updates Class instead of adding a second attribute.
            /// </summary>
            public override ScriptValue SetAttribute(EvalContext context, string name, ScriptValue.JsObject target, ScriptValue value) {
                ScriptValue error = value.__n3a3c548661d9cb4e323a01d9(context, out string text);
                if (error != null) {
                    return error;
                }
                // The XmlAttributeCollection indexer matches the qualified name exactly, so this
                // fast path only finds names spelled identically.
                System.Xml.XmlAttribute attribute = this.element.Attributes[name];
                if (attribute != null) {
                    attribute.Value = text;
                    return null;
                }
                System.Collections.Generic.IEqualityComparer<string> comparer = this.rad();
                // This is a reference comparison against the shared ordinal instance; when rad()
                // returns exactly that comparer, the indexer above has already found every
                // possible match and the scan is skipped.
                if (comparer != System.StringComparer.Ordinal) {
                    // The first attribute the comparer accepts wins, so if several names differ
                    // only in ways the comparer ignores, the earliest one in collection order is
                    // updated.
                    foreach (System.Xml.XmlAttribute candidate in this.element.Attributes) {
                        if (comparer.Equals(candidate.Name, name)) {
                            attribute = candidate;
                            break;
                        }
                    }
                    if (attribute != null) {
                        attribute.Value = text;
                        return null;
                    }
                }
                // CreateAttribute is called on the element's owning document because an
                // XmlAttribute can only be appended to an element of the document that created it.
                attribute = this.element.OwnerDocument.CreateAttribute(name);
                attribute.Value = text;
                this.element.Attributes.Append(attribute);
                return null;
            }
            public override bool HasAttribute(string name) {
                // The attribute counts as present when either __n3d4848fdefcdddd3cc894018 reports
                // it or the base object does; the element check runs first and short-circuits the
                // base call.
                return this.__n3d4848fdefcdddd3cc894018(name) || base.HasAttribute(name);
            }
            /// <summary>
            /// Removes the named attribute from the XML element and returns true, trying an exact
            /// match and then a scan with rad()'s comparer. Only when neither finds an XML
            /// attribute is removal passed to base.RemoveAttribute, so XML attributes take
            /// precedence over same-named base entries.
            /// </summary>
            public override bool RemoveAttribute(string name) {
                System.Xml.XmlAttribute attribute = this.element.Attributes[name];
                if (attribute != null) {
                    this.element.Attributes.Remove(attribute);
                    return true;
                }
                System.Collections.Generic.IEqualityComparer<string> comparer = this.rad();
                // With the ordinal comparer the exact indexer miss already proves no XML attribute
                // matches, so the scan would add nothing.
                if (comparer == System.StringComparer.Ordinal) {
                    return base.RemoveAttribute(name);
                }
                foreach (System.Xml.XmlAttribute candidate in this.element.Attributes) {
                    if (comparer.Equals(candidate.Name, name)) {
                        attribute = candidate;
                        break;
                    }
                }
                if (attribute == null) {
                    return base.RemoveAttribute(name);
                }
                this.element.Attributes.Remove(attribute);
                return true;
            }
            /// <summary>
            /// Hand-written iterator that is both the enumerable and its own enumerator, yielding
            /// each attribute of owner's element as its name paired with an AttributeValue holding
            /// a StringLiteral of its text. State -2 marks an instance usable only as an
            /// enumerable, 0 means ready to start, 1 means an item has been produced, and -1 is the
            /// working or finished state.
            /// </summary>
            internal sealed class AttributeEnumerator : System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, AttributeValue>>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<string, AttributeValue>>, System.Collections.IEnumerator, System.IDisposable {
                private int state;
                private System.Collections.Generic.KeyValuePair<string, AttributeValue> current;
                /// <summary>
                /// Thread that built the instance; GetEnumerator hands out the instance itself only
                /// on that thread, so two threads never share one cursor.
                /// </summary>
                private int threadId;
                /// <summary>
                /// Element whose attributes are read; it is public so the creator can set it after
                /// construction, and GetEnumerator copies it onto any fresh enumerator.
                /// </summary>
                public ScriptValue.XmlNodeObject.XmlElementObject owner;
                private System.Xml.XmlAttributeCollection attributes;
                private int index;
                /// <summary>
                /// Count captured once when iteration starts, so attributes appended afterwards are
                /// not visited.
                /// </summary>
                private int count;
                /// <summary>
                /// Stores the starting state and records the creating thread for the reuse check in
                /// GetEnumerator.
                /// </summary>
                [System.Diagnostics.DebuggerHidden]
                public AttributeEnumerator(int initialState) {
                    this.state = initialState;
                    this.threadId = System.Environment.CurrentManagedThreadId;
                }
                /// <summary>
                /// Drops the collection reference and returns to state -2, after which MoveNext
                /// reports false and a GetEnumerator call on the same thread may reuse this
                /// instance from state 0.
                /// </summary>
                [System.Diagnostics.DebuggerHidden]
                void System.IDisposable.Dispose() {
                    this.attributes = null;
                    this.state = -2;
                }
                /// <summary>
                /// Advances the cursor: state 0 takes the attribute collection and its count and
                /// starts at index 0, state 1 steps past the item already yielded, and any other
                /// state ends iteration. State is set to -1 while working and back to 1 only when
                /// an item is produced, so once the end is reached every further call returns
                /// false. For an element with attributes a and b, successive calls yield a, then b,
                /// then false with state left at -1.
                /// </summary>
                bool System.Collections.IEnumerator.MoveNext() {
                    int currentState = this.state;
                    ScriptValue.XmlNodeObject.XmlElementObject source = this.owner;
                    switch (currentState) {
                        case 0: {
                            this.state = -1;
                            this.attributes = source.element.Attributes;
                            this.index = 0;
                            this.count = this.attributes.Count;
                            break;
                        }
                        case 1: {
                            this.state = -1;
                            this.index++;
                            break;
                        }
                        default: {
                            return false;
                        }
                    }
                    if (this.index < this.count) {
                        System.Xml.XmlAttribute attribute = this.attributes[this.index];
                        // Each step builds a new AttributeValue and StringLiteral, so the yielded
                        // value holds the attribute text as it was at that moment.
                        this.current = new System.Collections.Generic.KeyValuePair<string, AttributeValue>(attribute.Name, new AttributeValue(source, new ScriptValue.StringLiteral(attribute.Value)));
                        this.state = 1;
                        return true;
                    }
                    return false;
                }
                System.Collections.Generic.KeyValuePair<string, AttributeValue> System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<string, AttributeValue>>.Current {
                    [System.Diagnostics.DebuggerHidden]
                    get {
                        return this.current;
                    }
                }
                /// <summary>
                /// Reset is not supported; a new pass needs a fresh call to GetEnumerator.
                /// </summary>
                [System.Diagnostics.DebuggerHidden]
                void System.Collections.IEnumerator.Reset() {
                    throw new System.NotSupportedException();
                }
                object System.Collections.IEnumerator.Current {
                    [System.Diagnostics.DebuggerHidden]
                    get {
                        return this.current;
                    }
                }
                /// <summary>
                /// Returns this instance set to state 0 when it is still in state -2 on its
                /// creating thread, which covers the first enumeration. Otherwise a new enumerator
                /// starting at 0 with the same owner is made, so repeated or concurrent loops keep
                /// separate positions.
                /// </summary>
                [System.Diagnostics.DebuggerHidden]
                System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<string, AttributeValue>> System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, AttributeValue>>.GetEnumerator() {
                    ScriptValue.XmlNodeObject.XmlElementObject.AttributeEnumerator enumerator;
                    if (this.state == -2 && this.threadId == System.Environment.CurrentManagedThreadId) {
                        this.state = 0;
                        enumerator = this;
                    } else {
                        enumerator = new ScriptValue.XmlNodeObject.XmlElementObject.AttributeEnumerator(0);
                        enumerator.owner = this.owner;
                    }
                    return enumerator;
                }
                [System.Diagnostics.DebuggerHidden]
                System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
                    return ((System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, AttributeValue>>)this).GetEnumerator();
                }
            }
            /// <summary>
            /// Holds a comparer and an attribute name together in one object.
            /// </summary>
            internal sealed class AttributeLookup {
                public System.Collections.Generic.IEqualityComparer<string> comparer;
                public string attributeName;
            }
        }
        /// <summary>
        /// Publishes the XML node API to scripts: read-only accessors for navigation and naming,
        /// two read-write accessors, and callable methods. Every handler acts on the receiver
        /// passed in args rather than on this instance, so the same members serve any object that
        /// carries an XML node.
        /// </summary>
        internal sealed class XmlFunctionLibrary : ScriptValue.XmlNodeObject {
            /// <summary>
            /// Registers each member through rae under a name from StringTable; accessors get a
            /// getter and an optional setter, and methods are wrapped as FunctionCall with a
            /// declared parameter count of 0, 1 or 2. Only the text-value and prefix members are
            /// ReadWrite; everything else, methods included, is registered ReadOnly.
            /// </summary>
            public XmlFunctionLibrary(ScriptValue.Realm realm, ScriptValue.NativeFunction function, ScriptValue.JsObject prototype) : base(realm, prototype, null) {
                this.rae(StringTable.adwg(1990516453), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetAttributesObject), null), ScriptValue.JsObject.BindingKind.ReadOnly);
                this.rae(StringTable.adwg(1990516470), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetChildNodes), null), ScriptValue.JsObject.BindingKind.ReadOnly);
                this.rae(StringTable.adwg(1990515975), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetFirstChild), null), ScriptValue.JsObject.BindingKind.ReadOnly);
                this.rae(StringTable.adwg(1990515984), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetLastChild), null), ScriptValue.JsObject.BindingKind.ReadOnly);
                this.rae(StringTable.adwg(1990516000), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetLocalName), null), ScriptValue.JsObject.BindingKind.ReadOnly);
                this.rae(StringTable.adwg(1990516016), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetNamespaceUri), null), ScriptValue.JsObject.BindingKind.ReadOnly);
                this.rae(StringTable.adwg(1990516035), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetNextSibling), null), ScriptValue.JsObject.BindingKind.ReadOnly);
                this.rae(StringTable.adwg(1990516061), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetQualifiedName), null), ScriptValue.JsObject.BindingKind.ReadOnly);
                this.rae(StringTable.adwg(1990516076), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetNodeType), null), ScriptValue.JsObject.BindingKind.ReadOnly);
                // Pairs GetTextValue with SetTextValue, so assignment from script reaches the
                // underlying XmlNode.Value.
                this.rae(StringTable.adwg(1990516083), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetTextValue), new ScriptValue.NativeFunction.Accessor(this.SetTextValue)), ScriptValue.JsObject.BindingKind.ReadWrite);
                this.rae(StringTable.adwg(1990516099), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetParentNode), null), ScriptValue.JsObject.BindingKind.ReadOnly);
                this.rae(StringTable.adwg(1990516124), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetPrefix), new ScriptValue.NativeFunction.Accessor(this.SetPrefix)), ScriptValue.JsObject.BindingKind.ReadWrite);
                this.rae(StringTable.adwg(1990516129), new Binding.AccessorPair(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetPreviousSibling), null), ScriptValue.JsObject.BindingKind.ReadOnly);
                this.rae(StringTable.adwg(1990522864), new ScriptValue.NativeFunction.FunctionCall(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetOuterXml), 0), ScriptValue.JsObject.BindingKind.ReadOnly);
                this.rae(StringTable.adwg(1990516159), new ScriptValue.NativeFunction.FunctionCall(realm, function, new ScriptValue.NativeFunction.Accessor(this.AppendChild), 1), ScriptValue.JsObject.BindingKind.ReadOnly);
                this.rae(StringTable.adwg(1990516169), new ScriptValue.NativeFunction.FunctionCall(realm, function, new ScriptValue.NativeFunction.Accessor(this.CloneOperation), 1), ScriptValue.JsObject.BindingKind.ReadOnly);
                this.rae(StringTable.adwg(1990516185), new ScriptValue.NativeFunction.FunctionCall(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetNamespaceForPrefix), 1), ScriptValue.JsObject.BindingKind.ReadOnly);
                this.rae(StringTable.adwg(1990516221), new ScriptValue.NativeFunction.FunctionCall(realm, function, new ScriptValue.NativeFunction.Accessor(this.GetPrefixForNamespace), 1), ScriptValue.JsObject.BindingKind.ReadOnly);
                this.rae(StringTable.adwg(1990515729), new ScriptValue.NativeFunction.FunctionCall(realm, function, new ScriptValue.NativeFunction.Accessor(this.HasChildren), 0), ScriptValue.JsObject.BindingKind.ReadOnly);
                this.rae(StringTable.adwg(1990515757), new ScriptValue.NativeFunction.FunctionCall(realm, function, new ScriptValue.NativeFunction.Accessor(this.InsertChildBefore), 2), ScriptValue.JsObject.BindingKind.ReadOnly);
                this.rae(StringTable.adwg(1990515768), new ScriptValue.NativeFunction.FunctionCall(realm, function, new ScriptValue.NativeFunction.Accessor(this.RemoveFromParent), 0), ScriptValue.JsObject.BindingKind.ReadOnly);
            }
            /// <summary>
            /// Unwraps a script object to its XmlNode: the object itself if it implements
            /// IXmlNodeHolder, otherwise its qzv if that does. Null input, or an object failing
            /// both checks, yields null, which every caller turns into an error.
            /// </summary>
            private static System.Xml.XmlNode ExtractNode(ScriptValue.JsObject obj) {
                ScriptValue.IXmlNodeHolder holder = obj as ScriptValue.IXmlNodeHolder;
                if (holder == null) {
                    if (obj != null) {
                        holder = obj.qzv as ScriptValue.IXmlNodeHolder;
                    }
                    if (holder == null) {
                        return null;
                    }
                }
                return holder.ToXmlNode();
            }
            /// <summary>
            /// Only elements and documents have their children exposed by the child accessors;
            /// every other node type takes the early return in those callers.
            /// </summary>
            private static bool IsElementOrDocument(System.Xml.XmlNode node) {
                return node.NodeType == System.Xml.XmlNodeType.Element || node.NodeType == System.Xml.XmlNodeType.Document;
            }
            /// <summary>
            /// Returns a new XmlElementObject over the receiver's node, so attribute access on the
            /// result goes through the SetAttribute, HasAttribute and RemoveAttribute overrides and
            /// writes into the live DOM. A receiver without an XML node is reported through upj
            /// with the same StringTable name the member was registered under, a pattern every
            /// handler below follows.
            /// </summary>
            private ScriptValue GetAttributesObject(EvalContext context, ref ScriptValue.CallArguments args) {
                System.Xml.XmlNode node = ScriptValue.XmlNodeObject.XmlFunctionLibrary.ExtractNode(args.GetObject());
                if (node == null) {
                    return context.upj(true, StringTable.adwg(1990515785), StringTable.adwg(1990516453));
                }
                return context.urs(new ScriptValue.XmlNodeObject.XmlElementObject(context.upw(), node));
            }
            /// <summary>
            /// Builds a fresh script array on each call, so later DOM changes are not reflected in
            /// an array already returned.
            /// </summary>
            private ScriptValue GetChildNodes(EvalContext context, ref ScriptValue.CallArguments args) {
                System.Xml.XmlNode node = ScriptValue.XmlNodeObject.XmlFunctionLibrary.ExtractNode(args.GetObject());
                if (node == null) {
                    return context.upj(true, StringTable.adwg(1990515785), StringTable.adwg(1990516470));
                }
                if (!ScriptValue.XmlNodeObject.XmlFunctionLibrary.IsElementOrDocument(node)) {
                    return context.urx();
                }
                ScriptValue.ArrayValue array = new ScriptValue.ArrayValue(context.upw());
                uint length = 0;
                System.Xml.XmlNodeList children = node.ChildNodes;
                System.Globalization.NumberFormatInfo format = System.Globalization.NumberFormatInfo.InvariantInfo;
                int i = 0;
                int n = children.Count;
                // Only Element and Text children are kept; comments, processing instructions,
                // CDATA sections and whitespace nodes are skipped and use up no index. For an
                // element whose children are a text node, a comment and an element, the array gets
                // key 0 for the text, key 1 for the element, and length 2.
                while (i < n) {
                    System.Xml.XmlNode child = children[i];
                    if (child.NodeType == System.Xml.XmlNodeType.Element || child.NodeType == System.Xml.XmlNodeType.Text) {
                        // Keys are formatted with the invariant culture so indexes are plain
                        // digits under any current culture; length counts kept children, not the
                        // loop index.
                        array.raj(length.ToString(format), new ScriptValue.XmlNodeObject(context.upw(), child));
                        length++;
                    }
                    i++;
                }
                // The length is the number of kept children, which can be smaller than
                // ChildNodes.Count.
                array.Length = length;
                return context.urs(array);
            }
            /// <summary>
            /// Returns the first Element or Text child, skipping other node kinds; a receiver that
            /// is neither element nor document gives urx(), and no qualifying child gives urw().
            /// </summary>
            private ScriptValue GetFirstChild(EvalContext context, ref ScriptValue.CallArguments args) {
                System.Xml.XmlNode node = ScriptValue.XmlNodeObject.XmlFunctionLibrary.ExtractNode(args.GetObject());
                if (node == null) {
                    return context.upj(true, StringTable.adwg(1990515785), StringTable.adwg(1990515975));
                }
                if (!ScriptValue.XmlNodeObject.XmlFunctionLibrary.IsElementOrDocument(node)) {
                    return context.urx();
                }
                System.Xml.XmlNodeList children = node.ChildNodes;
                int i = 0;
                int n = children.Count;
                while (i < n) {
                    System.Xml.XmlNode child = children[i];
                    if (child.NodeType == System.Xml.XmlNodeType.Element || child.NodeType == System.Xml.XmlNodeType.Text) {
                        return context.urs(new ScriptValue.XmlNodeObject(context.upw(), child));
                    }
                    i++;
                }
                return context.urw();
            }
            /// <summary>
            /// Mirror of GetFirstChild scanning from the end: the index is decremented before use
            /// so it runs from Count-1 down to 0, and a node with no children skips the loop and
            /// returns urw().
            /// </summary>
            private ScriptValue GetLastChild(EvalContext context, ref ScriptValue.CallArguments args) {
                System.Xml.XmlNode node = ScriptValue.XmlNodeObject.XmlFunctionLibrary.ExtractNode(args.GetObject());
                if (node == null) {
                    return context.upj(true, StringTable.adwg(1990515785), StringTable.adwg(1990515984));
                }
                if (!ScriptValue.XmlNodeObject.XmlFunctionLibrary.IsElementOrDocument(node)) {
                    return context.urx();
                }
                System.Xml.XmlNodeList children = node.ChildNodes;
                int i = children.Count;
                while (i > 0) {
                    i--;
                    System.Xml.XmlNode child = children[i];
                    if (child.NodeType != System.Xml.XmlNodeType.Element && child.NodeType != System.Xml.XmlNodeType.Text) {
                        continue;
                    }
                    return context.urs(new ScriptValue.XmlNodeObject(context.upw(), child));
                }
                return context.urw();
            }
            /// <summary>
            /// Local name without any prefix, only for elements; a document or any other node type
            /// gives urw().
            /// </summary>
            private ScriptValue GetLocalName(EvalContext context, ref ScriptValue.CallArguments args) {
                System.Xml.XmlNode node = ScriptValue.XmlNodeObject.XmlFunctionLibrary.ExtractNode(args.GetObject());
                if (node == null) {
                    return context.upj(true, StringTable.adwg(1990515785), StringTable.adwg(1990516000));
                }
                if (node.NodeType != System.Xml.XmlNodeType.Element) {
                    return context.urw();
                }
                return context.urs(node.LocalName);
            }
            /// <summary>
            /// For an element in no namespace XmlNode.NamespaceURI is an empty string, so the
            /// result is an empty string rather than urw(); non-elements give urw().
            /// </summary>
            private ScriptValue GetNamespaceUri(EvalContext context, ref ScriptValue.CallArguments args) {
                System.Xml.XmlNode node = ScriptValue.XmlNodeObject.XmlFunctionLibrary.ExtractNode(args.GetObject());
                if (node == null) {
                    return context.upj(true, StringTable.adwg(1990515785), StringTable.adwg(1990516016));
                }
                if (node.NodeType != System.Xml.XmlNodeType.Element) {
                    return context.urw();
                }
                return context.urs(node.NamespaceURI);
            }
            /// <summary>
            /// The do-while moves off the receiver before testing, so the receiver itself is never
            /// returned; siblings that are neither Element nor Text are stepped over until one
            /// qualifies or the end gives urw(). There is no node-type gate on the receiver, so a
            /// text node's siblings are reachable too.
            /// </summary>
            private ScriptValue GetNextSibling(EvalContext context, ref ScriptValue.CallArguments args) {
                System.Xml.XmlNode node = ScriptValue.XmlNodeObject.XmlFunctionLibrary.ExtractNode(args.GetObject());
                if (node == null) {
                    return context.upj(true, StringTable.adwg(1990515785), StringTable.adwg(1990516035));
                }
                do {
                    node = node.NextSibling;
                } while (node != null && node.NodeType != System.Xml.XmlNodeType.Element && node.NodeType != System.Xml.XmlNodeType.Text);
                if (node == null) {
                    return context.urw();
                }
                return context.urs(new ScriptValue.XmlNodeObject(context.upw(), node));
            }
            /// <summary>
            /// Qualified name including any prefix, for example p:item for an element with prefix p
            /// and local name item; non-elements give urw().
            /// </summary>
            private ScriptValue GetQualifiedName(EvalContext context, ref ScriptValue.CallArguments args) {
                System.Xml.XmlNode node = ScriptValue.XmlNodeObject.XmlFunctionLibrary.ExtractNode(args.GetObject());
                if (node == null) {
                    return context.upj(true, StringTable.adwg(1990515785), StringTable.adwg(1990516061));
                }
                if (node.NodeType != System.Xml.XmlNodeType.Element) {
                    return context.urw();
                }
                return context.urs(node.Name);
            }
            /// <summary>
            /// Returns the numeric XmlNodeType value, except that a document is reported as
            /// Element: a document gives 1, the same as an element, and a text node gives 3.
            /// </summary>
            private ScriptValue GetNodeType(EvalContext context, ref ScriptValue.CallArguments args) {
                System.Xml.XmlNode node = ScriptValue.XmlNodeObject.XmlFunctionLibrary.ExtractNode(args.GetObject());
                if (node == null) {
                    return context.upj(true, StringTable.adwg(1990515785), StringTable.adwg(1990516076));
                }
                return context.urs((int)(node.NodeType == System.Xml.XmlNodeType.Document ? System.Xml.XmlNodeType.Element : node.NodeType));
            }
            /// <summary>
            /// Reads Value only from Text nodes; elements and every other type give urw().
            /// </summary>
            private ScriptValue GetTextValue(EvalContext context, ref ScriptValue.CallArguments args) {
                System.Xml.XmlNode node = ScriptValue.XmlNodeObject.XmlFunctionLibrary.ExtractNode(args.GetObject());
                if (node == null) {
                    return context.upj(true, StringTable.adwg(1990515785), StringTable.adwg(1990516083));
                }
                if (node.NodeType != System.Xml.XmlNodeType.Text) {
                    return context.urw();
                }
                return context.urs(node.Value);
            }
            /// <summary>
            /// Only Text nodes are changed; a non-text receiver is accepted silently and urx()
            /// returned. With no argument, the string conversion of ValueConstants.Instance is
            /// written.
            /// </summary>
            private ScriptValue SetTextValue(EvalContext context, ref ScriptValue.CallArguments args) {
                System.Xml.XmlNode node = ScriptValue.XmlNodeObject.XmlFunctionLibrary.ExtractNode(args.GetObject());
                if (node == null) {
                    return context.upj(true, StringTable.adwg(1990515785), StringTable.adwg(1990516083));
                }
                if (node.NodeType == System.Xml.XmlNodeType.Text) {
                    if (args.GetArgCount() <= 0) {
                        node.Value = ScriptValue.ValueConstants.Instance.__n3a3c548661d9cb4e323a01d9(context.upw());
                    } else {
                        string text = null;
                        ScriptValue argument;
                        // The ?? chain runs the string conversion only if fetching argument 0
                        // succeeded; either failure is passed back through ury and the node is
                        // left untouched.
                        ScriptValue error = args.Invoke(context, 0, out argument) ?? argument.__n3a3c548661d9cb4e323a01d9(context, out text);
                        if (error != null) {
                            return context.ury(error);
                        }
                        node.Value = text;
                    }
                }
                return context.urx();
            }
            /// <summary>
            /// A parent that is an XmlDocument is wrapped as XmlDocumentObject so scripts get the
            /// document-level API, and other parents become plain XmlNodeObject. The document node
            /// itself and detached nodes have no parent and give urw().
            /// </summary>
            private ScriptValue GetParentNode(EvalContext context, ref ScriptValue.CallArguments args) {
                System.Xml.XmlNode node = ScriptValue.XmlNodeObject.XmlFunctionLibrary.ExtractNode(args.GetObject());
                if (node == null) {
                    return context.upj(true, StringTable.adwg(1990515785), StringTable.adwg(1990516099));
                }
                if (node.ParentNode == null) {
                    return context.urw();
                }
                System.Xml.XmlDocument document = node.ParentNode as System.Xml.XmlDocument;
                if (document != null) {
                    return context.urs(new ScriptValue.XmlDocumentObject(context.upw(), document));
                }
                return context.urs(new ScriptValue.XmlNodeObject(context.upw(), node.ParentNode));
            }
            /// <summary>
            /// Prefix of an element, an empty string when it has none; non-elements give urw().
            /// </summary>
            private ScriptValue GetPrefix(EvalContext context, ref ScriptValue.CallArguments args) {
                System.Xml.XmlNode node = ScriptValue.XmlNodeObject.XmlFunctionLibrary.ExtractNode(args.GetObject());
                if (node == null) {
                    return context.upj(true, StringTable.adwg(1990515785), StringTable.adwg(1990516124));
                }
                if (node.NodeType != System.Xml.XmlNodeType.Element) {
                    return context.urw();
                }
                return context.urs(node.Prefix);
            }
            /// <summary>
            /// Sets an element's prefix from argument 0, or from the string conversion of
            /// ValueConstants.Instance when no argument is given; non-elements are left alone and
            /// urx() is returned.
            /// </summary>
            private ScriptValue SetPrefix(EvalContext context, ref ScriptValue.CallArguments args) {
                System.Xml.XmlNode node = ScriptValue.XmlNodeObject.XmlFunctionLibrary.ExtractNode(args.GetObject());
                if (node == null) {
                    return context.upj(true, StringTable.adwg(1990515785), StringTable.adwg(1990516124));
                }
                if (node.NodeType == System.Xml.XmlNodeType.Element) {
                    // Any exception thrown by the Prefix setter for a rejected value becomes a
                    // script error through upr instead of escaping into the engine.
                    try {
                        if (args.GetArgCount() <= 0) {
                            node.Prefix = ScriptValue.ValueConstants.Instance.__n3a3c548661d9cb4e323a01d9(context.upw());
                        } else {
                            string prefix = null;
                            ScriptValue argument;
                            ScriptValue error = args.Invoke(context, 0, out argument) ?? argument.__n3a3c548661d9cb4e323a01d9(context, out prefix);
                            if (error != null) {
                                return context.ury(error);
                            }
                            node.Prefix = prefix;
                        }
                    } catch {
                        return context.upr(true, StringTable.adwg(1990515785), StringTable.adwg(1990516124));
                    }
                }
                return context.urx();
            }
            /// <summary>
            /// Same walk as GetNextSibling, but backwards through PreviousSibling.
            /// </summary>
            private ScriptValue GetPreviousSibling(EvalContext context, ref ScriptValue.CallArguments args) {
                System.Xml.XmlNode node = ScriptValue.XmlNodeObject.XmlFunctionLibrary.ExtractNode(args.GetObject());
                if (node == null) {
                    return context.upj(true, StringTable.adwg(1990515785), StringTable.adwg(1990516129));
                }
                do {
                    node = node.PreviousSibling;
                } while (node != null && node.NodeType != System.Xml.XmlNodeType.Element && node.NodeType != System.Xml.XmlNodeType.Text);
                if (node == null) {
                    return context.urw();
                }
                return context.urs(new ScriptValue.XmlNodeObject(context.upw(), node));
            }
            /// <summary>
            /// Serialises the receiver and all its descendants through OuterXml; takes no
            /// arguments.
            /// </summary>
            private ScriptValue GetOuterXml(EvalContext context, ref ScriptValue.CallArguments args) {
                System.Xml.XmlNode node = ScriptValue.XmlNodeObject.XmlFunctionLibrary.ExtractNode(args.GetObject());
                if (node == null) {
                    return context.upj(true, StringTable.adwg(1990515785), StringTable.adwg(1990522864));
                }
                return context.urs(node.OuterXml);
            }
            /// <summary>
            /// Appends argument 0 as the last child of the receiver. A missing argument, or one
            /// that carries no XML node, fails through upj; an error raised while fetching the
            /// argument passes through ury.
            /// </summary>
            private ScriptValue AppendChild(EvalContext context, ref ScriptValue.CallArguments args) {
                System.Xml.XmlNode child;
                System.Xml.XmlNode parent = ScriptValue.XmlNodeObject.XmlFunctionLibrary.ExtractNode(args.GetObject());
                if (parent == null) {
                    return context.upj(true, StringTable.adwg(1990515785), StringTable.adwg(1990516159));
                }
                child = null;
                if (args.GetArgCount() > 0) {
                    ScriptValue argument;
                    ScriptValue error = args.Invoke(context, 0, out argument);
                    if (error != null) {
                        return context.ury(error);
                    }
                    child = ScriptValue.XmlNodeObject.XmlFunctionLibrary.ExtractNode(argument as ScriptValue.JsObject);
                }
                if (child == null) {
                    return context.upj(true, StringTable.adwg(1990515785), StringTable.adwg(1990516159));
                }
                try {
                    // Within one document XmlNode.AppendChild moves the node, detaching it from
                    // any current parent first, so no explicit removal is needed on this path.
                    if (parent.OwnerDocument == child.OwnerDocument) {
                        parent.AppendChild(child);
                        return null;
                    }
                    // Across documents the child is deep-imported into the parent's document, the
                    // copy is appended, and the original is removed from its old parent, so the
                    // call acts as a move. DOM exceptions, such as appending a node under one of
                    // its own descendants or adding a node type the parent cannot hold, become a
                    // script error through upr.
                    System.Xml.XmlNode imported = parent.OwnerDocument.ImportNode(child, true);
                    parent.AppendChild(imported);
                    if (child.ParentNode != null) {
                        child.ParentNode.RemoveChild(child);
                    }
                } catch {
                    return context.upr(true, StringTable.adwg(1990515785), StringTable.adwg(1990516159));
                }
                return context.urx();
            }
            /// <summary>
            /// Clones the receiver's node. Argument 0, converted by __nad5d4dda0b10b63407917192,
            /// selects a deep copy; with no argument, the same conversion of
            /// ValueConstants.Instance is used. The clone has no parent, and a cloned document is
            /// wrapped as XmlDocumentObject so it keeps the document API.
            /// </summary>
            private ScriptValue CloneOperation(EvalContext context, ref ScriptValue.CallArguments args) {
                System.Xml.XmlNode node = ScriptValue.XmlNodeObject.XmlFunctionLibrary.ExtractNode(args.GetObject());
                if (node == null) {
                    return context.upj(true, StringTable.adwg(1990515785), StringTable.adwg(1990516169));
                }
                bool deep;
                if (args.GetArgCount() <= 0) {
                    deep = ScriptValue.ValueConstants.Instance.__nad5d4dda0b10b63407917192();
                } else {
                    ScriptValue argument;
                    ScriptValue error = args.Invoke(context, 0, out argument);
                    if (error != null) {
                        return context.ury(error);
                    }
                    deep = argument.__nad5d4dda0b10b63407917192();
                }
                System.Xml.XmlNode clone;
                try {
                    clone = node.CloneNode(deep);
                } catch {
                    return context.upr(true, StringTable.adwg(1990515785), StringTable.adwg(1990516169));
                }
                System.Xml.XmlDocument document = clone as System.Xml.XmlDocument;
                if (document != null) {
                    return context.urs(new ScriptValue.XmlDocumentObject(context.upw(), document));
                }
                return context.urs(new ScriptValue.XmlNodeObject(context.upw(), clone));
            }
            /// <summary>
            /// Looks up the namespace URI bound to a prefix in scope at the receiver, taking
            /// argument 0 as a string or ValueConstants.Instance's string form when absent. Unlike
            /// the setters, argument errors go through urz, and a null lookup result gives urw().
            /// </summary>
            private ScriptValue GetNamespaceForPrefix(EvalContext context, ref ScriptValue.CallArguments args) {
                ScriptValue error;
                System.Xml.XmlNode node = ScriptValue.XmlNodeObject.XmlFunctionLibrary.ExtractNode(args.GetObject());
                if (node == null) {
                    return context.upj(true, StringTable.adwg(1990515785), StringTable.adwg(1990516185));
                }
                string namespaceUri, prefix;
                if (args.GetArgCount() <= 0) {
                    prefix = ScriptValue.ValueConstants.Instance.__n3a3c548661d9cb4e323a01d9(context.upw());
                } else {
                    ScriptValue argument;
                    error = args.Invoke(context, 0, out argument);
                    if (error != null) {
                        return context.urz(error);
                    }
                    error = argument.__n3a3c548661d9cb4e323a01d9(context, out prefix);
                    if (error != null) {
                        return context.urz(error);
                    }
                }
                namespaceUri = node.GetNamespaceOfPrefix(prefix);
                if (namespaceUri == null) {
                    return context.urw();
                }
                return context.urs(namespaceUri);
            }
            /// <summary>
            /// Reverse of GetNamespaceForPrefix: finds the prefix bound to the given namespace URI
            /// in scope at the receiver, with the same argument handling and urz error path.
            /// </summary>
            private ScriptValue GetPrefixForNamespace(EvalContext context, ref ScriptValue.CallArguments args) {
                ScriptValue error;
                System.Xml.XmlNode node = ScriptValue.XmlNodeObject.XmlFunctionLibrary.ExtractNode(args.GetObject());
                if (node == null) {
                    return context.upj(true, StringTable.adwg(1990515785), StringTable.adwg(1990516221));
                }
                string prefix, namespaceUri;
                if (args.GetArgCount() <= 0) {
                    namespaceUri = ScriptValue.ValueConstants.Instance.__n3a3c548661d9cb4e323a01d9(context.upw());
                } else {
                    ScriptValue argument;
                    error = args.Invoke(context, 0, out argument);
                    if (error != null) {
                        return context.urz(error);
                    }
                    error = argument.__n3a3c548661d9cb4e323a01d9(context, out namespaceUri);
                    if (error != null) {
                        return context.urz(error);
                    }
                }
                prefix = node.GetPrefixOfNamespace(namespaceUri);
                if (prefix == null) {
                    return context.urw();
                }
                return context.urs(prefix);
            }
            /// <summary>
            /// HasChildNodes counts every child kind. An element holding only a comment reports
            /// true here, while GetChildNodes returns an empty array for it and GetFirstChild gives
            /// urw().
            /// </summary>
            private ScriptValue HasChildren(EvalContext context, ref ScriptValue.CallArguments args) {
                System.Xml.XmlNode node = ScriptValue.XmlNodeObject.XmlFunctionLibrary.ExtractNode(args.GetObject());
                if (node == null) {
                    return context.upj(true, StringTable.adwg(1990515785), StringTable.adwg(1990515729));
                }
                return context.urs(node.HasChildNodes);
            }
            /// <summary>
            /// Inserts argument 0 before argument 1 under the receiver. The reference is optional:
            /// when it is missing or carries no XML node it stays null, and XmlNode.InsertBefore
            /// with a null reference appends at the end, as AppendChild does.
            /// </summary>
            private ScriptValue InsertChildBefore(EvalContext context, ref ScriptValue.CallArguments args) {
                System.Xml.XmlNode child;
                System.Xml.XmlNode parent = ScriptValue.XmlNodeObject.XmlFunctionLibrary.ExtractNode(args.GetObject());
                if (parent == null) {
                    return context.upj(true, StringTable.adwg(1990515785), StringTable.adwg(1990515757));
                }
                child = null;
                uint argCount = args.GetArgCount();
                if (argCount > 0) {
                    ScriptValue argument;
                    ScriptValue error = args.Invoke(context, 0, out argument);
                    if (error != null) {
                        return context.ury(error);
                    }
                    child = ScriptValue.XmlNodeObject.XmlFunctionLibrary.ExtractNode(argument as ScriptValue.JsObject);
                }
                if (child == null) {
                    return context.upj(true, StringTable.adwg(1990515785), StringTable.adwg(1990515757));
                }
                System.Xml.XmlNode reference = null;
                if (argCount > 1) {
                    ScriptValue referenceArgument;
                    ScriptValue error = args.Invoke(context, 1, out referenceArgument);
                    if (error != null) {
                        return context.ury(error);
                    }
                    reference = ScriptValue.XmlNodeObject.XmlFunctionLibrary.ExtractNode(referenceArgument as ScriptValue.JsObject);
                }
                try {
                    // Same-document insertion moves the node. Cross-document insertion
                    // deep-imports it, inserts the copy and removes the original from its old
                    // parent. A reference that is not a child of the receiver makes InsertBefore
                    // throw, and the catch turns that into a upr error.
                    if (parent.OwnerDocument == child.OwnerDocument) {
                        parent.InsertBefore(child, reference);
                        return null;
                    }
                    System.Xml.XmlNode imported = parent.OwnerDocument.ImportNode(child, true);
                    parent.InsertBefore(imported, reference);
                    if (child.ParentNode != null) {
                        child.ParentNode.RemoveChild(child);
                    }
                } catch {
                    return context.upr(true, StringTable.adwg(1990515785), StringTable.adwg(1990515757));
                }
                return context.urx();
            }
            /// <summary>
            /// Detaches the receiver from its parent; a node with no parent is left as it is and
            /// the call still returns urx().
            /// </summary>
            private ScriptValue RemoveFromParent(EvalContext context, ref ScriptValue.CallArguments args) {
                System.Xml.XmlNode node = ScriptValue.XmlNodeObject.XmlFunctionLibrary.ExtractNode(args.GetObject());
                if (node == null) {
                    return context.upj(true, StringTable.adwg(1990515785), StringTable.adwg(1990515768));
                }
                if (node.ParentNode != null) {
                    node.ParentNode.RemoveChild(node);
                }
                return context.urx();
            }
        }
    }

    internal partial class RenderStyle : ScriptValue.CloneableObject<ScriptValue.RenderStyle>, IPrintableNode, IBoundedShape, IFontMetrics, IDescriptor {
        /// <summary>
        /// Eleven style values, stored without validation. Each is read through one getter and
        /// written through one setter, paired by position rather than by name: GetAscent returns
        /// lineWidth, GetDescent miterLimit, GetLeading scale, GetGlyphCount capStyle, IsFixedPitch
        /// dashed, GetHeight spacing, IsPrintable reversed and HasChildren visible.
        /// </summary>
        private double lineWidth;
        private double miterLimit;
        private double scale;
        private int capStyle;
        private bool dashed;
        /// <summary>
        /// Stored in degrees; IBoundedShape.GetWidth hands it out in radians.
        /// </summary>
        private double angle;
        private double spacing;
        private bool reversed;
        /// <summary>
        /// When loaded from a LayoutItem only the low 24 bits are filled; opacity is kept apart in
        /// its own field.
        /// </summary>
        private uint colorArgb;
        /// <summary>
        /// The LayoutItem's wfs divided by 255; IPrintableNode.GetDpi multiplies it back by 255.
        /// </summary>
        private double opacity;
        private bool visible;
        /// <summary>
        /// Leaves every field at its zero default instead of the values the public constructors
        /// set, so a derived type using it starts from width 0, scale 0 and opacity 0.
        /// </summary>
        protected RenderStyle(ScriptValue.Realm realm, ScriptValue.JsObject prototype, ScriptValue.NativeFunction function) : base(realm, prototype, function) {
        }
        /// <summary>
        /// Defaults for a new style: width 4, miter limit 4, scale 1, cap style 1, angle 45
        /// degrees, spacing 4 and full opacity. Dashed, reversed and visible stay false and the
        /// colour stays 0.
        /// </summary>
        public RenderStyle(ScriptValue.Builder builder) : base(builder.rdm(), builder.rch, builder.rdi) {
            this.lineWidth = 4;
            this.miterLimit = 4;
            this.scale = 1;
            this.capStyle = 1;
            this.angle = 45;
            this.spacing = 4;
            this.opacity = 1;
        }
        /// <summary>
        /// Copies a LayoutItem's values through its IPrintableNode methods using the same pairing
        /// as the getters here, so a style built from an item reports those values back unchanged.
        /// </summary>
        public RenderStyle(ScriptValue.Builder builder, LayoutItem item) : base(builder.rdm(), builder.rch, builder.rdi) {
            IPrintableNode node = item;
            this.lineWidth = node.GetAscent();
            this.miterLimit = node.GetDescent();
            this.scale = node.GetLeading();
            this.capStyle = node.GetGlyphCount();
            this.dashed = node.IsFixedPitch();
            // Converts the item's fixed-point angle in radians to degrees: RawValue divided by the
            // raw value of one gives radians, then times 180 over pi. A raw value equal to
            // One().RawValue times pi/2 gives 90.
            this.angle = item.ahpf.RawValue * 180 / (FixedPoint.One().RawValue * 3.141592653589793);
            this.spacing = node.GetHeight();
            this.reversed = node.IsPrintable();
            // Masking with 16777215 keeps only the low 24 bits of wfz(), so any top byte is
            // dropped; opacity is loaded separately on the next line.
            this.colorArgb = (uint)(item.Frame.wfz() & 16777215);
            // Scales wfs into a fraction: 255 gives 1.0 and 51 gives 0.2.
            this.opacity = item.Frame.wfs / 255d;
            this.visible = node.HasChildren();
        }
        /// <summary>
        /// Returns a RenderStylePrototype, not a plain style, built with the given realm, function
        /// and prototype.
        /// </summary>
        public static ScriptValue.RenderStyle Create(ScriptValue.Realm realm, ScriptValue.NativeFunction function, ScriptValue.JsObject prototype) {
            return new ScriptValue.RenderStyle.RenderStylePrototype(realm, function, prototype);
        }
        /// <summary>
        /// Always reports the zero value of ObjectKind.
        /// </summary>
        ObjectKind IDescriptor.ItemKind() {
            return default(ObjectKind);
        }
        [System.Runtime.CompilerServices.SpecialName]
        public double GetAscent() {
            return this.lineWidth;
        }
        public void SetLineWidth(double value) {
            this.lineWidth = value;
        }
        [System.Runtime.CompilerServices.SpecialName]
        public double GetDescent() {
            return this.miterLimit;
        }
        public void SetMiterLimit(double value) {
            this.miterLimit = value;
        }
        [System.Runtime.CompilerServices.SpecialName]
        public double GetLeading() {
            return this.scale;
        }
        public void SetScale(double value) {
            this.scale = value;
        }
        [System.Runtime.CompilerServices.SpecialName]
        public int GetGlyphCount() {
            return this.capStyle;
        }
        public void SetCapStyle(int value) {
            this.capStyle = value;
        }
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsFixedPitch() {
            return this.dashed;
        }
        public void SetDashed(bool value) {
            this.dashed = value;
        }
        public double GetAngle() {
            return this.angle;
        }
        public void SetAngle(double value) {
            this.angle = value;
        }
        /// <summary>
        /// Converts the stored degrees to radians: the default 45 gives about 0.7854.
        /// </summary>
        double IBoundedShape.GetWidth() {
            return this.angle * 3.141592653589793 / 180;
        }
        [System.Runtime.CompilerServices.SpecialName]
        public double GetHeight() {
            return this.spacing;
        }
        public void SetSpacing(double value) {
            this.spacing = value;
        }
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsPrintable() {
            return this.reversed;
        }
        public void SetReversed(bool value) {
            this.reversed = value;
        }
        public uint GetColorArgb() {
            return this.colorArgb;
        }
        public void SetColorArgb(uint value) {
            this.colorArgb = value;
        }
        /// <summary>
        /// Passes colorArgb, reinterpreted as a signed int, to ColorValue2.wfy; a value set above
        /// int.MaxValue through SetColorArgb wraps to a negative int in the cast.
        /// </summary>
        ColorValue2 IPrintableNode.GetBounds() {
            return ColorValue2.wfy((int)this.colorArgb);
        }
        public double GetOpacity() {
            return this.opacity;
        }
        public void SetOpacity(double value) {
            this.opacity = value;
        }
        /// <summary>
        /// Undoes the division by 255 from the LayoutItem constructor: opacity 0.2 gives 51, and
        /// the default 1 gives 255.
        /// </summary>
        double IPrintableNode.GetDpi() {
            return this.opacity * 255;
        }
        [System.Runtime.CompilerServices.SpecialName]
        public bool HasChildren() {
            return this.visible;
        }
        public void SetVisible(bool value) {
            this.visible = value;
        }
        /// <summary>
        /// Overwrites all eleven fields from other, so a copy keeps every value, colour and opacity
        /// included. A field added to the class needs a matching line here, or copies will lose it.
        /// </summary>
        protected override void CopyFrom(ScriptValue.RenderStyle other) {
            this.lineWidth = other.lineWidth;
            this.miterLimit = other.miterLimit;
            this.scale = other.scale;
            this.capStyle = other.capStyle;
            this.dashed = other.dashed;
            this.angle = other.angle;
            this.spacing = other.spacing;
            this.reversed = other.reversed;
            this.colorArgb = other.colorArgb;
            this.opacity = other.opacity;
            this.visible = other.visible;
        }
    }
}
