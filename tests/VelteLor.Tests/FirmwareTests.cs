/*
 * Checks that the firmware parser accepts a file whose header names this model and reports its
 * version text, and refuses a file built for another model.
 */
using System.IO;
using System.Text;
using VelteLor.Utilities;
using Xunit;

namespace VelteLor.Tests
{
    public class FirmwareTests
    {
        /// <summary>
        /// Writes a temporary file holding four marker bytes, the bytes 1 and 0, a two-byte model
        /// length written high byte first, the model text, a two-byte length of 5, the version text
        /// "1.2.3" and 4096 zero bytes. The caller gets the path and the file is not deleted.
        /// </summary>
        internal static string WriteFirmware(string model)
        {
            string path = Path.GetTempFileName();
            var data = new MemoryStream();
            data.Write(Encoding.ASCII.GetBytes(".VUP"), 0, 4);
            data.WriteByte(1); data.WriteByte(0);
            data.WriteByte(0); data.WriteByte((byte)model.Length);
            data.Write(Encoding.ASCII.GetBytes(model), 0, model.Length);
            data.WriteByte(0); data.WriteByte(5);
            data.Write(Encoding.ASCII.GetBytes("1.2.3"), 0, 5);
            data.Write(new byte[4096], 0, 4096);
            File.WriteAllBytes(path, data.ToArray());
            return path;
        }

        [Fact]
        public void Parser_AcceptsOnlyThisModelsHeader()
        {
            var parser = new FirmwareBinaryParser();
            Assert.True(parser.LoadFile(WriteFirmware("AP-415AN")));
            Assert.Equal("1.2.3", parser.VersionString);
            // A file for another model is refused, and the parser then reports its data as not
            // valid.
            Assert.False(parser.LoadFile(WriteFirmware("AP-999XX")));
            Assert.False(parser.IsValidData);
        }
    }
}
