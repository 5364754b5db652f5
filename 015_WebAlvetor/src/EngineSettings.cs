/*
 * Exposes values and checks held in dco.ahtc through static methods. The static constructor runs
 * dco.ahtj() once, before the first method here reads dco.ahtc. ThrowError throws the exception
 * that ahtm builds for a code, and returns quietly when ahtm gives null.
 */
using System.ComponentModel;

[Category("Component")]
internal static class EngineSettings {
    static EngineSettings() {
        dco.ahtj();
    }
    public static int GetMaxDigits() {
        return dco.ahtc.ahtd;
    }
    public static void ThrowError(int code) {
        System.Exception error=dco.ahtc.ahtm(code,default(dco.dcp));
        if (null!=error) throw error;
    }
    public static double GetEpsilon() {
        return dco.ahtc.ahte;
    }
    internal static double GetMinValue() {
        return dco.ahtc.ahtf;
    }
    internal static double GetMaxValue() {
        return dco.ahtc.ahtg;
    }
    internal static double GetDefaultValue() {
        return dco.ahtc.ahth;
    }
    internal static string GetLabel() {
        return dco.ahtc.ahti;
    }
    internal static bool IsWithinRange(double value) {
        return dco.ahtc.ahtn(value);
    }
}
