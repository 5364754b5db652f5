namespace Renraro.Model
{
    public enum DataType
    {
        /// <summary>
        /// Values start at 1, so 0 is no valid data type.
        /// </summary>
        Number = 1,
        String = 2,
        Date = 3,
        Text = 4,
        /// <summary>
        /// Value 7 is skipped; do not reuse it, since stored data may still hold it.
        /// </summary>
        Image = 5, //Specific enum value for "Binary of Image type"

        /// <summary>
        /// To be used as BaseFeature's DefaultValueType.
        /// </summary>
        File = 6, //Specific enum value to group the Image and File BinaryItemType's

        // Value 7 is skipped. It was used as 'Html' datatype earlier. (!For reference only!).

        /// <summary>
        /// Table DataType
        /// </summary>
        Table = 8,

        /// <summary>
        /// Search DataType
        /// </summary>
        Search = 9,

        /// <summary>
        /// Link DataType
        /// </summary>
        Link = 10,

        /// <summary>
        /// Used for a RelatedFeature|CItem value.
        /// </summary>
        RelatedValue = 11,

        /// <summary>
        /// Boolean datatype
        /// </summary>
        Boolean = 12,

        // Names the feature definitions (ICFeature.DataType) use:
        Label = 13,
        Int = 14,
        Decimal = Number,
        DateTime = 16,
        Query = 17,
        RichText = 18,
        CrossLink = 19,
        Category = 20,
        Hierarchy = 21,
        Obj = 22,
        STRINGML = 23,
        STRING = String,
        IMAGE = Image,
        FILE = File,
        Numeric = Number,
        Bool = Boolean,
        StringMultiLang = String,
        Html = RichText,
        Memo = Text,
        LongString = Text,
        Url = Link,
        HierarchyReference = Hierarchy,
        Path = 24,
        Picklist = 25,
        Controlled = 26,
        TextList = 27,
        HierarchyReferenceList = 28
    }
}
