using System.Collections.Generic;
using WebAlvetor.ImageGlue.Internal;

// Restored for the build: DocumentOptimizer and CharsetEncoder read the operation's settings under the other
// generation's obfuscated accessor names. Those names run in declaration order, getter then setter
// (rvb/rvc = the name list's getter/setter, the last pair), and the types of the twenty getters they read match
// this class's getters after GetOptimizeImages one for one: nine bools (rtp .. ruf = GetOption2 .. GetOption10),
// then double/CompressionMethod/int three times (ruh/ruj/rul, run/rup/rur, rut/ruv/rux = GetDefaultResolution/
// GetColorCompression/GetColorQuality, GetColorResolution/GetGrayCompression/GetGrayQuality,
// GetGrayResolution/GetMonoCompression/GetMonoQuality), a double (ruz = GetMonoThreshold) and the list
// (rvb/rvc = GetNameList/SetNameList). DocumentOptimizer passes each triple to ImagePlan as (resolution,
// compression, quality): the colour plan takes the first, the grey-level plan the second, the bilevel plan the
// third (CCITT, which RunReduction accepts only for that group), and the grey tolerance the double.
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
