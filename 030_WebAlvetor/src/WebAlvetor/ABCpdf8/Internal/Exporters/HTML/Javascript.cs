using System;
using System.Collections.Generic;
using System.IO;

namespace WebAlvetor.ABCpdf8.Internal.Exporters.HTML {
	internal sealed class Javascript : IDisposable {
		//
		// Private Fields
		//
		private string						mMainFunction;
		private TextWriter					mWriter;
		
		//map from page to named javascript functions to call for that page
		//we must keep functions seperate from one another to prevent clashing variables			
		private Dictionary<uint, List<string>>	mFunctions = new Dictionary<uint, List<string>>();
		
		//
		// Construction
		//
		public Javascript(TextWriter inWriter) {
			mWriter = inWriter;
			mMainFunction = "Draw";
		}
		
		public void Close() {
			if(mWriter != null) {
				// The per-page functions are written only on Close; Dispose releases the writer
				// without writing them.
				WritePageFunctions();
				mWriter.Close();
				mWriter = null;				
			}
		}
		
		public void Dispose() {
			if(mWriter != null) {
				mWriter.Dispose();
				mWriter = null;
			}
		}
		
		private void WritePageFunctions() {
			
			// Dictionary enumeration order is not guaranteed, so pages may come out in any order;
			// each function stands alone, so the order does not matter.
			foreach(uint pageNo in mFunctions.Keys) {
				List<string> functions = mFunctions[pageNo];
				
				// The doubled braces emit a literal "{" so the line reads, for example, "function
				// DrawPage3(){".
				mWriter.WriteLine("function {0}(){{",
					GetFunctionForPage(pageNo));
				
				for(int i = 0; i < functions.Count; i++) {
					mWriter.WriteLine("\t{0}();", functions[i]);			
				}
				
				mWriter.WriteLine("}");
			}			
		}
		
		public void AddFunction(string inFunction, uint inPageNo) {
			List<string> list;
			// The list is created on first use, and functions run in the order they were added.
			if(!mFunctions.TryGetValue(inPageNo, out list)) {
				mFunctions.Add(inPageNo, list = new List<string>());
			}
			
			list.Add(inFunction);
		}		
		
		public string GetFunctionForPage(uint pageNo) {
			// For example, page 3 gives "DrawPage3"; the names are unique per page number.
			return String.Format("DrawPage{0}", pageNo);
		}
			
		//pages will call the function returned by this to draw themselves
		public string MainFunction {
			get { return mMainFunction; }
		}
		
		public Dictionary<uint, List<string>> Functions {
			get { return mFunctions; }
		}
		
		public TextWriter Writer {
			get { return mWriter; }
		}
	}
}
