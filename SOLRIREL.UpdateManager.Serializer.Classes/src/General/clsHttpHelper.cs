/*
 * Sends one HTTP request through HttpWebRequest and returns a clsHttpRequestResult. That result
 * holds either the status, body and headers, or the exception that ended the call. The XDocument
 * and XElement overloads turn the XML into text and pass it to the general Request as text/xml.
 * Request writes a start entry and a response entry to an optional log file that SetLogWriter
 * opens, and WriteLog serializes those writes on the shared lock object. GET and HEAD only read a
 * response, while every other method first opens a request body.
 */
using IxmeLix5;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Xml.Linq;

namespace SOLRIREL.UpdateManager.Serializer.Classes.General
{
  public static class clsHttpHelper
  {
    /// <summary>
    /// Guards m_LogWriter so that replacing the writer and writing entries do not interleave.
    /// </summary>
    private static Object m_LockObject;
    /// <summary>
    /// Null while logging is off; Request checks it before building any log text.
    /// </summary>
    private static StreamWriter m_LogWriter;
    
    static clsHttpHelper()
    {
      m_LockObject = new Object();
      // Turns off the Expect: 100-continue handshake for the whole process, so request bodies are
      // sent at once instead of waiting for the server's interim reply.
      System.Net.ServicePointManager.Expect100Continue = false;
      PWDebug.AddDescriptorType(MethodBase.GetCurrentMethod().DeclaringType, "HttpHelper");
    }

    /// <summary>
    /// Closes the current log file and, for a non-empty name, opens a new one that overwrites any
    /// existing file. A null or empty name turns logging off, and so does a file that cannot be
    /// opened, without raising an error.
    /// </summary>
    public static void SetLogWriter(string filename)
    {
      StreamWriter logwriter = clsHttpHelper.m_LogWriter;
      lock (clsHttpHelper.m_LockObject)
      {
        // Cleared before the open below, so a failed open leaves no reference to the writer that
        // is about to be disposed.
        clsHttpHelper.m_LogWriter = null;
        if (logwriter != null)
        {
          try
          {
            logwriter.Dispose();
          }
          catch
          {
          }
        }
        if (!string.IsNullOrEmpty(filename))
        {
          try
          {
            clsHttpHelper.m_LogWriter = new StreamWriter(filename, false);
          }
          catch
          {
          }
        }
      }
    }

    /// <summary>
    /// Adds a newline when the text lacks one and flushes after each entry, so the file is complete
    /// up to the last write; any write failure is swallowed.
    /// </summary>
    public static void WriteLog(string text)
    {
      try
      {
        lock (clsHttpHelper.m_LockObject)
        {
          if (clsHttpHelper.m_LogWriter != null)
          {
            clsHttpHelper.m_LogWriter.Write(text);
            if (!text.EndsWith("\n"))
              clsHttpHelper.m_LogWriter.Write("\n");
            clsHttpHelper.m_LogWriter.Flush();
          }
        }
      }
      catch
      {
      }
    }

    public static clsHttpRequestResult Request(Uri url, string method, XDocument content, NetworkCredential credentials = null, Dictionary<string, object> headers = null)
    {
      // Only the root element is sent, so the document's XML declaration is not part of the body.
      return clsHttpHelper.Request(url, method, content.Root, credentials, headers);
    }

    public static clsHttpRequestResult Request(Uri url, string method, XElement content, NetworkCredential credentials = null, Dictionary<string, object> headers = null)
    {
      return clsHttpHelper.Request(url, method, "text/xml", content.ToString(), credentials, headers, (string) null);
    }

    /// <summary>
    /// The method name is upper-cased before the GET/HEAD test, so lower-case names take the same
    /// paths. Failures while building, sending or reading the request are caught and returned as a
    /// result whose Exception is set.
    /// </summary>
    public static clsHttpRequestResult Request(
      Uri url,
      string method = "GET",
      string contenttype = null,
      string content = null,
      NetworkCredential credentials = null,
      Dictionary<string, object> headers = null,
      string authorization = null)
    {
      clsHttpRequestResult requestResult = null;
      PWDebug.ShowData(0, "HTTP Request: " + url.ToString() + " METHOD: " + method);
      clsPerformanceTime performanceTime = new clsPerformanceTime();
      performanceTime.SetStart();
      try
      {
        HttpWebRequest httpWebRequest = (HttpWebRequest) WebRequest.Create(url);
        httpWebRequest.Method = method.ToUpper();
        if (headers != null)
        {
          // HttpWebRequest refuses User-Agent through the Headers collection, so it goes to the
          // UserAgent property. Other restricted names, such as Content-Type, throw here and end
          // in the outer catch.
          foreach (KeyValuePair<string, object> header in headers)
          {
            string headerValue = Convert.ToString(header.Value);
            if (header.Key != null && string.Equals(header.Key, "User-Agent", StringComparison.OrdinalIgnoreCase))
              httpWebRequest.UserAgent = headerValue;
            else
              httpWebRequest.Headers[header.Key] = headerValue;
          }
        }
        // Credentials take precedence: when both credentials and an authorization string are
        // given, only the Basic header is sent. The user:password pair is encoded with the system
        // default code page before Base64.
        if (credentials != null)
        {
          string s = credentials.UserName + ":" + credentials.Password;
          string userpass = Convert.ToBase64String(Encoding.Default.GetBytes(s));
          httpWebRequest.Headers[HttpRequestHeader.Authorization] = "Basic " + userpass;
        }
        else if (authorization != null)
          httpWebRequest.Headers[HttpRequestHeader.Authorization] = authorization;
        if (contenttype != null)
          httpWebRequest.ContentType = contenttype;

        // Log text is built only when a writer exists; the start entry includes the request body,
        // if any.
        if (clsHttpHelper.m_LogWriter != null)
        {
          string logEntry = "## START     : " + DateTime.Now.ToString("yyyy-dd-MM HH:mm:ss.ffffzzz") + "\n## URL       : " + url.AbsoluteUri + " Method: " + method;
          if (content != null)
            logEntry += "## REQUEST : \n" + content;
          clsHttpHelper.WriteLog(logEntry);
        }
        // These methods send no body, so any content argument is ignored.
        if (httpWebRequest.Method == "GET" || httpWebRequest.Method == "HEAD")
        {
          try
          {
            using (HttpWebResponse response = (HttpWebResponse) httpWebRequest.GetResponse())
            {
              using (Stream responseStream = response.GetResponseStream())
              {
                using (StreamReader streamReader = new StreamReader(responseStream))
                {
                  string responseBody = streamReader.ReadToEnd();
                  PWDebug.ShowData(0, "HTTP Response: " + url.ToString() + " Elapsed: " + performanceTime.TimeElapstMS.ToString("0") + "ms");
                  if (clsHttpHelper.m_LogWriter != null)
                  {
                    string responsePart = "";
                    // A HEAD response has no body, so the log records the response headers
                    // instead.
                    if (httpWebRequest.Method == "HEAD")
                    {
                      responsePart += "## HEAD  :\n";
                      if (response.Headers != null)
                        responsePart += response.Headers.ToString();
                      else
                        responsePart += "NULL";
                    }
                    else
                      responsePart = responsePart + "## RESPONSE  :\n" + responseBody;
                    string logEntry = responsePart + "\n## END       : " + DateTime.Now.ToString("yyyy-dd-MM HH:mm:ss.ffffzzz");
                    clsHttpHelper.WriteLog(logEntry);
                  }
                  requestResult = new clsHttpRequestResult(response.StatusCode, responseBody, response.Headers);
                }
              }
            }
          }
          catch (Exception ex)
          {
            // GetResponse throws WebException for error statuses such as 404 or 500, and closing
            // the attached response frees the connection. Those statuses therefore come back as an
            // exception result with no StatusCode.
            WebException webException = ex as WebException;
            if (webException != null && webException.Response != null)
              webException.Response.Close();
            PWDebug.ShowData(0, "HTTP Response: " + url.ToString() + " Elapsed: " + performanceTime.TimeElapstMS.ToString("0") + "ms EXCEPTION: " + ex.Message);
            if (clsHttpHelper.m_LogWriter != null)
            {
              string logEntry = "## RESPONSE  :\n## Exception: " + ex.Message + "\n## END       : " + DateTime.Now.ToString("yyyy-dd-MM HH:mm:ss.ffffzzz");
              clsHttpHelper.WriteLog(logEntry);
            }
            requestResult = new clsHttpRequestResult(ex);
          }
        }
        else
        {
          // The request stream is opened even when content is null, so the request goes out with
          // an empty body. The StreamWriter writes UTF-8 and closes the request stream when it is
          // disposed.
          using (Stream requestStream = httpWebRequest.GetRequestStream())
          {
            if (content != null)
            {
              using (StreamWriter streamWriter = new StreamWriter(requestStream))
                streamWriter.Write(content);
            }
            
            try
            {
              using (HttpWebResponse response = (HttpWebResponse) httpWebRequest.GetResponse())
              {
                PWDebug.ShowData(0, "HTTP Response: " + url.ToString() + " Elapsed: " + performanceTime.TimeElapstMS.ToString("0") + "ms");
                using (Stream responseStream = response.GetResponseStream())
                {
                  using (StreamReader streamReader = new StreamReader(responseStream))
                  {
                    string responseBody = streamReader.ReadToEnd();
                    if (clsHttpHelper.m_LogWriter != null)
                    {
                      string logEntry = "## RESPONSE  :\n" + responseBody + "\n## END       : " + DateTime.Now.ToString("yyyy-dd-MM HH:mm:ss.ffffzzz");
                      clsHttpHelper.WriteLog(logEntry);
                    }
                    requestResult = new clsHttpRequestResult(response.StatusCode, responseBody, response.Headers);
                  }
                }
              }
            }
            catch (Exception ex)
            {
              WebException webException = ex as WebException;
              if (webException != null && webException.Response != null)
                webException.Response.Close();
              PWDebug.ShowData(0, "HTTP Response: " + url.ToString() + " Elapsed: " + performanceTime.TimeElapstMS.ToString("0") + "ms EXCEPTION: " + ex.Message);
              if (clsHttpHelper.m_LogWriter != null)
              {
                string logEntry = "## RESPONSE  :\n## Exception: " + ex.Message + "\n## END       : " + DateTime.Now.ToString("yyyy-dd-MM HH:mm:ss.ffffzzz");
                clsHttpHelper.WriteLog(logEntry);
              }
              requestResult = new clsHttpRequestResult(ex);
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Reached by failures before any response arrives, such as an unsupported URL scheme, a
        // rejected header, or a connection error while opening the request stream. The entry
        // repeats START and URL so it reads complete on its own.
        if (clsHttpHelper.m_LogWriter != null)
        {
          string logEntry = "## START     : " + DateTime.Now.ToString("yyyy-dd-MM HH:mm:ss.ffffzzz") + "\n## URL       : " + url.AbsoluteUri + " Method: " + method + "\n## RESPONSE  :\n## Exception: " + ex.Message + "\n## END       : " + DateTime.Now.ToString("yyyy-dd-MM HH:mm:ss.ffffzzz");
          clsHttpHelper.WriteLog(logEntry);
        }
        PWDebug.ShowData(0, "HTTP Response: " + url.ToString() + " Elapsed: " + performanceTime.TimeElapstMS.ToString("0") + "ms EXCEPTION: " + ex.Message);
        requestResult = new clsHttpRequestResult(ex);
      }
      // Each caught path has assigned requestResult by this point.
      return requestResult;
    }
  }
}
