/*
 * Opens a fresh Shift-JIS log file named log.txt in a data folder beside the entry assembly,
 * replacing any log left from an earlier run, and appends text lines to it until ExitStream closes
 * it. The static Write_Log just forwards to an instance's WriteLog.
 */
using System;
using System.Text;
using System.IO;
using System.Reflection;


namespace LormeTor
{
    public class LogWriter
    {
        private StreamWriter LogStream;

        public LogWriter()
        {
            LogStream = null;
            String filePath = null;
            // The folder comes from the entry assembly's location, so the log sits next to the
            // running executable rather than in the current working directory.
            Assembly MyAssembly = Assembly.GetEntryAssembly();
            String myAssemblyPath = Path.GetDirectoryName(MyAssembly.Location);
            filePath = String.Format(@"{0}\{1}", myAssemblyPath, "data");
            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }
            if (File.Exists(filePath + @"\log.txt"))
            {
                //新規ログとなるので
                //既存のログあれば削除する
                File.Delete(filePath + @"\log.txt");
            }
			//ログ用ファイルを開く
			LogStream = new StreamWriter(filePath + @"\log.txt", true, Encoding.GetEncoding("shift_jis"));

        }

        /// <summary>
        /// 指定のストリームに文字列を出力する
        /// </summary>
        /// <param name="str">出力する文字列</param>
        public void WriteLog(string str)
        {
            // A newline is added only when missing, so "abc" and "abc\n" both produce exactly one
            // line.
            if(!str.EndsWith("\n")){
                str += "\n";
            }
            //ログファイルが出力可能な状態になっている場合のみに出力
            if (null != LogStream && null != LogStream.BaseStream && LogStream.BaseStream.CanWrite)
            {
                // The StreamWriter buffers this text, and it reaches the file when the writer
                // flushes or ExitStream closes it.
                LogStream.Write(str);
            }
        }

        /// <summary>
        /// 指定のストリームを切り離す
        /// </summary>
        public void ExitStream()
        {
            LogStream.Close();
        }

        /// <summary>
        /// こちらは、指定ストリームに文字列を出力する
        /// </summary>
        public static void Write_Log(LogWriter writer, string str)
        {
            writer.WriteLog(str);
        }
    }
}
