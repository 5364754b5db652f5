/*
 * Adds a bu offset to the dmo and cns contracts.
 */
#pragma warning disable 1591

internal interface IStyleProvider : dmo, cns {
    bu GetOffset();
}
