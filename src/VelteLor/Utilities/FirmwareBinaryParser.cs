/*
 * Reads the first 64 bytes of a firmware file and decodes its header: the ASCII tag ".VUP", two
 * version bytes, then a model name and a version string, each preceded by a two-byte big-endian
 * length. The data counts as valid only when the tag matches and the model name equals the single
 * name fixed in the code, and IsValidData reports that outcome.
 */
using System;
using System.Text;
using System.IO;

namespace VelteLor.Utilities
{
    /// <summary>
    /// ファームウエアバイナリ部分の解析用クラス。
    /// </summary>
    public class FirmwareBinaryParser
    {
        protected String modelName;
        protected String versionString;
        protected Boolean isValidData;

        public String ModelName
        {
            get { return modelName; }
        }

        public String VersionString
        {
            get { return versionString; }
        }

        public Boolean IsValidData
        {
            get { return isValidData; }
        }

        public FirmwareBinaryParser()
        {
            modelName = "";
            versionString = "";
            isValidData = false;
        }

        public Boolean LoadFile(string filename)
        {
            // Resetting first means a failed load never leaves an earlier success reported.
            this.isValidData = false;
            try
            {
                using (FileStream fs = File.Open(filename, FileMode.Open, FileAccess.Read))
                {
                    byte[] buff = new byte[64];
                    if (fs.Read(buff, 0, 64) <= 0)
                    {
                        return false;
                    }
                    return ParseHeaderData(buff);
                }
            }
            catch (Exception)
            {
                // Length fields that point past the 64-byte buffer make the parse throw, and that
                // also ends here as false.
                return false;
            }
        }

        protected Boolean ParseHeaderData(Byte[] buff)
        {
            Int32 pos = 0;

            String strVUP = Encoding.ASCII.GetString(buff, 0, 4);
            if (strVUP != ".VUP")
            {
                return false;
            }
            Byte majorVer = buff[4];
            Byte minorVer = buff[5];
            pos = 6;
            // Example: bytes 6 and 7 holding 0x00 0x08 give a model length of 8. The model then
            // spans bytes 8 to 15, the version length is read from bytes 16 and 17, and the
            // version text starts at byte 18.
            Int32 nModelLen = (buff[pos++] << 8) + buff[pos++];
            Int32 nVersionPos = pos + nModelLen;
            Int32 nVersionLen = (buff[nVersionPos++] << 8) + buff[nVersionPos++];

            //文字列エンコードはアスキー文字とし
            //Unicodeサポートはしない
            this.modelName = Encoding.ASCII.GetString(buff, pos, nModelLen);
            this.versionString = Encoding.ASCII.GetString(buff, nVersionPos, nVersionLen);
            // Both strings are stored before this check, so on a model mismatch they keep the
            // parsed text while IsValidData stays false.
            if (String.Compare(this.modelName, "AP-415AN") != 0)
            {
                return false;
            }

            this.isValidData = true;
            return true;
        }
    }
}
