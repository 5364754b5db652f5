using System.Collections.Generic;
using WebAlvetor.ImageGlue.Internal;

sealed internal partial class ReduceSizeOperation
{
    public bool rtp() { return GetOption2(); }
    public bool rtr() { return GetOption3(); }
    public bool rtt() { return GetOption4(); }
    public bool rtv() { return GetOption5(); }
    public bool rtx() { return GetOption6(); }
    public bool rtz() { return GetOption7(); }
    public bool rub() { return GetOption8(); }
    public bool rud() { return GetOption9(); }
    public bool ruf() { return GetOption10(); }
    public double ruh() { return GetDefaultResolution(); }
    public CompressionMethod ruj() { return GetColorCompression(); }
    public int rul() { return GetColorQuality(); }
    public double run() { return GetColorResolution(); }
    public CompressionMethod rup() { return GetGrayCompression(); }
    public int rur() { return GetGrayQuality(); }
    public double rut() { return GetGrayResolution(); }
    public CompressionMethod ruv() { return GetMonoCompression(); }
    public int rux() { return GetMonoQuality(); }
    public double ruz() { return GetMonoThreshold(); }
    public List<string> rvb() { return GetNameList(); }
    public void rvc(List<string> value) { SetNameList(value); }
}
