/*
 * Builds and sends an HTML error-report email over SMTP, using host, port and password taken from
 * AppConfig. The caller's text becomes the HTML body. The log file is attached if it exists; when
 * it is larger than 2 MB, only its tail (taken via GetLastLines) is attached from a temporary
 * copy. GetSystemInfo and GetNetworkcardInfo each write a temporary text file, which is attached.
 * The finally block deletes all three temporary files whether sending succeeds or fails.
 */
using System;
using System.IO;

namespace IPSwitcher
{
    /// <summary>
    ///     Send error report
    /// </summary>
    internal class SendReport
    {
        /// <summary>
        ///     Send SMTP mail error report
        /// </summary>
        /// <param name="exception">Exception string or any other string you wish to send</param>
        /// <param name="logfile">complete path to log file</param>
        /// <param name="error">any error that occured</param>
        /// <returns>true if success, otherwise false</returns>
        internal static bool SendErrorReport(string exception, string logfile, out string error)
        {
            // These paths are declared outside the try so the finally block can still see them and
            // delete any temp files created before a failure.
            string tempsysteminfo = null;
            string tempnetworkcardinfo = null;
            string templog = null;

            try
            {
                // Assigned first because the out parameter must be set on every return path; the
                // catch overwrites it with the exception message.
                error = "";
                var fromAddress = new System.Net.Mail.MailAddress("error-report@mail.example", "IPSwitcher Error report");
                var toAddress = new System.Net.Mail.MailAddress("reports@mail.example", "IPSwitcher");

                // The user name for authentication is the recipient address, and the password
                // comes from the SmtpPassword setting, defaulting to empty.
                var networkCredential = new System.Net.NetworkCredential(toAddress.Address, AppConfig.GetSetting("SmtpPassword", ""));
                var subject = "IPSwitcher " + AboutBox.AssemblyVersion + " Exception report";

                // A non-numeric SmtpPort setting makes int.Parse throw here, and the outer catch
                // then returns false with that message.
                var smtp = new System.Net.Mail.SmtpClient()
                {
                    Host = AppConfig.GetSetting("SmtpHost", "smtp.mail.example"),
                    Port = int.Parse(AppConfig.GetSetting("SmtpPort", "25")),
                    EnableSsl = true,
                    DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network,
                    UseDefaultCredentials = false,
                    Credentials = networkCredential
                };

                var message = new System.Net.Mail.MailMessage(fromAddress, toAddress)
                {
                    Subject = subject,
                    IsBodyHtml = true,
                    Body = HtmlEncode(exception)
                };

                // Disposing the message also disposes its attachments, which releases their file
                // handles before the finally block tries to delete the temp files.
                using (var m = message)
                {
                    // Add logfile (maximum 2MB) -or truncated last 100 lines-
                    if (!string.IsNullOrEmpty(logfile) && File.Exists(logfile))
                    {
                        // The limit is 2 * 1024 * 1024 = 2,097,152 bytes; a log of exactly that
                        // size is still attached whole.
                        if (new FileInfo(logfile).Length > 2 * 1024 * 1024)
                        {
                            templog = Path.GetTempFileName();
                            // If GetLastLines fails, it returns an empty string, so the attachment
                            // then holds only the header line.
                            File.WriteAllText(templog, "<Last 100 lines>\r\n" + GetLastLines(logfile, 100));

                            var att = new System.Net.Mail.Attachment(templog, new System.Net.Mime.ContentType("text/plain"));
                            // The attachment keeps the original log's file name instead of the
                            // random temp name.
                            att.Name = Path.GetFileName(logfile);
                            m.Attachments.Add(att);
                        }
                        else
                            m.Attachments.Add(new System.Net.Mail.Attachment(logfile, new System.Net.Mime.ContentType("text/plain")));
                    }

                    // Add system information
                    try
                    {
                        // If the temp file could not be created, GetSystemInfo returns an empty
                        // path; building the attachment then throws and the system info is skipped
                        // without stopping the send.
                        tempsysteminfo = GetSystemInfo();

                        var att2 = new System.Net.Mail.Attachment(tempsysteminfo, new System.Net.Mime.ContentType("text/plain"));
                        att2.Name = "SystemInfo.txt";
                        m.Attachments.Add(att2);
                    }
                    catch
                    {
                        // ignored
                    }

                    // Add network card information
                    try
                    {
                        // Handled the same way as the system info: any failure drops only this
                        // attachment.
                        tempnetworkcardinfo = GetNetworkcardInfo();

                        var att3 = new System.Net.Mail.Attachment(tempnetworkcardinfo, new System.Net.Mime.ContentType("text/plain"));
                        att3.Name = "NetworkCardInfo.txt";
                        m.Attachments.Add(att3);
                    }
                    catch
                    {
                        // ignored
                    }
                    // Sent only after all attachments are added; a send failure falls to the outer
                    // catch and returns false.
                    smtp.Send(m);
                }
                return true;
            }
            catch (Exception e)
            {
                error = e.Message;
                return false;
            }
            finally
            {
                //cleanup of temporary files

                if (tempsysteminfo != null && File.Exists(tempsysteminfo))
                {
                    // Each delete has its own guard, so one failed cleanup does not skip the
                    // others.
                    try
                    {
                        File.Delete(tempsysteminfo);
                    }
                    catch
                    {
                        // Cleanup failed, no biggy
                    }
                }

                if (tempnetworkcardinfo != null && File.Exists(tempnetworkcardinfo))
                {
                    try
                    {
                        File.Delete(tempnetworkcardinfo);
                    }
                    catch
                    {
                        // Cleanup failed, no biggy
                    }
                }

                if (templog != null && File.Exists(templog))
                {
                    try
                    {
                        File.Delete(templog);
                    }
                    catch
                    {
                        // Cleanup failed, no biggy
                    }
                }
            }
        }

        /// <summary>
        ///     Encode exception for HTML
        /// </summary>
        /// <param name="exception"></param>
        /// <returns></returns>
        private static string HtmlEncode(string exception)
        {
            try
            {
                // CRLF is reduced to LF first so each line break gets exactly one tag, e.g.
                // "a\r\nb" becomes "a\nb" and then "a<br>\nb".
                return System.Web.HttpUtility.HtmlEncode(exception).Replace("\r\n", "\n").Replace("\n", "<br>\n");
            }
            catch
            {
                // ignored
            }
            // Reached only if encoding throws; the raw text is then used as the body.
            return exception;
        }

        /// <summary>
        ///     Get OS System information
        /// </summary>
        /// <returns></returns>
        private static string GetSystemInfo()
        {
            // If GetTempFileName throws, this empty value is what gets returned.
            var temp = "";
            try
            {
                temp = Path.GetTempFileName();
                File.WriteAllText(temp, "System info " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\r\n\r\n");

                // WMI query; each property of each returned operating-system object is written as
                // a "Name: Value" line.
                var searcher = new System.Management.ManagementObjectSearcher("select * from Win32_OperatingSystem");

                foreach (System.Management.ManagementObject queryObj in searcher.Get())
                {
                    foreach (System.Management.PropertyData prop in queryObj.Properties)
                    {
                        try
                        {
                            // A property that fails to write is skipped, so the file can be
                            // partial but is still returned.
                            File.AppendAllText(temp, prop.Name + ": " + prop.Value + "\r\n");
                        }
                        catch
                        {
                            // ignored
                        }
                    }
                }
                return temp;
            }
            catch
            {
                return temp;
            }
        }

        /// <summary>
        ///     Get network card information
        /// </summary>
        /// <returns></returns>
        private static string GetNetworkcardInfo()
        {
            var temp = "";
            try
            {
                temp = Path.GetTempFileName();
                File.WriteAllText(temp, "Network card info " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\r\n\r\n");

                // Form-feed characters in each entry are turned into ": ", so "Speed\f100" is
                // written as "Speed: 100".
                foreach (var m in IPInfo.GetNicInfoAll())
                {
                    File.AppendAllText(temp, m.Replace("\f", ": ") + "\r\n");
                }
                return temp;
            }
            catch
            {
                return temp;
            }
        }

        /// <summary>
        ///     Get Last imaginary lines from file
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="nLines"></param>
        /// <returns></returns>
        internal static string GetLastLines(string filename, int nLines)
        {
            try
            {
                if (string.IsNullOrEmpty(filename) || !File.Exists(filename))
                    return "";

                using (var fs = new FileStream(filename, FileMode.Open))
                {
                    long numberOfLines = 0;
                    // The backward scan only covers the last half of the file's bytes; if not
                    // enough newlines are found there, the whole file is returned instead.
                    var tail = fs.Length / 2;
                    // A one-byte buffer, since "\n" encodes to a single UTF-8 byte; it is reused
                    // for every byte read.
                    var dataBytes = System.Text.Encoding.UTF8.GetBytes("\n");

                    for (long offset = 2; offset < tail; offset++)
                    {
                        // Offsets start at 2, so the file's last byte (often a trailing newline)
                        // is never counted.
                        fs.Seek(-offset, SeekOrigin.End);
                        fs.Read(dataBytes, 0, dataBytes.Length);

                        if (System.Text.Encoding.UTF8.GetString(dataBytes) == "\n")
                        {
                            // We found a line end, increase lines count
                            numberOfLines++;
                            // Once the nLines-th newline is found, counting back from the end, the
                            // read has left the position just after it, so the rest of the stream
                            // is the last lines without that newline.
                            if (numberOfLines >= nLines)
                            {
                                // For example, at 100 lines the returned text starts at the first
                                // character after the 100th newline from the end.
                                var data = new byte[fs.Length - fs.Position];
                                fs.Read(data, 0, data.Length);
                                return System.Text.Encoding.UTF8.GetString(data);
                            }
                        }
                    }

                    // in the case that lines count in file is less than "tail"
                    fs.Seek(0, SeekOrigin.Begin);
                    // Fallback that reads the entire file as UTF-8.
                    dataBytes = new byte[fs.Length];
                    fs.Read(dataBytes, 0, dataBytes.Length);
                    return System.Text.Encoding.UTF8.GetString(dataBytes);
                }
            }
            catch
            {
                // Any I/O error yields an empty string rather than an exception.
                return "";
            }
        }
    }
}
