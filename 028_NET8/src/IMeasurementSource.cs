/*
 * Disposable source that takes its input through Load by read-only reference, then reports scale
 * and ratio and accepts an area.
 */
using System;

#pragma warning disable 1591

internal interface IMeasurementSource : IDisposable
{
    void Load(in hz.ia source);
    double GetScale();
    double GetRatio();
    void SetArea(double left, double top, double right, double bottom);
}
