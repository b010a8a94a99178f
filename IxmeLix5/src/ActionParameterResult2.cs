/*
 * Extends ActionParameter with two typed result values, which are fixed at construction next to
 * the IAsyncResult and invoke id passed to the base.
 */
using System;

namespace IxmeLix5
{
    public class ActionParameterResult2<TResult1,TResult2> : ActionParameter
    {
          #region Instance Attributes
        public readonly TResult1 Result1;
        public readonly TResult2 Result2;
        #endregion


        public ActionParameterResult2(IAsyncResult asyncresult, string invokeid, TResult1 result1, TResult2 result2):base(asyncresult, invokeid)
        {
            Result1 = result1;
            Result2 = result2;
        }
    }
}
