/*
 * Base for project loaders: LoadProject clears the cancel state and delegates to
 * OpenProjectDatabase, whose implementations call OnProgress to post messages through clsPWDB and
 * to learn whether SetCancel was called, which also supplies a user-cancel exception.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using IxmeLix5;
using PWID.Interfaces;
using PWDB.Classes;
using PWID.Exceptions;

namespace PWDB
{
	internal abstract class clsLoadProject : clsPWBase
	{
		private bool m_Cancel;
		private System.Exception m_Exception;
		private clsPWDB m_PWDB;

		protected abstract bool OpenProjectDatabase(string filename, ref Exception exception);

		public clsLoadProject(PWID.Interfaces.IQuaneVelDatabase pwdb)
		{
			m_Exception = null;
			m_PWDB = null;
			m_PWDB = ((clsPWDB)(pwdb));
		}

		protected bool OnProgress(float prg, string msg, ref System.Exception exception)
		{
			if (Strings.Len(msg) > 0)
			{
				// A progress of 42.6 turns "Loading" into "Loading (43%)"; an empty message stays
				// empty.
				msg = msg + " (" + checked((int)System.Math.Round((double)(prg))).ToString() + "%)";
			}
			m_PWDB.OnMessage(msg);
			exception = m_Exception;
			return !m_Cancel;
		}

		internal bool LoadProject(string name, ref System.Exception exception)
		{
			m_Cancel = false;
			m_Exception = null;
			return OpenProjectDatabase(name, ref exception);
		}

		protected clsPWDB PWDB => m_PWDB;

		internal void SetCancel()
		{
			m_Cancel = true;
			m_Exception = new QuaneVelExceptionUserCancel();
		}
	}
}
