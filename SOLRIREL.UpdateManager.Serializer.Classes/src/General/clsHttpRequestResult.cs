/*
 * Holds the outcome of one HTTP call: either a status code, body and headers, or the exception
 * that ended it.
 */
using System.Net;

namespace SOLRIREL.UpdateManager.Serializer.Classes.General
{
  public class clsHttpRequestResult
  {
    public readonly System.Nullable<HttpStatusCode> StatusCode;
    public readonly string Response = "";
    public readonly WebHeaderCollection HeaderCol;
    public readonly System.Exception Exception;

    /// <summary>
    /// StatusCode stays null and Response keeps its empty default, so callers test Exception first.
    /// </summary>
    internal clsHttpRequestResult(System.Exception exception) { this.Exception = exception; }

    internal clsHttpRequestResult(HttpStatusCode statuscode, string response, WebHeaderCollection headercol)
    {
      this.StatusCode = new System.Nullable<HttpStatusCode>(statuscode);
      this.Response = response;
      this.HeaderCol = headercol;
    }
  }
}
