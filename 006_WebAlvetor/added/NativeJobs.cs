// The Win32 job-object calls SharedFileCache makes.
using System;
using System.Runtime.InteropServices;

internal static partial class NativeJobs
{
	[DllImport("kernel32.dll", EntryPoint = "WaitForSingleObject", SetLastError = true)]
	public static extern uint WaitForJob(SafeKernelHandle handle, int milliseconds);

	[DllImport("kernel32.dll", EntryPoint = "TerminateJobObject", SetLastError = true)]
	public static extern int TerminateJobObject(SafeKernelHandle job, uint exitCode);

	[DllImport("kernel32.dll", EntryPoint = "QueryInformationJobObject", SetLastError = true)]
	public static extern int QueryInformationJobObject(SafeKernelHandle job, int infoClass, IntPtr info, uint length, ref uint returnLength);

	[StructLayout(LayoutKind.Sequential)]
	public struct BasicAccountingInformation
	{
		public ulong TotalUserTime;
		public ulong TotalKernelTime;
		public ulong ThisPeriodTotalUserTime;
		public ulong ThisPeriodTotalKernelTime;
		public uint TotalPageFaultCount;
		public uint TotalProcesses;
		public uint ActiveProcesses;
		public uint TotalTerminatedProcesses;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct IoCounters
	{
		public ulong ReadOperationCount;
		public ulong WriteOperationCount;
		public ulong OtherOperationCount;
		public ulong ReadTransferCount;
		public ulong WriteTransferCount;
		public ulong OtherTransferCount;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct BasicAndIoAccounting
	{
		public BasicAccountingInformation BasicAccounting;
		public IoCounters IoAccounting;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct BasicLimitInformation
	{
		public long PerProcessUserTimeLimit;
		public long PerJobUserTimeLimit;
		public uint LimitFlags;
		public UIntPtr MinimumWorkingSetSize;
		public UIntPtr MaximumWorkingSetSize;
		public uint ActiveProcessLimit;
		public UIntPtr Affinity;
		public uint PriorityClass;
		public uint SchedulingClass;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct JobLimitBundle
	{
		public BasicLimitInformation BasicLimitInformation;
		public IoCounters IoInfo;
		public UIntPtr ProcessMemoryLimit;
		public UIntPtr JobMemoryLimit;
		public UIntPtr PeakProcessMemoryUsed;
		public UIntPtr PeakMemoryUsed;
	}

	public sealed class ProcessIdList
	{
		public uint NumberOfAssignedProcesses;
		public uint NumberOfProcessIdsInList;
		public UIntPtr[] ProcessIds;

		public ProcessIdList(uint capacity)
		{
			ProcessIds = new UIntPtr[capacity];
		}

		// Two 32-bit counts, then the pointer-sized ids.
		public uint GetByteSize()
		{
			return (uint)(8 + IntPtr.Size * ProcessIds.Length);
		}

		public IntPtr ToNative()
		{
			IntPtr block = Marshal.AllocHGlobal((int)GetByteSize());
			Marshal.WriteInt32(block, 0, 0);
			Marshal.WriteInt32(block, 4, 0);
			return block;
		}

		public void ReadFrom(IntPtr block)
		{
			NumberOfAssignedProcesses = (uint)Marshal.ReadInt32(block, 0);
			NumberOfProcessIdsInList = (uint)Marshal.ReadInt32(block, 4);
			int count = (int)Math.Min(NumberOfProcessIdsInList, (uint)ProcessIds.Length);
			for (int i = 0; i < count; i++)
			{
				ProcessIds[i] = (UIntPtr)(ulong)Marshal.ReadIntPtr(block, 8 + i * IntPtr.Size).ToInt64();
			}
		}

		public void FreeNative(IntPtr block)
		{
			Marshal.FreeHGlobal(block);
		}
	}
}
