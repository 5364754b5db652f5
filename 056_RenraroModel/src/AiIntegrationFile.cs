/*
 * Data holder that pairs a Guid and a file name with a string file id and the file's raw bytes.
 */
using System;

namespace Renraro.Model
{
    public class AiIntegrationFile
    {
        public Guid RenraroId { get; set; }
        public string FileName { get; set; }
        public string OpenAiFileId { get; set; }
        public byte[] FileData { get; set; }
    }
}
