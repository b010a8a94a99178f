/*
 * Appends timestamped lines to one log file, chosen by StartLog, until StopLog clears it; DoLog
 * does nothing while no file is set.
 */
using IxmeLix5;
using System;
using System.IO;

namespace SOLRIREL.UpdateManager.Serializer.Classes.General
{
  public static class clsLog
  {
    private static string m_LogFileName;

    /// <summary>
    /// A null or empty name keeps the current file. A missing file is created empty and passed to
    /// clsFile.AllowAllAccess. Any failure leaves the previous name in place.
    /// </summary>
    public static void StartLog(string logfilename)
    {
      if (string.IsNullOrEmpty(logfilename))
        return;
      try
      {
        if (!System.IO.File.Exists(logfilename))
        {
          System.IO.File.WriteAllText(logfilename, "");
          clsFile.AllowAllAccess(logfilename);
        }
        clsLog.m_LogFileName = logfilename;
      }
      catch
      {
      }
    }

    public static void StopLog()
    {
      clsLog.m_LogFileName = null;
    }

    public static void DoLog(string text, Exception exception = null)
    {
      if (string.IsNullOrEmpty(clsLog.m_LogFileName))
        return;
      try
      {
        if (exception != null)
          text = text + " EXCEPTION: " + exception.Message;
        // The file is opened once per line, and write errors are swallowed.
        System.IO.File.AppendAllText(clsLog.m_LogFileName, DateTime.Now.ToString("yyyy-dd-MM HH:mm:ss.ffffzzz") + ": " + text + "\n");
      }
      catch
      {
      }
    }
  }
}
