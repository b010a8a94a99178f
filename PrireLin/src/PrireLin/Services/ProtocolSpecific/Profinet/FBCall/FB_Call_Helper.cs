using System;
using System.Threading;
using PrireLin.Services.ProtocolSpecific.Profinet.FBCall;

namespace PrireLin.Services.ProtocolSpecific.Profinet.FBCall
{
   /// <summary>
   /// Helpers for performing FB-calls in synchronous way.
   /// Not for frameworks! 
   /// </summary>
   public static class FB_Call_Helper
   {
      /// <summary>
      /// Default FB-call access point.
      /// </summary>
      public static uint DefaultFbCallApi = 0;

      /// <summary>
      /// Default FB-call subslot.
      /// </summary>
      public static ushort DefaultFbCallSubSlot = 1;

      /// <summary>
      /// Default FB-call index.
      /// </summary>
      public static ushort DefaultFbCallIndex = 0xB182;

      /// <summary>
      /// Performs a FB-call on the active connection.
      /// This method is not for frameworks! Because it can perform network I/O 
      /// synchronously since it uses System.Threading.Thread.Sleep().
      /// </summary>
      public static FB_Call_Obtanor PerformObtanorFbCall(
         ProfinetSupportV2.ConnectionData pnioConn,
         FB_Call_Obtanor request,
         uint fbCallApi,
         ushort fbCallSlot,
         ushort fbCallSubslot,
         ushort fBCallIndex,
         TimeSpan timeout,
         out string error)
      {
         // The request write and polling happen here; a null result or any error text ends the
         // call with null.
         FB_Call response = PerformFbCall(pnioConn, request, fbCallApi, fbCallSlot, fbCallSubslot, fBCallIndex, timeout, out error);

         if (!String.IsNullOrEmpty(error) || response == null) return null;

         if (response.Status == FB_Call.FB_Call_Status.Done)
         {
            FB_Call_Obtanor obtanorResponse = new FB_Call_Obtanor(response);
            // The caller's request object is attached to the response so results can be matched to
            // requests.
            obtanorResponse.Tag = request; // pass tag for reference
            return obtanorResponse;
         }
         else if (response.Status == FB_Call.FB_Call_Status.Error)
         {
            FB_Call_Obtanor obtanorResponse = new FB_Call_Obtanor(response);
            obtanorResponse.Tag = request; // pass tag for reference
            // A device error still returns the decoded response, so callers get both the error
            // text and the error codes.
            error = String.Format("FB-call returned a PA device error! ErrorDecode={0}; ErrorCode1={1}; ErrorCode2={2}",
               obtanorResponse.ErrorDecode, obtanorResponse.ErrorCode1, obtanorResponse.ErrorCode2);
            return obtanorResponse;
         }
         else if (response.Status == FB_Call.FB_Call_Status.Busy)
         {
            // Busy after polling means the timeout ran out before the device finished.
            error = String.Format(
               "PA device did not return an answer to FB-Call request within {0}ms!",
               timeout.TotalMilliseconds);
            return null;
         }
         else
         {
            error = String.Format("PA device returned unexpected FB-Call status: {0}", response.ControlOrStatusRaw);
            return null;
         }
      }

      /// <summary>
      /// Performs a FB-call on the active connection.
      /// This method is not for frameworks! Because it can perform network I/O 
      /// synchronously since it uses System.Threading.Thread.Sleep().
      /// </summary>
      public static FB_Call PerformFbCall(
         ProfinetSupportV2.ConnectionData pnioConn,
         FB_Call request,
         uint fbCallApi,
         ushort fbCallSlot,
         ushort fbCallSubslot,
         ushort fBCallIndex,
         TimeSpan timeout,
         out string error)
      {
         error = null;
         DateTime startTime;
         bool noResponse;

         // The request is written to the call record first; its result is then read back from the
         // same api, slot, subslot and index.
         ProfinetWriteRequest writeReq = new ProfinetWriteRequest(0, true, fbCallApi, fbCallSlot, fbCallSubslot, fBCallIndex, request.Serialize());

         ProfinetResponse pnioResponse = ProfinetSupportV2.ProfinetRequest(pnioConn, writeReq, out noResponse);
         ProfinetErrorResponse errResponse = pnioResponse as ProfinetErrorResponse;

         if (noResponse)
         {
            error = "No response received for initial FB-call write request!";
            return null;
         }
         else if (errResponse != null)
         {
            error = String.Format("Initial FB-call write request returned with Profinet error! ErrorDecode={0}; ErrorCode1={1}; ErrorCode2={2}; Description='{3}'",
                errResponse.ErrorDecode, errResponse.ErrorCode1, errResponse.ErrorCode2, errResponse.Description);
            return null;
         }

         FB_Call fbCallResponse = null;

         // The timeout is measured from here, after the write is accepted, and not from the start
         // of the method.
         startTime = DateTime.Now;

         // wait for PA device to execute request
         Thread.Sleep(100);

         // Each poll waits 25 ms first; with the initial 100 ms, the first read comes about 125 ms
         // after the write.
         do
         {
            Thread.Sleep(25);

            // Each poll reads up to 240 bytes of the call record.
            ProfinetReadRequest readReq = new ProfinetReadRequest(0, true, fbCallApi, fbCallSlot, fbCallSubslot, fBCallIndex, 240);
            pnioResponse = ProfinetSupportV2.ProfinetRequest(pnioConn, readReq, out noResponse);
            errResponse = pnioResponse as ProfinetErrorResponse;

            if (noResponse)
            {
               error = "No response received for FB-call poll request!";
               return null;
            }
            else if (errResponse != null)
            {
               error = String.Format("FB-call poll request returned with Profinet error! ErrorDecode={0}; ErrorCode1={1}; ErrorCode2={2}; Description='{3}'",
                   errResponse.ErrorDecode, errResponse.ErrorCode1, errResponse.ErrorCode2, errResponse.Description);
               return null;
            }
            ProfinetReadResponse readResponse = pnioResponse as ProfinetReadResponse;
            // Assumes a response that is not an error is a read response carrying data.
            fbCallResponse = new FB_Call(readResponse.Data);
         }
         while (DateTime.Now - startTime < timeout && fbCallResponse.Status == FB_Call.FB_Call_Status.Busy);

         // May still be Busy when the timeout ran out; the Obtanor wrapper reports that as a
         // timeout.
         return fbCallResponse;
      }
   }
}
