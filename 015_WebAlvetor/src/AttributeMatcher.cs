/*
 * Builds matchers from a parsed dictionary. Create reads one fixed entry from the context's
 * dictionary and resolves it through the MatchHandler delegate. From what it finds, it returns a
 * DictionaryMatcher, an EmptyMatcher or the caller's fallback. Resolve is the resolver entry point
 * and returns the current matcher when Create yields nothing. The handler is stored once at
 * construction and passed to every lookup, so all resolution for one matcher goes through the same
 * delegate.
 */
using System;
using WebAlvetor.IG.Atoms;

internal abstract class AttributeMatcher
    : ResourceResolver {
    MatchHandler handler;
              public abstract int Priority();
                                    public abstract string Label();
                                                                  public abstract AtomDictionary Target();
                                                                                                       protected AttributeMatcher(MatchHandler handler) {
        this.handler = handler; }


    public override ResourceResolver Resolve(ParseContext context, out PendingState state) {
        state = new PendingState(this, null);
        // Create gets no fallback here, so it returns null only when the context value is not a
        // dictionary or the entry is an end atom, and in those cases the matcher itself is
        // returned.
        return Create(handler, context, null) ?? this; }


    /// <summary>
    /// Nothing is held per value, so releasing does nothing.
    /// </summary>
    protected override void Release(object value) { }


    protected override ParseContext ResolveObject(ref Atom atom) {
        return ResolveObject(handler, ref atom); }


    static ParseContext ResolveObject(MatchHandler handler, ref Atom atom) {
        bool found;
        found = false;
        CacheEntry entry;
        // The handler receives the atom and overwrites it through its out parameter, while found
        // starts false and is passed by ref for the handler to set. A null entry means no cached
        // resolution, and the atom keeps whatever the handler wrote.
        entry = handler(atom, out atom, ref found);
        if (entry == null) {
            return null; }

        // On a hit the cached value replaces the atom and the cached context is returned, which
        // lets Create take its source from that context.
        atom = entry.Value;
        return entry.Context; }


    public static AttributeMatcher Create(MatchHandler handler, ParseContext context, DictionaryMatcher fallback) {
        AtomDictionary dictionary;
        dictionary = context.Value as AtomDictionary;
        if (dictionary == null) {
            return fallback; }

        Atom entry;
        entry = dictionary[StringTable.Get(1990524530)];
        ParseContext entryContext;
        entryContext = ResolveObject(handler, ref entry);
        if (TokenReaderBase.IsEndAtom(entry)) {
            return fallback; }

        dictionary = entry as AtomDictionary;
        // A missing, non-dictionary or empty entry yields the fallback, or an EmptyMatcher bound
        // to the context source when no fallback was given.
        if (dictionary == null || dictionary.Count <= 0) {
            AttributeMatcher result;
            result = fallback;
            if (fallback == null) {
                result = new EmptyMatcher(handler, context.Source); }

            return result; }

        // Without a cache context the matcher keeps the outer source plus the lookup key; with one
        // it uses the resolved context's source and no key.
        if (entryContext == null) {
            return new DictionaryMatcher(handler, dictionary, context.Source, StringTable.Get(1990524530), fallback); }

        return new DictionaryMatcher(handler, dictionary, entryContext.Source, null, fallback); }


    internal delegate CacheEntry MatchHandler(Atom atom, out Atom resolved, ref bool found); }
