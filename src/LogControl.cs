/*
 * Writes timestamped debug lines to a pair of rotating log files beside the executable. The
 * settings come from the Log array of XmlSetting: [0] enables logging only when it is exactly
 * "true", [1] is the size limit in bytes, and [2] and [3] are the two file names. A process-wide
 * writer lock serializes each write.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Threading;

namespace DrvInst
{
    public class LogControl
    {
        /// <summary>
        /// The lock is static, so every LogControl instance in the process shares it.
        /// </summary>
        private static ReaderWriterLock locker = new ReaderWriterLock();
        string[] Log;
        private bool bllog;

        string exe_path = Application.StartupPath;
        /// <summary>
        /// Each LogControl builds its own XmlSetting, which reads both XML files when it is
        /// constructed.
        /// </summary>
        XmlSetting appSettings = new XmlSetting();

        public LogControl(){
            Log = appSettings.getLog;

            if (Log[0] == "true") {
                bllog = true;
            }
            else
            {
                bllog = false;
            }
        }

        /// <summary>
        /// This method first checks that file [2] can be opened for writing, which creates the file
        /// if it is absent. If that throws, logging is switched off for this instance, and nothing
        /// sets bllog back to true.
        /// </summary>
        public void OutputDebugLog(string outputdata){
            try
            {
                locker.AcquireWriterLock(int.MaxValue);
                using (File.OpenWrite(Path.Combine(exe_path, Log[2])))
                {
                    ;
                }
            }catch{
                bllog = false;
            }
            finally
            {
                locker.ReleaseWriterLock();
            }
            if (bllog)
            {
                int i = 0;
                try
                {
                    locker.AcquireWriterLock(int.MaxValue);

                    if (!File.Exists(Path.Combine(exe_path, Log[2]))) {
                        File.AppendAllText(Path.Combine(exe_path, Log[2]), String.Empty);
                    }

                    if (!File.Exists(Path.Combine(exe_path, Log[3])))
                    {
                        File.AppendAllText(Path.Combine(exe_path, Log[3]), String.Empty);
                    }

                    FileInfo[] fi = new FileInfo[2] {
                        new FileInfo(Path.Combine(exe_path, Log[2])),
                        new FileInfo(Path.Combine(exe_path, Log[3])),
                    };

                    // ファイルサイズ
                    long size_0 = fi[0].Length;
                    long size_1 = fi[1].Length;

                    // 最終更新日時
                    DateTime last_0 = fi[0].LastWriteTime;
                    DateTime last_1 = fi[1].LastWriteTime;

                    // Log[1] must parse as a long. Otherwise long.Parse throws inside the try, the
                    // lock is released in finally, and the exception leaves this method.
                    long max_size = long.Parse(Log[1]);

                    // File choice, with max_size 1000 as an example: if file 0 is empty or under
                    // 1000 bytes, the line goes to file 0. With sizes 1200/500, it goes to file 1.
                    // With 1200/1100, whichever file was written earlier is deleted and started
                    // afresh; on a tie, that is file 0.
                    if (size_0 == 0)
                    {
                        // 空のときログ0ファイル
                        i = 0;
                    }
                    else
                    {
                        // ログ0ファイルがmax_size未満ならば、
                        // ログ0ファイルにログ書き込み
                        if (size_0 < max_size)
                        {
                            i = 0;
                        }
                        // ログ1ファイルがmax_size未満ならば、
                        // ログ1ファイルにログ書き込み
                        else if (size_1 < max_size)
                        {
                            i = 1;
                        }
                        // 両方ともmax_size以上ならば、古い方のファイルを削除して書き込み
                        else
                        {
                            if (last_0 <= last_1)
                            {
                                // ログ0ファイルにログ書き込み
                                i = 0;
                            }
                            else
                            {
                                // ログ1ファイルにログ書き込み
                                i = 1;
                            }

                            if ((fi[i].Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                            {
                                // Readonlyのみビットを折って保存する
                                fi[i].Attributes = FileAttributes.Normal;
                            }

                            // fi[i] keeps its path after the delete, and AppendAllText below
                            // recreates the file, so the older log is replaced by one holding only
                            // this line.
                            fi[i].Delete();
                        }
                    }

                    // Write errors are swallowed, so a failed log write does not reach the caller.
                    try
                    {
                        /* ログ出力処理 */
                        // 現在時刻を取得
                        string dttm_log = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss:fff");
                        // 指定したパスにテキストを書き込みます。
                        File.AppendAllText(fi[i].FullName, dttm_log + ":" + outputdata + System.Environment.NewLine);

                    }
                    catch
                    {

                    }
                }
                finally
                {
                    locker.ReleaseWriterLock();
                }
            }
        }
    }
}
