/*
 * Tracks elements as a visitor walks a document tree. It can record the type name of each element
 * it visits, keeps a stack of per-element state that BuildElementPath turns into a readable path,
 * counts reference atoms by object number, and detects a dictionary or array atom reached through
 * more than one element. BeginElement and EndElement must come in pairs. BeginElement pushes state
 * and raises a use count, and EndElement lowers the count and pops the state. The type-name set
 * and the state stack are optional, and when either is null that part of the bookkeeping is
 * skipped.
 */
using System;
using System.Diagnostics;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using WebAlvetor;

#pragma warning disable 1570, 1573, 1574, 162, 219, 414, 649, 693, 1587, 1591, 1712
/// <remarks/>
internal abstract class ElementTracker : ContentVisitor {

   /// <remarks/>
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] private System.Collections.Generic.Dictionary<int, int> refCounts = new System.Collections.Generic.Dictionary<int, int>();

   /// <remarks/>
   [DebuggerBrowsable(DebuggerBrowsableState.Never)] private System.Collections.Generic.Dictionary<nint,ElementTracker.TrackedElement> trackedAtoms = new System.Collections.Generic.Dictionary<nint,ElementTracker.TrackedElement>(new NativeIntComparer());

   /// <summary>
   /// When set, this collects the runtime type name of every element passed to BeginElement; it
   /// stays null until SetSeenTypeNames is called.
   /// </summary>
   private System.Collections.Generic.HashSet<string> seenTypeNames;

   /// <summary>
   /// Holds one state per open element, with the innermost on top; BeginKey and BeginIndex write
   /// into the top entry.
   /// </summary>
   private System.Collections.Generic.Stack<ElementState> elementStack;

   /// <remarks/>
   public ElementTracker() : base() {}
   
   /// <remarks/>
   public static System.Collections.Generic.HashSet<string> CreateDefaultTypeNames() { return new System.Collections.Generic.HashSet<string>(LookupTables.StringTable); }
   
   /// <remarks/>
   public System.Collections.Generic.HashSet<string> GetSeenTypeNames() { return seenTypeNames; }
   
   /// <remarks/>
   public void SetSeenTypeNames(System.Collections.Generic.HashSet<string> a) {  seenTypeNames = a; }
   
   /// <remarks/>
   public System.Collections.Generic.Stack<ElementState> GetElementStack() { return elementStack; }
   
   /// <remarks/>
   public void SetElementStack(System.Collections.Generic.Stack<ElementState> a) {  elementStack = a; }

   /// <remarks/>
   public System.Collections.Generic.HashSet<int> GetTrackedRefIds() { return new System.Collections.Generic.HashSet<int>(refCounts.Keys); }

   /// <remarks/>
   public override bool BeginElement(WebAlvetor.IG.Elements.Element a) {
      // This runs before any check below, so elements that are later refused are still recorded.
      if (GetSeenTypeNames()!=null) { GetSeenTypeNames().Add(a.GetType().Name); }
      if (GetElementStack()!=null) { GetElementStack().Push(new ElementState(a)); }
      if (a.GetParent()!=null) {
         Atom atom = a.GetAtom();
         // Only container atoms are tracked by address, and root elements (those with no parent)
         // are never tracked.
         if (atom is DictAtom || atom is ArrayAtom) {
            nint address = WebAlvetor.IG.Elements.Element.GetAtomAddress(atom);
            ElementTracker.TrackedElement tracked = null;           
            trackedAtoms.TryGetValue(address, out tracked);
            // A conflict means the same atom address is already open under a different element
            // object, which indicates a shared or cyclic container.
            bool conflict = tracked!=null && !ReferenceEquals(tracked.Owner, a);
            if (tracked==null) { tracked = new ElementTracker.TrackedElement(a); }
            // The count is raised even on conflict, because the Accept methods shown still call
            // EndElement from their finally block, and that call lowers it again.
            tracked.UseCount++;
            trackedAtoms[address] = tracked;
            // Refusing the element stops the caller's Accept from visiting its children.
            if (conflict) { Finish(); return false; }
         }
      }
      int refCount = 0;
      ReferenceAtom2 reference = a.GetReference();
      if (reference!=null) { refCounts.TryGetValue(reference.ObjectNumber, out refCount); }
      // Elements with a parent are always entered here; a root element is refused once its object
      // number has a positive count. For example, after ProcessResource has seen object 7 twice, a
      // root element referencing 7 gets refCount 2 and returns false.
      return refCount<=0 || a.GetParent()!=null;
   }
   
   /// <remarks/>
   public override void EndElement(WebAlvetor.IG.Elements.Element a) { 
      if (a.GetParent()!=null) {
         Atom atom = a.GetAtom();
         if (atom is DictAtom || atom is ArrayAtom) {
            nint address = WebAlvetor.IG.Elements.Element.GetAtomAddress(atom);
            ElementTracker.TrackedElement tracked = null;
            trackedAtoms.TryGetValue(address, out tracked);
            // Post-decrement compares the old value. When the count goes from 1 to 0 the entry is
            // set to null rather than removed, so the next BeginElement for that address creates a
            // fresh TrackedElement.
            if (tracked.UseCount--==1) { trackedAtoms[address] = null; }
         }
      }
      // This pop balances the push in BeginElement, which happens even when BeginElement returns
      // false.
      if (GetElementStack()!=null) { GetElementStack().Pop().GetElement(); } 
   }

   /// <remarks/>
   public override void BeginKey(string a) { if (GetElementStack()!=null) { GetElementStack().Peek().SetText(a); } }

   /// <remarks/>
   public override void BeginIndex(int a) { if (GetElementStack()!=null) { GetElementStack().Peek().SetIndex(a); } }

   /// <remarks/>
   public override void ProcessResource(ReferenceAtom2 a) {
      if (a!=null) {
         // A null reference is ignored. Otherwise the count for its object number starts at 0 when
         // missing and rises by one per call.
         int id = a.ObjectNumber; int count=0;
         refCounts.TryGetValue(a.ObjectNumber, out count);
         refCounts[id] = count+1;
      }
   }

   /// <remarks/>
   public override void ReportTypeMismatch(string a, string b, Atom e) { if (e is ReferenceAtom2) { ProcessResource((ReferenceAtom2)e); } }

   /// <remarks/>
   public string BuildElementPath() {
      string path = string.Empty;
      ElementState state;
      int i;
      WebAlvetor.IG.Elements.Element previous;
      // Stack.ToArray lists the top element first, so the loop runs from the last index down to
      // walk from the outermost state to the innermost.
      ElementState[] states = GetElementStack().ToArray();
      previous = null;
      for(i=GetElementStack().Count-1;i>=0;i--)
      {state=states[i];
         // Consecutive states for the same element are collapsed into one path segment, and a
         // separator goes only between segments.
         if (!ReferenceEquals(state.GetElement(), previous)) {
            if (previous!=null) { path+=ManifestStrings.ResolveString(-42046708); }
            path+=state.GetElement().GetType().Name;
            if (state.GetElement().GetReference()!=null) { path+=ManifestStrings.ResolveString(-42041776) + state.GetElement().GetReference().ObjectNumber + ManifestStrings.ResolveString(-42041671); }
            // Key text written by BeginKey is appended only when it is non-empty.
            if (state.GetText().Length>0) { path+=ManifestStrings.ResolveString(-42026200) + state.GetText() + ManifestStrings.ResolveString(-42026207); }
         }
         previous = state.GetElement();
      }
      return path;
   }
   
   /// <remarks/>
   private sealed class TrackedElement {

      /// <remarks/>
      public WebAlvetor.IG.Elements.Element Owner;

      /// <remarks/>
      public int UseCount;

      /// <remarks/>
      public TrackedElement(WebAlvetor.IG.Elements.Element a) { Owner = a; UseCount = 0; }
   }
}
#pragma warning restore 1570, 1573, 1574, 162, 219, 414, 649, 693, 1587, 1591, 1712
