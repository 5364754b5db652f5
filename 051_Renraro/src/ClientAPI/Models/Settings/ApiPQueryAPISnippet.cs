using Pims.Api.Queries;

namespace Renraro.ClientAPI.Models.Settings
{
    /// <summary>
    /// Contains snippet code that demonstrates how API endpoint can be called.
    /// </summary>
    public class ApiPQueryAPISnippet
    {
        /// <summary>
        /// Gets or sets the text value for the snippet.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the XML format snippet.
        /// </summary>
        public string XmlSnippet { get; set; }

        /// <summary>
        /// Gets or sets the JSON format snippet.
        /// </summary>
        public string JsonSnippet { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiPQueryAPISnippet"/> class.
        /// </summary>
        /// <param name="snippet">The <see cref="PQueryAPISnippet"/> snippet.</param>
        public ApiPQueryAPISnippet(PQueryAPISnippet snippet)
        {
            this.Text = snippet.Text;
            this.XmlSnippet = snippet.XmlSnippet;
            this.JsonSnippet = snippet.JsonSnippet;
        }
    }
}
