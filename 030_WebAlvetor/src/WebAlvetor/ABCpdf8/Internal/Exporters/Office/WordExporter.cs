using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.IO.Packaging;
using System.Xml;
using WebAlvetor.ABCpdf8.Internal.Exporters.HTML;
using WebAlvetor.ABCpdf8.Internal.Render;


namespace WebAlvetor.ABCpdf8.Internal.Exporters.Office {
	internal sealed class WordExporter : IExporter, IPageContentSink, IDisposable {
			
		//
		// Constants
		//		
		
		public const	string					MainXmlNS							= "http://www.w3.org/XML/1998/namespace";
		public const	string					CompatibilityNS						= "http://schemas.openxmlformats.org/markup-compatibility/2006";
		public const	string					OfficeNS							= "urn:schemas-microsoft-com:office:office";
		public const	string					RelationshipsNS						= "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
		public const	string					MathNS								= "http://schemas.openxmlformats.org/officeDocument/2006/math";
		public const	string					VmlNS								= "urn:schemas-microsoft-com:vml";
		public const	string					WordDrawingNS						= "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing";
		public const	string					WordNS								= "urn:schemas-microsoft-com:office:word";
		public const	string					WordprocessingNS					= "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
		public const	string					WordmlNamespace						= "http://schemas.microsoft.com/office/word/2006/wordml";
		
		//
		// Data Members
		//
		
		private readonly XSaveOptions			mSaveOptions;				// copy of save options
		
		private XSaveOptions.EmbeddedGraphicsType mEmbeddedGraphics;        // control graphics saving
		private XSaveOptions.FontSubstitutionType mFontSubstitution;        // control font substitution
		

		private WordPage						mWordPage;					// page handler we are currently using
		private Package							mXmlPackage;				// main package
		private PackagePart						mMainDocumentPart;			// main document within package
		private PackagePart 					mSettingsPart;				// settings part of package
		private XmlDocument						mDocument;					// overall document object
		private XmlElement						mBody;						// elements within document
		private OpenXmlFactory					mXmlFactory;				// factory for document
		private int								mPageNumber;				// current page number
		private FontTable						mFonts;						// table of fonts
		private XmlNamespaceManager				mNamespaceManager;			// namespace to use (if XML)
		private double							mResScaleX = 1.0;			// x resolution scaling
		private double							mResScaleY = 1.0;			// y resolution scaling
		private PdfFont							mCurrentFont;				// current font as set by PDF
		private GraphicsStack					mGraphicsStack =
													new GraphicsStack();	// used to track changing graphics state
		private uint							mPageObjectCounter;			// identifier for next object on page
		private int								mRelIdCounter;				// identifier for relationship
		private Dictionary<string, HashableObject>
												mPageObjects = new Dictionary<string, HashableObject>();	// name => drawing object
		private Dictionary<string, Style>		mStyles = new Dictionary<string, Style>();				// style list
		private ImageCache						mImages = new ImageCache();	// image cache
		private CompressionOption				mCompression;				// compression setting
		
		//
		// Construction
		//
		
        public WordExporter(Stream inStream, Doc inDoc) {				
			mSaveOptions = inDoc.SaveOptions;	
			ProcessSaveOptions();			
			mPageNumber = 1;
			
			/* create the package and the main document part of the package */
			mXmlPackage = Package.Open(inStream, FileMode.OpenOrCreate);
			
			Uri mainDocumentUri = new Uri("/word/document.xml", UriKind.Relative);
			string mainDocumentType = "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml";
			mMainDocumentPart = mXmlPackage.CreatePart(mainDocumentUri, mainDocumentType, Compression);
			
			// Relationship ids come from one counter shared by the package and the parts: the main
			// document gets rId1 and settings rId2.
			string mainDocumentRelId = String.Format("rId{0}", NextRelIdCounter());
			mXmlPackage.CreateRelationship(
				new Uri(mainDocumentUri.ToString().Substring(1), UriKind.Relative),
				TargetMode.Internal,
				"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument",
				mainDocumentRelId);
			
			/* set up the settings part and the correct compatibility information */
			Uri settingsPartUri = new Uri("/word/settings.xml", UriKind.Relative);
			string settingsPartType = "application/vnd.openxmlformats-officedocument.wordprocessingml.settings+xml";
			mSettingsPart = mXmlPackage.CreatePart(settingsPartUri, settingsPartType, Compression);
			mMainDocumentPart.CreateRelationship(new Uri("settings.xml", UriKind.Relative),
				TargetMode.Internal,
				"http://schemas.openxmlformats.org/officeDocument/2006/relationships/settings", "rId" + this.NextRelIdCounter());
		
			/* creat the document part and open the main document tags */			
			mDocument = new XmlDocument(NameSpaceManager.NameTable);
			// Prefixes are declared on the root so that child elements created with these
			// namespaces serialize with short prefixes.
			XmlElement rootNode = mDocument.CreateElement("w", "document", WordprocessingNS);
			
			rootNode.SetAttribute("xmlns:ve", CompatibilityNS);
			rootNode.SetAttribute("xmlns:o", OfficeNS);
			rootNode.SetAttribute("xmlns:r", RelationshipsNS);
			rootNode.SetAttribute("xmlns:m", MathNS);
			rootNode.SetAttribute("xmlns:v", VmlNS);
			rootNode.SetAttribute("xmlns:wp", WordDrawingNS);
			rootNode.SetAttribute("xmlns:w10", WordNS);
			rootNode.SetAttribute("xmlns:wne", WordmlNamespace);
			mDocument.AppendChild(rootNode);
			               
			mBody = mDocument.CreateElement("w", "body", WordprocessingNS);
			mDocument.DocumentElement.AppendChild(mBody);
			
			mXmlFactory = new OpenXmlFactory(WordprocessingNS);
			mFonts = new FontTable(this);
		}	
		
		private void ProcessSaveOptions()
		{
			// EmbeddedGraphics None falls back to Vml; any value other than Vml or Image is
			// rejected with an exception.
			if (mSaveOptions.EmbeddedGraphics != XSaveOptions.EmbeddedGraphicsType.None)
			{
				if (mSaveOptions.EmbeddedGraphics != XSaveOptions.EmbeddedGraphicsType.Vml &&
					mSaveOptions.EmbeddedGraphics != XSaveOptions.EmbeddedGraphicsType.Image &&
					mSaveOptions.EmbeddedGraphics != XSaveOptions.EmbeddedGraphicsType.None)
				{
					throw (PDFException.Create(
						string.Format("Unsupported path implementation in Word exporter: {0}.",
						mSaveOptions.EmbeddedGraphics.ToString())));
				}
				else
				{
					mEmbeddedGraphics = mSaveOptions.EmbeddedGraphics;
				}
			}
			else
			{
				mEmbeddedGraphics = XSaveOptions.EmbeddedGraphicsType.Vml;
			}

			// FontSubstitution None is treated as Missing.
			if (mSaveOptions.FontSubstitution == XSaveOptions.FontSubstitutionType.None)
			{
				mFontSubstitution = XSaveOptions.FontSubstitutionType.Missing;
			}
			else
			{

				mFontSubstitution = mSaveOptions.FontSubstitution;
			}
		}
		
		/* clean up resources */
		public void Close() {
            // Close finishes the last page and writes both XML parts before closing the package;
            // Dispose below only releases resources and writes nothing.
            if(mWordPage != null) {
				mWordPage.Parent = mBody;
	            // The last page has no following StartPage to flush it, so it is serialized here
	            // into the body.
	            mWordPage.Serialize(mXmlFactory, Document);
	            mWordPage.Dispose();
	            mWordPage = null;
			}

			if(mFonts != null) {
				mFonts.Dispose();
				mFonts = null;
			}
			
            if(mXmlPackage != null) {	            
	            // Must run before mXmlPackage.Close, because a closed package cannot accept part
	            // streams.
	            WriteToPart(mDocument, mMainDocumentPart);
	            
	            // The settings part sets compatibilityMode 14, which asks Word to open the file in
	            // its 2010 layout mode.
	            WriteToPart(CreateOffice2010SettingsXmlI(mNamespaceManager.NameTable, mXmlFactory), mSettingsPart);
            
				mXmlPackage.Close();
				mXmlPackage = null;
			}		        

	        // Page objects are disposed only after serialization, because serializing still reads
	        // them.
	        foreach (HashableObject obj in mPageObjects.Values)
	        {
	            IDisposable dispObj = obj as IDisposable;
	            if (dispObj != null)
	            {
	                dispObj.Dispose();
	            }
	        }

	        mPageObjects.Clear();
	        mImages.Clear();

		}
		
		/* more aggressive clean up - need to catch cases where exceptions are thrown */
		public void Dispose()
		{
			if(mWordPage != null) {
	            mWordPage.Dispose();
	            mWordPage = null;
			}

			if(mFonts != null) {
				mFonts.Dispose();
				mFonts = null;
			}
			
            if(mXmlPackage != null) {
				mXmlPackage.Close();
				mXmlPackage = null;
			}		        

	        foreach (HashableObject obj in mPageObjects.Values)
	        {
	            IDisposable dispObj = obj as IDisposable;
	            if (dispObj != null)
	            {
	                dispObj.Dispose();
	            }
	        }

	        mPageObjects.Clear();
	        mImages.Clear();
		}
		
		/* write it all to the XML package */
		public void WriteToPart(XmlDocument inDocument, PackagePart inPart) {
		    // Writing with FileMode.Create replaces any earlier content of the part.
		    using (StreamWriter writer = new StreamWriter(inPart.GetStream(FileMode.Create, FileAccess.Write)))
		    {
		        XmlWriterSettings xws = new XmlWriterSettings();
		        xws.Indent = false;
		        xws.NewLineOnAttributes = false;
		        using (XmlWriter xwrite = XmlWriter.Create(writer, xws))
		        {
		            inDocument.WriteTo(xwrite);
		            xwrite.Flush();
		        }
		    }
		}
		
		//
		// Interface IPageContentSink
		//
			
		int IPageContentSink.RequiredRuntimeVersion {
			get { return 3; }
		}
	
	    void IPageContentSink.SetRenderForPage(WebAlvetor.ABCpdf8.Internal.Render.NRender inRender ) {        	        
	        /* work out resolution */
	        mResScaleX = 1.0;
	        double dstRes = inRender.GetOptionDouble(XMethod.DotsPerInchX);
	        if(dstRes != 72.0) {
	            // Only scale when 72 / dstRes stays finite and meaningful: a tiny resolution must
	            // not overflow the division, and a huge one must not shrink the scale to nothing.
	            // For example, 144 dpi gives a scale of 0.5, so page units map back to 72 per
	            // inch.
	            if((dstRes < 1.0 && dstRes * double.MaxValue > 72.0) || (dstRes >= 1.0 && dstRes * 2.220446049250313e-16 < 72.0)) {
	                mResScaleX = 72.0 / dstRes;
				}
			}
	        
	        /* work out resolution - y direction */	        
	        mResScaleY = 1.0;
	        dstRes = inRender.GetOptionDouble(XMethod.DotsPerInchY);
	        if(dstRes != 72.0) {
	            // Same overflow and underflow guard as for x; any rejected or 72 dpi value leaves
	            // the scale at 1.0.
	            if((dstRes < 1.0 && dstRes * double.MaxValue > 72.0) || (dstRes >= 1.0 && dstRes * 2.220446049250313e-16 < 72.0)) {
	                mResScaleY = 72.0 / dstRes;
				}
	        }
	    }
		
	    void IPageContentSink.StartPage(WebAlvetor.ABCpdf8.Internal.Render.PdfPage inPdfPage) {
	    
			// The previous page is serialized before its objects are disposed below, because
			// serialization resolves text, paths and pictures through mPageObjects by hash.
			if(mWordPage != null) {
				mWordPage.Serialize(mXmlFactory, Document);
	            mWordPage.Dispose();
	            mWordPage = null;
			}	        
	        
			
	        // Object identifiers restart at 1 on every page, and hashes only need to be unique
	        // within one page, so the object table is emptied here as well.
	        mPageObjectCounter = 1;
	        
	        /* clean up objects created on last page */
	        foreach (HashableObject obj in mPageObjects.Values)
	        {
	            IDisposable dispObj = obj as IDisposable;
	            if (dispObj != null)
	            {
	                dispObj.Dispose();
	            }
	        }

	        mPageObjects.Clear();
	        
	        
	        /* create a new page we'll hold objects in */
	        mWordPage = new WordPage(inPdfPage, mPageNumber++, mResScaleX, mResScaleY);
	        // The exporter takes ownership of every object it is handed and disposes it once its
	        // data has been recorded.
	        inPdfPage.Dispose();
	    }
	
	    void IPageContentSink.EndPage(PdfPageLayout inPageLayout) {
	        // A page with no layout produces no paragraphs, and mWordPage.Parent keeps its earlier
	        // value.
	        if(!inPageLayout.HasLayout) {
	            inPageLayout.Dispose();
	            return;
	        }
	        
			mWordPage.SetLayout(inPageLayout);

	        WordParagraph[] paragraphs = new WordParagraph[inPageLayout.Paragraphs.Length];
	        WordParagraph paragraph = null;
	        WordParagraph prior = null;
	        int pcount = 0;

			//gather paragraphs into a list, we will then serialize them in the correct order
	        try {
	            for(int i = 0; i < inPageLayout.Paragraphs.Length; i++) {
	                paragraph = new WordParagraph(this, inPageLayout.Paragraphs[i], inPageLayout);

	                /* check that we're on the page */
	                if(paragraph.Bottom < 0.0 || paragraph.Top > mWordPage.Height || paragraph.Right < 0.0 || paragraph.Left > mWordPage.Width) {
	                    paragraph.Dispose();
	                    continue;
	                }

					paragraphs[pcount] = paragraph;
					pcount++;
				    			        
			        // Only flowing (non-fixed) paragraphs are chained, and only to the previous
			        // flowing paragraph in the same column; fixed ones break no chain.
			        if(!paragraph.Fixed) {
						if(prior != null && prior.Column == paragraph.Column) {
							paragraph.Previous = prior;
							prior.Next = paragraph;								
						}
						prior = paragraph;
					}
					
				    
				}
				// Cleared so the finally block does not dispose a paragraph that is already owned
				// by the array.
				paragraph = null;

				
				if(pcount > 0) {				
					WordParagraph.PageContext pageContext = new WordParagraph.PageContext();
					for(int i = 0; i < pcount; ++i) {
						paragraphs[i].Serialize(mXmlFactory, ref pageContext);
					}
					prior = paragraphs[pcount - 1 ];					
				} else {
					// When every paragraph was off the page, an empty paragraph is created so the
					// page still has a paragraph property element to attach to.
					paragraph = new WordParagraph(this, inPageLayout);
					prior = paragraph;
					prior.CreateParagraphElements(mXmlFactory);
				}
				
				// The page content is later serialized under the last paragraph's properties, so
				// this must run after all paragraphs have been serialized.
				mWordPage.Parent = prior.LastParPr;
				          	            
	        } finally {
	            if(paragraph != null) {
	                paragraph.Dispose();
	            }
	            
	            // Runs even if serialization throws, so every kept paragraph is released; the ones
	            // dropped in the loop were released already.
	            for(int i = 0; i < pcount; ++i) {
	            	paragraphs[i].Dispose();
	            }
	            
	        }
	        
	        inPageLayout.Dispose();
	    }
	
	    bool IPageContentSink.AddText(WebAlvetor.ABCpdf8.Internal.Render.PdfText inPdfText) {
	    	
	        TextObject codeTextObject = new TextObject(inPdfText, mPageObjectCounter++);
	        mPageObjects.Add(codeTextObject.Hash, codeTextObject);
	        
	        inPdfText.ManagedInfo.Set(MakeHash(codeTextObject.Hash, null));
	        inPdfText.Dispose();
	        return true;
	    }
	
	    void IPageContentSink.AddPath(PdfPath path) {
        
            Drawing drawing = DrawingPath.MakeDrawing(this, Document, path, mPageObjectCounter);
            
            if(drawing == null) {
                path.Dispose();
                return;
            }
            
            
            string matrix = drawing.AddPath(path);                
            
			/* see if we have already dealt with a matching path on this page */
			HashableObject existingObj;
		    // Paths with the same hash on one page share a single drawing; the duplicate is
		    // disposed and only the new matrix is recorded.
		    if (mPageObjects.TryGetValue(drawing.Hash, out existingObj))
		    {
                /* this path matches an existing path on this page, create a link to it */
                drawing.Dispose();                
                drawing = (Drawing)existingObj;
		    }
		    else
		    {            /* first occurance of this path on this page */
                if(drawing.Image != null)
                    drawing.Image.Embed();

	            // The counter only advances when a new object is stored, so identifiers on a page
	            // stay consecutive.
	            mPageObjectCounter++;
	            mPageObjects.Add(drawing.Hash, drawing);
		    }
			
	        // The tag stored on the render object has the form "objectHash styleHash matrix"; the
	        // Get* lookups split it on spaces.
	        path.ManagedInfo.Set(MakeHash(drawing.Hash, matrix));
	        path.Dispose();
	    }

        /// <summary>
        /// Record the bitmap being rendered into the exported file
        /// </summary>
        /// <param name="inBitmap">to be rendered</param>
		void IPageContentSink.AddBitmap(PdfBitmap inBitmap) {
			
			/* have a go at embedding locally cached bitmap */
			DrawingPicture picture;
			picture = new DrawingPicture(this, Document, mPageObjectCounter);
			
			picture.CreateHash(inBitmap);
						  
			HashableObject existingObj;
			string matrix;
			
		    // A repeated bitmap reuses the stored picture, but its matrix is still computed so
		    // each placement keeps its own position.
		    if (mPageObjects.TryGetValue(picture.Hash, out existingObj))
		    {
				/* add link to existing local image */
				picture.Dispose();
				picture = (DrawingPicture)existingObj;
				matrix = picture.AddBitmap(inBitmap);
			} else {
				
				/* embed the image */
	            matrix = picture.AddBitmap(inBitmap);
	            
	            if(picture.Image != null)
   	            	picture.Image.Embed();
	            
	            mPageObjectCounter++;				
				mPageObjects.Add(picture.Hash, picture);
			}
			
			inBitmap.ManagedInfo.Set(MakeHash(picture.Hash, matrix));
			inBitmap.Dispose();		  
	    }

        /// <summary>
        /// Record the bitmap being rendered into the exported file
        /// </summary>
        /// <param name="inBitmap">to be rendered</param>
	    void IPageContentSink.AddCachedBitmap(PdfCachedBitmap inBitmap) {
			
			/* have a go at embedding locally cached bitmap */
			DrawingPicture picture;

			picture = new DrawingPicture(this, Document, mPageObjectCounter);
			
			picture.CreateHash(inBitmap);
						  
			HashableObject existingObj;
			string matrix;
			
		    // Same reuse rule as AddBitmap: one embedded image per hash per page, with a matrix
		    // for each placement.
		    if (mPageObjects.TryGetValue(picture.Hash, out existingObj))
		    {
				/* add link to existing local image */
				picture.Dispose();
				picture = (DrawingPicture)existingObj;
				matrix = picture.AddBitmap(inBitmap);
			} else {
				/* embed the image */	            
	            matrix = picture.AddBitmap(inBitmap);

	            if(picture.Image != null)
   	            	picture.Image.Embed();
	           
	            mPageObjectCounter++;
				mPageObjects.Add(picture.Hash, picture);
			}
			
			inBitmap.ManagedInfo.Set(MakeHash(picture.Hash, matrix));
			inBitmap.Dispose();		  
	    }

        /// <summary>
        /// Record the clipping region being rendered into the exported file
        /// </summary>
        /// <param name="inRegion">to be rendered</param>
        void IPageContentSink.AddClip(PdfRegion inRegion) {
            /* just create a clipping region now */
            mGraphicsStack.NewClip(new RenderUtils.GeometryProxy(inRegion));
            inRegion.Dispose();
	    }

        /// <summary>
        /// Record a graphics state save being rendered into the exported file
        /// Track these with a stack of graphics state class instances
        /// </summary>
		void IPageContentSink.SaveGraphicsState() {
			mGraphicsStack.Save();
			
	    }

        /// <summary>
        /// Record a graphics state restore being rendered into the exported file, pull 
        /// previously pushed graphics state to be used
        /// </summary>
		void IPageContentSink.RestoreGraphicsState() {			
			mGraphicsStack.Restore();
	    }

        /// <summary>
        /// Record font substitution being rendered into the exported file
        /// Unlike the majority of other formats, word markup uses fonts in the flow of markup, so
        /// we keep track of the current font for later reference
        /// </summary>
        /// <param name="inFont">to be rendered</param>
		bool IPageContentSink.SubstituteFont(PdfFont inFont) {
					
						
			// A null result means the font cannot be used; the render is told so by returning
			// false.
			PdfFont fontSubstitute = mFonts.AddFont(mXmlFactory, inFont);
			
			if(fontSubstitute == null) {
				inFont.Dispose();
				return false;
			}
			
			mCurrentFont = fontSubstitute;
			
			// The incoming font is kept alive only when it became the current font itself.
			if(mCurrentFont != inFont)
				inFont.Dispose();
			
			return true;
	    }

        /// <summary>
        /// Shades are not written to the exported file; the shade is simply released
        /// </summary>
        /// <param name="pattern">shade to be rendered</param>
		void IPageContentSink.PaintShade(PdfPatternBitmap pattern) {
			
			/* not handled at the moment */
			
			pattern.Dispose();
	    }

        /// <summary>
        /// Record a color change being rendered into the exported file
        /// Keep track of the current color state using a graphics state stack
        /// </summary>
        /// <param name="color">to be rendered</param>
		void IPageContentSink.RefreshColor(PdfColor color) {
			
			if(color.Purpose == PdfColorPurpose.Fill) {
				mGraphicsStack.NewFill(new RenderUtils.ColorProxy(color));
			} else if(color.Purpose == PdfColorPurpose.Stroke) {
				mGraphicsStack.NewStroke(new RenderUtils.ColorProxy(color));
	        }
	        color.Dispose();
	    }
	    
	    void IPageContentSink.PushTransparencyGroup(PdfTransparencyGroup group) {
	    	group.Dispose();
	    }
	    
	    void IPageContentSink.PopTransparencyGroup(PdfBlendInfo blendInfo) {
	    	blendInfo.Dispose();
	    }
	    
	    void IPageContentSink.RecycleSoftMask(int softMaskId) {
	    }
			
	    //
		// Member Functions
		//
		
		/* used when serializing - create style on the fly given a complete graphics state */				
		public Style AddStyle() {
			// Styles are deduplicated by hash, so equal graphics states share one Style instance
			// for the whole document.
			Style style = CurrentStyle;
			Style storedStyle;
			
			if(mStyles.TryGetValue(style.Hash, out storedStyle)) {
				return storedStyle;
			}
			
			mStyles.Add(style.Hash, style);
			return style;						
		}
		
		//creates a graphics style object from the current graphics state
		public Style CurrentStyle {
			get { 
				return new Style(mGraphicsStack.Current, mCurrentFont);
			}
		}
		
		/* used when serialization - create a hash describing a paragraph */
		private string MakeHash(string inObjectHash, string inObjectInfo) {
			Style style = this.AddStyle();
			// With no info the tag ends in a trailing space, so splitting it still yields three
			// parts.
			return String.Format("{0} {1} {2}", inObjectHash, style.Hash, inObjectInfo == null ? "" : inObjectInfo);
		}
		
		public HashableObject GetHashableObject(string inHash) {
			string[] hashes = inHash.Split(' ');
			
			if(hashes.Length >= 2) {
				// Throws KeyNotFoundException if the object has been cleared, which happens at the
				// next StartPage or at Close.
				return mPageObjects[hashes[0]];
			}
			return null;
		}
		
		public Style GetStyle(string inHash) {
			string[] hashes = inHash.Split(' ');
			
			if(hashes.Length >= 2) {
				return mStyles[hashes[1]];
			}
			
			return null;
		}
		
		public string GetObjectInfo(string inHash) {
			string[] hashes = inHash.Split(' ');
			
			// The info part is returned only when the tag splits into exactly three parts, so it
			// must contain no spaces.
			if(hashes.Length == 3) {
				return hashes[2];
			}
			return null;
		}
		
		/* create the namespace manager and namespaces to use for the document */
		public XmlNamespaceManager NameSpaceManager {
			get {
				// Created lazily, and the constructor touches it first, so the document and the
				// settings part share one name table.
				if(mNamespaceManager == null) {
					NameTable nt = new NameTable();
					mNamespaceManager = new XmlNamespaceManager(nt);
					mNamespaceManager.AddNamespace("ve", CompatibilityNS);
					mNamespaceManager.AddNamespace("o", OfficeNS);
					mNamespaceManager.AddNamespace("r", RelationshipsNS);
					mNamespaceManager.AddNamespace("m", MathNS);
					mNamespaceManager.AddNamespace("v", VmlNS);
					mNamespaceManager.AddNamespace("wp", WordDrawingNS);
					mNamespaceManager.AddNamespace("w10", WordNS);					
					mNamespaceManager.AddNamespace("w", WordprocessingNS);
					mNamespaceManager.AddNamespace("wne", WordmlNamespace);
				}
				
				return mNamespaceManager;
			}
		}

        /* required by export - we don't want data direct from pages */
		bool IExporter.TransferPageData {
			get { return false; }
		}

        /* required by exporter - we require layout */
		bool IExporter.RequiresTextLayout {
			get { return true; }
		}
		
		/* Set up settings we can use in modern Office */
		
		private static XmlDocument CreateOffice2010SettingsXmlI(XmlNameTable nt, OpenXmlFactory f)
		{
			XmlDocument outDocument = new XmlDocument(nt);		
			outDocument.AppendChild(f.NewElement(outDocument, null, f.NewParam("w:settings")))
				.AppendChild(f.NewElement(outDocument, null, f.NewParam("w:compat")))
				.AppendChild(f.NewElementWithAttributes(outDocument, null,  f.NewParam("w:compatSetting"),
					f.NewParam("w:name", "compatibilityMode"),
					f.NewParam("w:uri", "http://schemas.microsoft.com/office/word"),
					f.NewParam("w:val", "14")));

			return outDocument;
		}
	    
		//
		// Properties
		//
        public WordPage WordPage {
            get { return mWordPage;}
        }
		
		public XmlDocument Document {
			get { return mDocument; }			
		}
		
		public XmlElement Body {
			get { return mBody; }
		}
		
		public XSaveOptions.EmbeddedGraphicsType EmbeddedGraphics {
			get { return mEmbeddedGraphics; }
		}
		
		public XSaveOptions.FontSubstitutionType FontSubstitution {
			get { return mFontSubstitution; }
		}
        
        public Package XmlPackage {
            get { return mXmlPackage; }
        }
		
		public PackagePart MainDocumentPart {
			get { return mMainDocumentPart; }
		}
		
		public ImageCache Images {
			get { return mImages; }			
		}

        public CompressionOption Compression
        {
            get { return mCompression; }
        }
        public int NextRelIdCounter()
        {
            return mRelIdCounter = mRelIdCounter + 1;
        }

	}
}
