using System;
using System.Diagnostics;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.Text;
using PrireLin.Infrastructure.Threading;

namespace BrinoLin.Infrastructure.DesignByContract
{
	/// <summary>
	/// Design by contract checks. The first parameter names the object (or the type, for static
	/// code) that checks; it is used for the log entry. A broken contract is logged and thrown as a
	/// <see cref="DesignByContractException"/>.
	/// </summary>
	public static class DbC
	{
		#region Preconditions

		public static void Require(object sender, bool condition, string message)
		{
			Require(sender, condition, message, null);
		}

		public static void Require(object sender, bool condition, string message, Exception innerException)
		{
			if (!condition)
				throw logged(sender, new PreconditionException("Precondition failed: " + message, innerException));
		}

		/// <summary>
		/// The message is only built when the precondition fails.
		/// </summary>
		public static void Require(object sender, bool condition, LazyString message)
		{
			if (!condition)
				Require(sender, false, message == null ? null : message.ToString(), null);
		}

		/// <summary>
		/// Form without sender, message first.
		/// </summary>
		public static void Require(string message, bool condition)
		{
			Require(typeof(DbC), condition, message, null);
		}

		public static void RequireParameterNotNull(object parameter)
		{
			RequireParameterNotNull(typeof(DbC), parameter);
		}

		// One overload per count, so that an array passed as a parameter is checked itself and
		// not its elements.
		public static void RequireParameterNotNull(object sender, object parameter1)
		{
			requireNotNull(sender, new object[] { parameter1 }, "Parameter");
		}

		public static void RequireParameterNotNull(object sender, object parameter1, object parameter2)
		{
			requireNotNull(sender, new object[] { parameter1, parameter2 }, "Parameter");
		}

		public static void RequireParameterNotNull(object sender, object parameter1, object parameter2, object parameter3)
		{
			requireNotNull(sender, new object[] { parameter1, parameter2, parameter3 }, "Parameter");
		}

		public static void RequireParameterNotNull(object sender, object parameter1, object parameter2, object parameter3, object parameter4)
		{
			requireNotNull(sender, new object[] { parameter1, parameter2, parameter3, parameter4 }, "Parameter");
		}

		public static void RequireParameterNotNull(object sender, object parameter1, object parameter2, object parameter3, object parameter4, object parameter5)
		{
			requireNotNull(sender, new object[] { parameter1, parameter2, parameter3, parameter4, parameter5 }, "Parameter");
		}

		public static void RequireParameterNotNull(object sender, object parameter1, object parameter2, object parameter3, object parameter4, object parameter5, object parameter6)
		{
			requireNotNull(sender, new object[] { parameter1, parameter2, parameter3, parameter4, parameter5, parameter6 }, "Parameter");
		}

		public static void RequireParameterNotNull(object sender, object parameter1, object parameter2, object parameter3, object parameter4, object parameter5, object parameter6, object parameter7)
		{
			requireNotNull(sender, new object[] { parameter1, parameter2, parameter3, parameter4, parameter5, parameter6, parameter7 }, "Parameter");
		}

		public static void RequireMemberNotNull(object sender, object member1)
		{
			requireNotNull(sender, new object[] { member1 }, "Member");
		}

		public static void RequireMemberNotNull(object sender, object member1, object member2)
		{
			requireNotNull(sender, new object[] { member1, member2 }, "Member");
		}

		public static void RequireMemberNotNull(object sender, object member1, object member2, object member3)
		{
			requireNotNull(sender, new object[] { member1, member2, member3 }, "Member");
		}

		public static void RequireMemberNotNull(object sender, object member1, object member2, object member3, object member4)
		{
			requireNotNull(sender, new object[] { member1, member2, member3, member4 }, "Member");
		}

		/// <summary>
		/// The object must not be disposed yet.
		/// </summary>
		public static void RequireNotDisposed(object sender, bool disposed)
		{
			if (disposed)
			{
				string name = sender is Type ? ((Type) sender).FullName : (sender == null ? "<unknown>" : sender.GetType().FullName);
				throw logged(sender, new PreconditionException("Precondition failed: object is already disposed", new ObjectDisposedException(name)));
			}
		}

		#endregion

		#region Postconditions

		public static void Ensure(object sender, bool condition, string message)
		{
			Ensure(sender, condition, message, null);
		}

		public static void Ensure(object sender, bool condition, string message, Exception innerException)
		{
			if (!condition)
				throw logged(sender, new PostconditionException("Postcondition failed: " + message, innerException));
		}

		#endregion

		#region Assertions

		public static void Assert(object sender, bool condition, string message)
		{
			Assert(sender, condition, message, null);
		}

		public static void Assert(object sender, bool condition, string message, Exception innerException)
		{
			if (!condition)
				throw logged(sender, new AssertionException("Assertion failed: " + message, innerException));
		}

		/// <summary>
		/// The message is only built when the assertion fails.
		/// </summary>
		public static void Assert(object sender, bool condition, LazyString message)
		{
			if (!condition)
				Assert(sender, false, message == null ? null : message.ToString(), null);
		}

		/// <summary>
		/// Form without sender.
		/// </summary>
		public static void Assert(bool condition, string message)
		{
			Assert(typeof(DbC), condition, message, null);
		}

		/// <summary>
		/// Assertion that is only checked in debug builds.
		/// </summary>
		[Conditional("DEBUG")]
		public static void DebugAssert(object sender, bool condition, string message)
		{
			Assert(sender, condition, message, null);
		}

		public static void Fail(object sender, string message)
		{
			Fail(sender, message, null);
		}

		public static void Fail(object sender, string message, Exception innerException)
		{
			throw logged(sender, new AssertionException(message, innerException));
		}

		/// <summary>
		/// Form without sender.
		/// </summary>
		public static void Fail(string message)
		{
			Fail(typeof(DbC), message, null);
		}

		/// <summary>
		/// The result of the last asynchronous step of the sequence must be of the expected type.
		/// </summary>
		public static void AssertResponseType(object sender, SequenceContext context, Type expectedResponseType)
		{
			RequireParameterNotNull(sender, context, expectedResponseType);
			AsyncResult result = context.ExecutionResult == null ? null : context.ExecutionResult.Result;
			if (result == null)
				throw logged(sender, new AssertionException("Assertion failed: no response received, expected " + expectedResponseType.FullName));
			if (!expectedResponseType.IsInstanceOfType(result))
				throw logged(sender, new AssertionException("Assertion failed: response of type " + result.GetType().FullName +
					" received, expected " + expectedResponseType.FullName));
		}

		/// <summary>
		/// The last asynchronous step of the sequence must have succeeded.
		/// </summary>
		public static void AssertResponseSuccess(object sender, SequenceContext context)
		{
			AssertResponseSuccess(sender, context, "Response is not successful");
		}

		public static void AssertResponseSuccess(object sender, SequenceContext context, string message)
		{
			RequireParameterNotNull(sender, context);
			AsyncResult result = context.ExecutionResult == null ? null : context.ExecutionResult.Result;
			if (result == null)
				throw logged(sender, new AssertionException("Assertion failed: " + message + " (no response received)"));
			if (!result.IsSuccessful())
				throw logged(sender, new AssertionException("Assertion failed: " + message, result.ResponseCode));
		}

		/// <summary>
		/// Only logs a warning when the last asynchronous step of the sequence did not succeed.
		/// </summary>
		public static void WarnIfNotSuccess(object sender, SequenceContext context, string message)
		{
			RequireParameterNotNull(sender, context);
			AsyncResult result = context.ExecutionResult == null ? null : context.ExecutionResult.Result;
			if (result == null)
				Log.Warn(sender, message + ": no response received", null);
			else if (!result.IsSuccessful())
				Log.Warn(sender, message + ": response is not successful", result.ResponseCode);
		}

		/// <summary>
		/// The calling thread must be the registered GUI thread.
		/// </summary>
		public static void AssertCurrentThreadIsGuiThread(object sender)
		{
			Assert(sender, GuiThreadInformation.CurrentThreadIsGuiThread, "The current thread is not the GUI thread");
		}

		#endregion

		/// <summary>
		/// Stops in the debugger when one is attached.
		/// </summary>
		public static void BreakIntoDebugger()
		{
			if (Debugger.IsAttached)
				Debugger.Break();
		}

		private static void requireNotNull(object sender, object[] values, string kind)
		{
			if (values == null)
				throw logged(sender, new PreconditionException("Precondition failed: " + kind + " is null"));
			for (int i = 0; i < values.Length; i++)
				if (values[i] == null)
					throw logged(sender, new PreconditionException("Precondition failed: " + kind + " " + (i + 1) + " is null"));
		}

		private static DesignByContractException logged(object sender, DesignByContractException exception)
		{
			LogTrace.Assertion.Fail(sender, exception.Message, exception.InnerException);
			return exception;
		}
	}
}
