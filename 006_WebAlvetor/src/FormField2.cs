/*
 * Models a field element whose backing object must be a stream object. The atom and object
 * constructors throw when Initialize rejects the object, and AttachDocument wraps the given
 * object's data in a new StreamObject. Key kinds come from the base class, then the parent, then
 * two fixed keys. Accept visits the parent first, then the field's name and its children, and
 * passes exceptions to the visitor instead of throwing.
 */
using System;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

    internal partial class FormField2 : Element
    {
        private static class Cache
        {
            public static Element.ElementFactory Converter;
        }


        /// <summary>
        /// Cached child array, cleared by ResetElements.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<SimpleElement3> Children;

 
        /// <summary>
        /// Elements own their atom by default; the element-based constructor can change that
        /// through CreateMode.
        /// </summary>
        public FormField2()
        {
            SetOwnsAtom(true);
        }
        public FormField2(Atom a, IndirectObject b) : this()
        {
            if (!Initialize(a, b))
            {
                throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
            }
        }
        public FormField2(IndirectObject a) : this()
        {
            if (!Initialize(a))
            {
                throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
            }
        }
        public FormField2(Element a, CreateMode b = CreateMode.Default) : this()
        {
            // Owned and Shared set ownership explicitly; Default keeps the ownership set by the
            // parameterless constructor.
            if (b == CreateMode.Owned)
            {
                SetOwnsAtom(true);
            }
            if (b == CreateMode.Shared)
            {
                SetOwnsAtom(false);
            }
            AttachDocument(a.GetDocument());
        }
        protected override void AttachDocument(IndirectObject a)
        {
            Initialize(new StreamObject(a.ObjectSoup));
        }
        public override bool Initialize(Atom a, IndirectObject b)
        {
            // Succeeds only when base initialization succeeds and the owning document is a
            // StreamObject, so any other object makes the throwing constructors fail.
            return base.Initialize(a, b) && GetOwningDocument() is StreamObject;
        }
        public override ElementFlags GetKeyKind(string a)
        {
            // Base kinds take priority, then the parent's; only if both give None do the two fixed
            // keys map to String and ElementArray, and any other key stays None.
            ElementFlags kind = base.GetKeyKind(a);
            if (kind != ElementFlags.None)
            {
                return kind;
            }
            TypedArrayElement parent = GetParent2();
            if (parent != null)
            {
                kind = parent.GetKeyKind(a);
                if (kind != ElementFlags.None)
                {
                    return kind;
                }
            }
            if (a == ManifestStrings.ResolveString(-42045466))
            {
                kind = ElementFlags.String;
            }
            else if (a == ManifestStrings.ResolveString(-42070951))
            {
                kind = ElementFlags.ElementArray;
            }
            return kind;
        }
        public override void Accept(ContentVisitor a)
        {
            try
            {
                // Returning here still runs the finally block, so EndElement is called even when
                // BeginElement declined.
                if (!a.BeginElement(this))
                {
                    return;
                }
                base.Accept(a);
                SetVisitor(a);
                TypedArrayElement parent = GetParent2();
                if (parent != null)
                {
                    parent.Accept(a);
                }
                // A new block is opened only for a field with no parent; with a parent, the
                // parent's output comes first.
                if (parent == null)
                {
                    a.BeginBlock();
                }
                
                a.BeginKey(ManifestStrings.ResolveString(-42045466));
                string name = GetFieldName();
                // The name is emitted unless it is null or equals one fixed name.
                if (name != ManifestStrings.ResolveString(-42064151) && name != null)
                {
                    a.ProcessOperator(name);
                }

                a.BeginKey(ManifestStrings.ResolveString(-42070951));
                ArrayElement<SimpleElement3> children = GetChildArray();
                if (children != null)
                {
                    int count = children.Count;
                    try
                    {
                        Children.SetVisitor(GetVisitor());
                        for (int i = 0; i < count; i++)
                        {
                            // Null children are skipped.
                            children[i]?.Accept(a);
                        }
                    }
                    finally
                    {
                        Children.SetVisitor(null);
                    }
                }
                return;
            } 
            catch (Exception e)
            {
                // Errors go to the visitor's ReportError and are not rethrown.
                a.ReportError(this, e);
                return;
            }
            finally
            {
                // Clearing the visitor and calling EndElement happen on every path, including
                // after an error.
                SetVisitor(null);
                a.EndElement(this);
            }
        }
        public TypedArrayElement GetParent2()
        {
            return GetBindingElement();
        }
        public string GetFieldName()
        {
            return GetStringValue(ManifestStrings.ResolveString(-42045466));
        }
        public void SetFieldName(string a)
        {
            SetStringValue(ManifestStrings.ResolveString(-42045466), a);
        }
        public override void ResetElements()
        {
            base.ResetElements();
            Children = null;
        }
    }
