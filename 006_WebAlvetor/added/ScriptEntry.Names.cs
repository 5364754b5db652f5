internal partial struct ScriptEntry
{
    public double offset => value;

    public ResourceMap map => resources;
}
