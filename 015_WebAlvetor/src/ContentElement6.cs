/*
 * Font element with three extra string properties, each named by a StringTable key: two reported
 * as U1 and one as Dictionary. It can be built empty or parsed from an atom and a ParseContext. It
 * can also be parsed from a ParseContext alone, and in both parsed cases a failed parse throws
 * ArgumentException. Otherwise it is copied from another Element. Serialize writes the base
 * content and then each property key in a fixed order, and reports failures to the writer instead
 * of throwing.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using WebAlvetor.IG.Internal;

    ///<summary>
    /// Private
    ///</summary>
    //======================================================================================
    internal sealed class ContentElement6 : FontElement {
        //----------------------------------------------------------------------------------
        public ContentElement6() {
            // Every other constructor chains here, so algc starts as true unless InitMode.Register
            // later sets it false.
            algc(true);
        }
        
        public ContentElement6 (
            Atom a,
            ParseContext b
        ) : this() {
            if (!__nd9102399f31803ef01d79549(a, b)) {
                throw new ArgumentException(StringTable.adwg(1990498551));
            }
        }
        
        public ContentElement6(ParseContext a) : this() {
            if (!__nd9102399f31803ef01d79549(a)) {
                throw new ArgumentException(StringTable.adwg(1990500139));
            }
        }
        
        public ContentElement6 (
            Element a,
            InitMode    b = default
        ) : this() {
            // Embed repeats the true already set by this(); only Register changes it, and any
            // other mode keeps true.
            if (b == InitMode.Embed) {
                algc(true);
            }
            if (b == InitMode.Register) {
                algc(false);
            }
            __ne206b58d82add01ce440cdd3(a.algm());
        }
        
        internal override void CollectPropertyNames(List<string> a) {
            base.CollectPropertyNames(a);
            a.AddRange(new string[]  { StringTable.adwg(1990499613) });
        }
        
        public override ElementFlags GetPropertyCode (
            string a
        ) {
            // A nonzero code from the base wins, and a name matched by none of the checks below
            // returns 0.
            ElementFlags    b = base.GetPropertyCode(a);
            if (b!=0) {
                return b;
            }
            if (a == StringTable.adwg(1990499613)) {
                b = ElementFlags.U1;
            }
            else if (a == StringTable.adwg(1990487697)) {
                b = ElementFlags.U1;
            }
            else if (a == StringTable.adwg(1990496586)) {
                b = ElementFlags.Dictionary;
            }
            return b;
        }
        
        public override void Serialize (
            ElementWriter   a
        ) {
            try {
                // If the writer declines this element the method returns at once, but the finally
                // block still clears algk and calls the writer's closing method for this element.
                if (!a.__n44b977c5a62e178b77d1971d(this)) {
                    return;
                }
                base.Serialize(a);
                algk(a);
                a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499613));
                string    b = GetKind();
                // A null kind calls a separate writer method, a kind equal to the value compared
                // on the next check writes nothing after the key, and any other string is written.
                if (b==null) {
                    a.__n939bf9a9f8b22deef6899a7c();
                }
                if (b!=StringTable.adwg(1990482112) && b!=null) {
                    a.__nb37deacc37298ade0c624e89(b);
                }
                a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487697));
                GetName2();
                a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496586));
                GetText();
            }
            catch (System.Exception e) {
                // Any exception is handed to the writer together with this element instead of
                // propagating.
                a.__n5af374e949600c2c55db5594(this, e);
            }
            finally {
                // Undoes the algk(a) set before writing, on every path out of the try block.
                algk(null);
                a.__nc727bfa483894b81e42e2a03(this);
            }
        }
        
        public string GetName2() {
            return alhb(StringTable.adwg(1990487697));
        }
        
        public void SetName2(string a) {
            alhc(StringTable.adwg(1990487697), a);
        }
        
        public override string GetText() {
            return alhb(StringTable.adwg(1990496586));
        }
        
        public override void __n048c5489ecde02f6902d19f0(string a) {
            alhc(StringTable.adwg(1990496586), a);
        }
        
        public override void Reset() {
            base.Reset();
        }
    }
    //======================================================================================
