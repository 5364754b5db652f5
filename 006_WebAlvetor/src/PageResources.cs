/*
 * Holds a page's parsed element list and its IdSequenceList catalog; both start null.
 */
using System.Collections.Generic;

internal sealed class PageResources{
public List<ParsedElement> Items;
public IdSequenceList Catalog;
public PageResources(){
}
}
