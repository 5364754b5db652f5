/*
 * Reads a T0 from a source; T1 must implement IEnabledState.
 */
#pragma warning disable 1591

internal interface IDescriptorReader<T0, T1> where T1 : IEnabledState {
    T0 Read(dje_z7HF4YXXTJSE7AHVFYRHBGDAGLMJ2W4F547UMX89D_ejd.dje_z6SRLDWPB_ejd source);
}
