namespace Renraro.Model.ImporterExporterCommon
{
    /// <summary>
    /// NoIdDesignator is 0 and is the default value.
    /// </summary>
    public enum IdDesignator
    {
        NoIdDesignator,
        HasIdDesignator,
        No = NoIdDesignator,
        // The name the common importer code uses.
        Id = HasIdDesignator,
        IsAllIdDesignator = HasIdDesignator
    }
}
