/*
 * Builds a resource container for a document. Its resource context gets a rectangle from the given
 * bounds, a dictionary of two appearance streams under two resolved keys taken from the root's
 * form fields, a sequence, an action and a border caption. usePrimary chooses which of the two
 * keys becomes the subtitle.
 */
using System;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

sealed internal class PageLayerFactory : ResourceContainer {
  public PageLayerFactory(Document2 document, XRect2 bounds, Boolean usePrimary): base(document) { GetResourceContext().SetRect(new RectangleElement(ArrayAtom.FindArray(bounds), this)); var streams = new DictElement<AppearanceStream>(GetResourceContext()); streams[ManifestStrings.ResolveString(-42028786)] = ObjectSoup.GetRootHandle().FormFields.GetOnAppearance(); streams[ManifestStrings.ResolveString(-42028752)] = ObjectSoup.GetRootHandle().FormFields.GetOffAppearance(); GetResourceContext().SetSequence(new SequenceElement2(GetResourceContext())); GetResourceContext().GetTable().SetNormal(streams); GetResourceContext().SetAction(new ActionElement(GetResourceContext())); GetResourceContext().GetBorder().SetNormalCaption(ObjectSoup.GetRootHandle().FormFields.OnStateName); GetResourceContext().SetSubtitle((usePrimary ? ManifestStrings.ResolveString(-42028786) : ManifestStrings.ResolveString(-42028752))); }
  internal PageLayerFactory(NativeThingHandle handle, ObjectCollection collection): base(handle, collection) { }
}
