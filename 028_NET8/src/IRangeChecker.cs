/*
 * Checks doubles for being finite or zero, and rounds or truncates them.
 */
#pragma warning disable 1591

internal interface IRangeChecker {
    bool IsFinite(double value);
    bool IsZero(double value);
    double Round(double value);
    double Truncate(double value);
}
