/*
 * Keeps a stack of drawing-state frames, each holding a payload, a primary and a secondary
 * color-space style, and a spacing descriptor. Push duplicates the top frame, or makes a fresh one
 * when the stack is empty, so later changes touch only the new frame until Pop brings back the one
 * below. ApplyFrame, the setters and Current all use Peek on the top frame, so a Push must come
 * first; on an empty stack Peek throws InvalidOperationException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.IG.Atoms;
/// <summary>Common Stack.</summary>
internal sealed class StateStack<T0,T1> where T0:PdfImageSupport.ICodec<T0,T1>,new() {

	[DebuggerBrowsable(DebuggerBrowsableState.Never)] private Stack<StateStack<T0,T1>.StackFrame> frames=new Stack<StateStack<T0,T1>.StackFrame>();

	#region Common
	//[[Description("Duplicate the top object.")]]
	public void Push() { frames.Push(frames.Count>0?new StateStack<T0,T1>.StackFrame(frames.Peek()):new StateStack<T0,T1>.StackFrame()); }
	//[[Description("Pop an object.")]]
	public void Pop() { frames.Pop(); }
	/// <summary>
	/// If the top frame already has a payload, a new T0 assigns the incoming value into it;
	/// otherwise the given wrapper itself becomes the payload.
	/// </summary>
	public void ApplyFrame(PdfImageSupport.ValueWrapper<T0,T1> values) {
		var top=frames.Peek().GetPayload(); if(top!=null) { System.Activator.CreateInstance<T0>().Assign(top,values.GetValue()); } else frames.Peek().SetPayload(values); }
	public void SetPrimaryStyle(PdfImageSupport.ColorSpaceInfo mtx) { frames.Peek().SetPrimaryStyle(mtx); }
	public void SetSecondaryStyle(PdfImageSupport.ColorSpaceInfo mtx) { frames.Peek().SetSecondaryStyle(mtx); }
	public void SetSpacing(FontDescriptor o) { frames.Peek().SetSpacing(o); }
	//[[Description("Gets the current frame.")]]
	public StackFrame Current() { return frames.Peek(); }
	#endregion Common

	#region Internal classes
	internal sealed class StackFrame {
		private PdfImageSupport.ValueWrapper<T0,T1> payload;
		private PdfImageSupport.ColorSpaceInfo primaryStyle, secondaryStyle;
		private FontDescriptor spacing;

		#region Constructors
		/// <summary>
		/// A fresh frame starts with both styles black and default color values; payload and
		/// spacing stay null.
		/// </summary>
		public StackFrame() { primaryStyle=new PdfImageSupport.ColorSpaceInfo(Color32.Black(),default(ImageColor.ColorValues)); secondaryStyle=new PdfImageSupport.ColorSpaceInfo(Color32.Black(),default(ImageColor.ColorValues)); }
		/// <summary>
		/// Builds new style and payload wrapper objects from the copied frame, but shares the same
		/// spacing reference.
		/// </summary>
		public StackFrame(StackFrame copy) { primaryStyle=new PdfImageSupport.ColorSpaceInfo(copy.GetPrimaryStyle()); secondaryStyle=new PdfImageSupport.ColorSpaceInfo(copy.GetSecondaryStyle());
			if(copy.GetPayload()!=null) payload=new PdfImageSupport.ValueWrapper<T0,T1>(copy.GetPayload(),null);
			spacing=copy.GetSpacing(); }
		#endregion Constructors
		#region Properties
		public PdfImageSupport.ValueWrapper<T0,T1> GetPayload() { return payload; }
		public void SetPayload(PdfImageSupport.ValueWrapper<T0,T1> value) { payload=value; }
		public PdfImageSupport.ColorSpaceInfo GetPrimaryStyle() { return primaryStyle; }
		public void SetPrimaryStyle(PdfImageSupport.ColorSpaceInfo value) { primaryStyle=value; }
		public PdfImageSupport.ColorSpaceInfo GetSecondaryStyle() { return secondaryStyle; }
		public void SetSecondaryStyle(PdfImageSupport.ColorSpaceInfo value) { secondaryStyle=value; }
		public FontDescriptor GetSpacing() { return spacing; }
		public void SetSpacing(FontDescriptor value) { spacing=value; }
		#endregion Properties
	}
	#endregion Internal classes
}
