/*
 * Decodes a native command block, runs the matching ChangeInfo operation and writes a status of 1
 * or 0 back into the block. The reader's pointer, its Int32 and the operation code sit at fixed
 * offsets after a leading status slot. Each handler builds its own NativeReader from them.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#nullable enable

#pragma warning disable CS1591
#pragma warning disable CS1711
#pragma warning disable CS9107

internal sealed class CommandDispatcher
{


	private ChangeInfo changeInfo;






	public CommandDispatcher(ChangeInfo info)
	{
		changeInfo = info;
	}

	private static NativeReader CreateReader(IntPtr command)
	{
		// Offsets scale with pointer size. In a 64-bit process the pointer is at 8, the Int32 at
		// 16 and the code at 20; in a 32-bit process they are at 4, 8 and 12.
		return new NativeReader(NativeInterop.ReadIntPtrAt(command, IntPtr.Size), NativeInterop.ReadInt32At(command, 2 * IntPtr.Size));
	}

	public void Dispatch(IntPtr context, IntPtr command)
	{
		int code = NativeInterop.ReadInt32At(command, 2 * IntPtr.Size + 4);
		bool success = true;
		try {
			switch (code) {
			case -1: {
				FlagHolder flags = CreateReader(command).ReadNativeBounds();
				// Each of the five FormatKind bits in the change result sets one flag, and Commit
				// runs only after all five are set.
				flags.SetFirstFlag((changeInfo.GetResult() & FormatKind.First) != 0);
				flags.SetSecondFlag((changeInfo.GetResult() & FormatKind.Second) != 0);
				flags.SetThirdFlag((changeInfo.GetResult() & FormatKind.Third) != 0);
				flags.SetFourthFlag((changeInfo.GetResult() & FormatKind.Fourth) != 0);
				flags.SetFifthFlag((changeInfo.GetResult() & FormatKind.Fifth) != 0);
				flags.Commit();
				break;
			}
			case 0:
				changeInfo.SetOptions(CreateReader(command).ReadImageRef());
				break;
			case 1:
				changeInfo.SetEncoding(CreateReader(command).ReadShapeSet());
				break;
			case 2:
				// Only codes 2 and 9 can report failure through a handler's return value. The
				// others succeed unless they throw.
				success = changeInfo.IsSupported(CreateReader(command).ReadGlyphRun());
				break;
			case 3:
				changeInfo.AddResource(CreateReader(command).ReadHeader());
				break;
			case 4:
				changeInfo.AddFilter(CreateReader(command).ReadEffect());
				break;
			case 6:
				changeInfo.AddLink(CreateReader(command).ReadClip());
				break;
			case 7:
				changeInfo.SaveState();
				break;
			case 8:
				changeInfo.RestoreState();
				break;
			case 9:
				success = changeInfo.TryAddFrame(CreateReader(command).ReadImageData());
				break;
			case 10:
				changeInfo.SetPage(CreateReader(command).ReadMetrics());
				break;
			case 11:
				changeInfo.SetBlendMode(CreateReader(command).ReadImageColor());
				break;
			case 12:
				changeInfo.SetLayer(CreateReader(command).ReadCellOptions());
				break;
			case 13:
				changeInfo.SetStroke(CreateReader(command).ReadStrokeParameters());
				break;
			// Codes 5 and 14 are accepted without any action, while unknown codes report failure.
			case 5:
			case 14:
				break;
			default:
				success = false;
				break;
			}
		} catch (Exception) {
			success = false;
		}
		// Any exception becomes a status of 0 rather than reaching the native caller. The status
		// is written over the first Int32 of the command block.
		NativeInterop.WriteInt32At(command, success ? 1 : 0);
	}
}
