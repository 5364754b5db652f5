/*
 * Exposes a read-only NPtr whose type must implement IEnabledState.
 */
#pragma warning disable 1591

internal interface INativeHolder<T0> where T0 : IEnabledState {
    T0 NPtr { get; }
}
