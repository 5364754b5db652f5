namespace QuasaRoOfficeData
{
    /// <summary>
    /// Yet another category class purely for sending to the client in case they are 
    /// expecting some sort of meta data
    /// </summary>
    public class ExternCategory
    {
        /// <summary>
        /// Gets or sets the category ID.
        /// </summary>
        /// <value>
        /// The category ID.
        /// </value>
        public int CategoryID { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Leaves CategoryID zero and Name null until assigned.
        /// </summary>
        public ExternCategory()
        {
        }
    }
}
