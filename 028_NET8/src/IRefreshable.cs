/*
 * Single-method contract for objects that can be told to refresh.
 */
#pragma warning disable 1591

internal interface IRefreshable {
    void Refresh();
}
