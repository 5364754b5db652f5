namespace QuasaRoOfficeData
{
    /// <summary>
    /// One metadata entry attached to an album or image, with its type given as id, name and type
    /// string.
    /// </summary>
    public class ExternMetaData
    {
        /// <summary>
        /// Every property starts at its default: null strings, zero ids and Mandatory false.
        /// </summary>
        public ExternMetaData()
        {
        }

        /// <summary>
        /// Gets or sets the meta data ID.
        /// </summary>
        /// <value>
        /// The meta data ID.
        /// </value>
        public int MetaDataID { get; set; }

        /// <summary>
        /// Gets or sets the name of the metadata.
        /// </summary>
        /// <value>
        /// The name of the metadata.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the translated name of the metadata.
        /// </summary>
        /// <value>
        /// The translated name of the metadata.
        /// </value>
        public string TranslatedName { get; set; }

        /// <summary>
        /// Gets or sets the value of the meta data.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the meta data description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets whether this meta data is mandatory.
        /// </summary>
        /// <value>
        /// <c>true</c> or <c>false</c>
        /// </value>
        public bool Mandatory { get; set; }

        /// <summary>
        /// Gets or sets the type of the meta data.
        /// </summary>
        /// <value>
        /// The meta data type.
        /// </value>
        public int MetaDataTypeID { get; set; }

        /// <summary>
        /// Gets or sets the name of the type.
        /// </summary>
        /// <value>
        /// The name of the type.
        /// </value>
        public string MetaDataTypeName { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public string MetaDataType { get; set; }
    }
}
