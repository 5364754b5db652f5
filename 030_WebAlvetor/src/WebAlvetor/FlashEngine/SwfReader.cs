/*
 * Parses an SWF stream in two steps. ReadFullHeader reads the fixed header, uses ProcessHeader to
 * move the tag reader onto an inflating or position-tracking stream, and then reads the movie
 * header. ReadBody then walks the tags into a control list split into frames. The tag reader calls
 * back into ReadControlTagList, RequestResolveFrameLabel and the definition map, so the
 * definitions, exported names and labels gathered here are shared with those callbacks until
 * ReadBody clears them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Text;
namespace WebAlvetor.FlashEngine {
	internal sealed class SwfReader : IDisposable {
		private Stream _baseStream;
		private Boolean _leaveOpen;
		private DefinitionDictionary _defineDict;
		private DefinitionNameDictionary _defineNameDict;
		private Dictionary<string, int> _frameLabelIndexDict;
		private Dictionary<string, List<SwfGoToLabelAction>> _frameLabelRequestDict;
		private SwfTagReader _reader;
		public SwfReader(Stream stream, Boolean leaveOpen) {
			_baseStream=stream;
			_defineDict.Initialize();
			_defineNameDict.Initialize();
			_reader=new SwfTagReader(new BitStream(stream));
			_reader.MapDefinition=_defineDict.Map;
			_reader.ReadControlTagList=ReadControlTagList;
			_reader.RequestResolveFrameLabel=RequestResolveFrameLabel;
			_leaveOpen=leaveOpen;
		}
		public void Close() {
			// The stream closed here is the one the reader holds now, which may be a wrapper.
			// ProcessHeader sets _leaveOpen to false for compressed input, and it builds that
			// inflate wrapper with the caller's flag.
			if(!_leaveOpen) _reader.BaseStream.BaseStream.Close();
			_baseStream=null;
		}
		public void Dispose() {
			Close();
		}
		public String ReadFullHeader(ref SwfHeader outHeader, out int outHeaderLength) {
			// 8 is the fixed signature, version and file length part; ReadMovieHeader may raise
			// it.
			outHeaderLength=8;
			String Result=_reader.ReadHeader(ref outHeader);
			if(Result!=null) return Result;
			Result=ProcessHeader(ref outHeader, _reader, ref _leaveOpen);
			if(Result!=null) return Result;
			return _reader.ReadMovieHeader(ref outHeader, ref outHeaderLength);
		}
		public String ReadBody(SwfMovie outMovie, ref SwfHeader header, int headerLength, ref SwfFrameControlList outFrameControlList, Dictionary<string, SwfDefinitionTag> outAssetDict) {
			_reader.Movie=outMovie;
			Int32 FrameCount=header.FrameCount;
			// Body length is MovieLength minus header length, or 0 when headerLength is negative
			// or not below MovieLength; e.g. 1000 and 21 give 979.
			String Result=ReadControlTagList(ref outFrameControlList, ref FrameCount, (headerLength<0 || (UInt32)headerLength>=header.MovieLength ? 0 : (UInt32)header.MovieLength-(UInt32)headerLength));
			// Only the one error string matched here by reference is accepted, and only if the
			// stream stopped exactly at MovieLength.
			if(Result!=null && Object.ReferenceEquals(Result, avt.ugq(1274243017))) {
				BitStream Bs=_reader.BaseStream;
				Int64 Pos=Bs.BaseStream.Position;
				if(Pos!=(Int64)(UInt32)header.MovieLength) {
					Result=String.Format(avt.ugq(1274231562), Result, header.MovieLength, Pos);
				} else {
					Result=null;
					// If the header announced 10 frames but 7 were closed, the end index array is
					// cut to 7.
					if(FrameCount<header.FrameCount) Array.Resize(ref outFrameControlList.FrameControlEndIndexList, FrameCount);
				}
			}
			// Exported names become asset entries only on success, before the shared dictionaries
			// are cleared.
			if(Result==null) _defineNameDict.FillAssetDictionary(_defineDict, outAssetDict);
			_reader.Movie=null;
			_defineDict.Clear();
			_defineNameDict.Clear();
			return Result;
		}
		/// <summary>
		/// This is also the reader's ReadControlTagList callback, so label state is saved and
		/// restored to give each call its own label scope.
		/// </summary>
		private String ReadControlTagList(ref SwfFrameControlList outV, ref int frameCount, UInt32 bodyLength) {
			List<SwfControlTag> ControlList=outV.ControlList;
			if(ControlList==null) outV.ControlList=ControlList=new List<SwfControlTag>(); else ControlList.Clear();
			// At least one slot is kept so a closing End tag can record a frame.
			if(frameCount<1) frameCount=1;
			int[] FrameEndIndexList=outV.FrameControlEndIndexList;
			if(FrameEndIndexList==null || FrameEndIndexList.Length!=frameCount) {
				outV.FrameControlEndIndexList=FrameEndIndexList=new int[frameCount];
			} else {
				Array.Clear(FrameEndIndexList, 0, FrameEndIndexList.Length);
			}
			Dictionary<string, int> PrevFrameLabelIndexDict=_frameLabelIndexDict;
			_frameLabelIndexDict=outV.FrameLabelIndexDictionary;
			if(_frameLabelIndexDict==null) {
				outV.FrameLabelIndexDictionary=_frameLabelIndexDict=new Dictionary<string, int>(StringComparer.Ordinal);
			} else {
				_frameLabelIndexDict.Clear();
			}
			// Each call starts a new pending-goto table; requests still unresolved at the end keep
			// FrameIndex -1.
			Dictionary<string, List<SwfGoToLabelAction>> PrevFrameLabelRequestDict=_frameLabelRequestDict; _frameLabelRequestDict=new Dictionary<string, List<SwfGoToLabelAction>>(StringComparer.Ordinal);
			SwfUniqueTags UniqueTags=_reader.Movie.UniqueTags;
			int FrameIndex=0;
			SwfTag Tag=null;
			String Error=null;
			for(; ; ) {
				Error=_reader.ReadTag(ref Tag);
				if(Error!=null) break;
				SwfControlTag ControlTag=Tag as SwfControlTag;
				if(ControlTag!=null) {
					ControlList.Add(ControlTag);
					continue;
				}
				if(Tag==null) continue;
				SwfDefinitionTag DefinitionTag=Tag as SwfDefinitionTag;
				if(DefinitionTag!=null) {
					_defineDict.Add(DefinitionTag);
					continue;
				}
				// Records the control count as the current frame's end; with frameCount 3, the
				// third ShowFrame makes FrameIndex 3 and stops the loop.
				if(Tag==SwfShowFrameTag.Instance) {
					FrameEndIndexList[FrameIndex]=ControlList.Count;
					if((++FrameIndex)>=frameCount) break;
					continue;
				}
				if(Tag==SwfEndTag.Instance) {
					// An End tag with no control tags since the last frame end closes no extra
					// frame.
					if((FrameIndex>0 ? FrameEndIndexList[FrameIndex-1] : 0)>=ControlList.Count) break;
					FrameEndIndexList[FrameIndex]=ControlList.Count;
					FrameIndex++;
					break;
				}
				switch(Tag.TagType) {
					case SwfTagType.JpegTables:
						// Only the first JpegTables tag is kept.
						if(UniqueTags.JpegTablesTag==null) {
							UniqueTags.JpegTablesTag=Tag as SwfJpegTablesTag;
						}
						break;
					case SwfTagType.FrameLabel:
						{
							SwfFrameLabelTag FrLb=(SwfFrameLabelTag)Tag;
							// A repeated label keeps its first frame index.
							if(_frameLabelIndexDict.ContainsKey(FrLb.Label)) break;
							_frameLabelIndexDict.Add(FrLb.Label, FrameIndex);
							List<SwfGoToLabelAction> GotoList;
							// Gotos seen before this label was defined now get its frame index.
							if(!_frameLabelRequestDict.TryGetValue(FrLb.Label, out GotoList)) break;
							_frameLabelRequestDict.Remove(FrLb.Label);
							for(int I=0; I<GotoList.Count; I++) GotoList[I].FrameIndex=FrameIndex;
						}
						break;
					case SwfTagType.ExportAssets:
						{
							SwfExportAssetsTag EATag=(SwfExportAssetsTag)Tag;
							// A later export of the same character id overwrites the earlier name.
							_defineNameDict.AddRange(EATag.Assets);
						}
						break;
				}
			}
			_frameLabelIndexDict=PrevFrameLabelIndexDict;
			_frameLabelRequestDict=PrevFrameLabelRequestDict;
			// Reports the frames actually closed, which ReadBody compares with the header count.
			frameCount=FrameIndex;
			return Error;
		}
		public static String ProcessHeader([In] ref SwfHeader header, SwfTagReader reader, ref Boolean leaveOpen) {
			BitStream Bs=reader.BaseStream;
			Stream BaseStream=Bs.BaseStream;
			if(!header.Compressed) {
				// Header bytes are already consumed, so the position is reset to 8 to keep offsets
				// matching the file.
				if(!(BaseStream is PositionStream) && !BaseStream.CanSeek) {
					PositionStream PLs=new PositionStream(BaseStream);
					PLs.ResetPosition(8);
					reader.BaseStream=new BitStream(PLs);
				}
			} else {
				UInt16 Zlib=0;
				reader.BaseStream.ReadBigEndianUInt16(reader.Buffer, ref Zlib);
				// The big-endian zlib header must be a multiple of 31.
				if((Zlib%31)!=0) return avt.ugq(1274231624);       // 1:FCHECK
				// The low nibble of the first byte must be 8 (deflate) and bit 0x20 (preset
				// dictionary) must be clear; the inner checks pick which error to return.
				if((Zlib&0x0F20)!=(8<<8)) {         // 2:FLEVEL,CM
					if((Zlib&0x0F00)!=(8<<8)) return avt.ugq(1274231449); // 2:FLEVEL
					if((Zlib&0x0020)!=0) return avt.ugq(1274231522);      // 3:FDICT
				}
				PositionDeflateStream InflateStream=new PositionDeflateStream(BaseStream, CompressionMode.Decompress, leaveOpen);
				// Offsets are counted as if the data were uncompressed, starting after the 8
				// header bytes, so ReadBody can compare them with MovieLength.
				InflateStream.ResetPosition(8);
				reader.BaseStream=new BitStream(InflateStream);
				leaveOpen=false;
			}
			reader.Version=header.Version;
			// Files before version 6 use a legacy text encoding: the default encoding if it is 932
			// or 1252, else 932 if that is its Windows code page, else 1252.
			if(header.Version<6) {
				Encoding Ecd=Encoding.Default;
				if(Ecd.CodePage==932 || Ecd.CodePage==1252) {
					reader.OldEncoding=Ecd;
				} else if(Ecd.WindowsCodePage==932) {
					reader.OldEncoding=Encoding.GetEncoding(932);
				} else {
					reader.OldEncoding=Encoding.GetEncoding(1252);
				}
			}
			return null;
		}
		private void RequestResolveFrameLabel(string label, SwfGoToLabelAction action) {
			// A label that is already known resolves at once; otherwise the action waits in the
			// pending list until its FrameLabel tag appears.
			if(_frameLabelIndexDict.TryGetValue(label, out action.FrameIndex)) return;
			action.FrameIndex=-1;  // Temporary.
			List<SwfGoToLabelAction> GotoList;
			if(_frameLabelRequestDict.TryGetValue(label, out GotoList)) {
				GotoList.Add(action);
			} else {
				GotoList=new List<SwfGoToLabelAction>();
				GotoList.Add(action);
				_frameLabelRequestDict.Add(label, GotoList);
			}
		}
		/// <summary>
		/// The struct holds only a reference, so copies such as the one passed to
		/// FillAssetDictionary share the same data.
		/// </summary>
		private struct DefinitionDictionary {
			private SortedDictionary<UInt16, SwfDefinitionTag> _dict;
			public void Initialize() {
				_dict=new SortedDictionary<UInt16, SwfDefinitionTag>();
			}
			public void Clear() {
				_dict.Clear();
			}
			public void Add(SwfDefinitionTag tag) {
				// The first definition for a character id wins.
				if(!_dict.ContainsKey(tag.CharacterId)) _dict[tag.CharacterId]=tag;
			}
			public SwfDefinitionTag Map(UInt16 characterId) {
				SwfDefinitionTag T; _dict.TryGetValue(characterId, out T); return T;
			}
		}
		private struct DefinitionNameDictionary {
			private SortedDictionary<UInt16, string> _dict;
			public void Initialize() {
				_dict=new SortedDictionary<UInt16, string>();
			}
			public void Clear() {
				_dict.Clear();
			}
			public void Add(SwfAsset asset) {
				_dict[asset.CharacterId]=asset.Name;
			}
			public void AddRange(SwfAsset[] assetList) {
				for(int I=0; I<assetList.Length; I++) {
					_dict[assetList[I].CharacterId]=assetList[I].Name;
				}
			}
			public void FillAssetDictionary(DefinitionDictionary defineDict, Dictionary<string, SwfDefinitionTag> outDict) {
				foreach(KeyValuePair<UInt16, string> Kvp in _dict) {
					SwfDefinitionTag DefTag=defineDict.Map(Kvp.Key);
					// Names whose id has no definition are skipped.
					if(DefTag!=null) outDict[Kvp.Value]=DefTag;
				}
			}
		}
	}
}
