/*
 * Builds a file-attachment annotation whose appearance element holds a rectangle and an annotation
 * dictionary carrying the embedded file. The two public constructors differ only in where the file
 * comes from: one reads it from a path, the other takes bytes, a name and two timestamps. Both set
 * the dictionary's title, value and default, attach an appearance element and add the file object.
 * They then hand the dictionary to the appearance. The internal constructor, built from a key and
 * resolver, only creates an appearance element bound to this instance.
 */
using System;
using System.IO;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#pragma warning disable

internal sealed class FileAttachmentAnnotation : Annotation3 {
	
	private TitledTextElement appearance;
	
	public FileAttachmentAnnotation(Document3 document, Rectangle2 rect, string path) : base(document, StringTable.adwg(1990457901)) {
		this.SetAppearance(new TitledTextElement(GetAtomState().algq()));
		this.GetAppearance().spw(new RectangleElement((Atom)AtomList.jxz(rect), (ParseContext)this));
		AnnotationDictionary dictionary = new AnnotationDictionary((Element)this.GetAppearance(), (InitMode)0);
		dictionary.SetTitle(StringTable.adwg(1990482872));
		// FileInfo.Name drops the directory, so only the bare file name becomes the value and the
		// default.
		FileInfo fileInfo = new FileInfo(path);
		dictionary.SetValue(fileInfo.Name);
		dictionary.SetDefault(fileInfo.Name);
		dictionary.pdt(new AppearanceElement((Element)this.GetAppearance(), (InitMode)0));
		dictionary.pds().acnn(CreateFromFile(fileInfo));
		this.GetAppearance().tjp(dictionary);
	}
	
	public FileAttachmentAnnotation(Document3 document, Rectangle2 rect, byte[] data, string name, DateTime created, DateTime modified) : base(document, StringTable.adwg(1990457901)) {
		this.SetAppearance(new TitledTextElement(GetAtomState().algq()));
		this.GetAppearance().spw(new RectangleElement((Atom)AtomList.jxz(rect), (ParseContext)this));
		AnnotationDictionary dictionary = new AnnotationDictionary((Element)this.GetAppearance(), (InitMode)0);
		dictionary.SetTitle(StringTable.adwg(1990482872));
		dictionary.SetValue(name);
		dictionary.SetDefault(name);
		dictionary.pdt(new AppearanceElement((Element)this.GetAppearance(), (InitMode)0));
		// The caller's name and timestamps are passed through as given; the file's content comes
		// only from the byte array.
		dictionary.pds().acnn(CreateFromBytes(data, name, created, modified));
		this.GetAppearance().tjp(dictionary);
	}
	
	internal FileAttachmentAnnotation(ElementContextKey key, AtomResolver2 resolver) : base(key, resolver) {
		this.SetAppearance(new TitledTextElement((ParseContext)this));
	}
	
	public TitledTextElement GetAppearance() {
		return this.appearance;
	}
	
	private void SetAppearance(TitledTextElement value) {
		this.appearance = value;
	}
}
