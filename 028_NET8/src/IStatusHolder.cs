/*
 * Reports whether an object is active and its state, and lets callers refresh it.
 */
#pragma warning disable 1591

internal interface IStatusHolder {
    bool IsActive();
    object GetState();
    void Refresh();
}
