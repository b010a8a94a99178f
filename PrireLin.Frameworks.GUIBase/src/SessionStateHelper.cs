namespace PrireLin.Frameworks.GUIBase
{
	/// <summary>
	/// Hilfsmethoden zur Auswertung von Sitzungszuständen und der darin erlaubten Sitzungsaktionen.
	/// </summary>
	public class SessionStateHelper
	{
		/// <summary>
		/// Each value is a bit mask of SessionAction flags allowed in that state; it is ANDed with
		/// the desired action.
		/// </summary>
		private enum AllowedActions
		{
			StateDisabled					= 40,
			StateInitializedInsecure		= 45,
			/// <summary>
			/// Same mask as Insecure, so both data states permit the same actions.
			/// </summary>
			StateInitializedInvalid			= 45,
			StateInitialized				= 63,
			StateLocked						= 56,
			StateFrozenInvalid				= 44,
			StateFrozenValid				= 62,
		}

		/// <summary>
		/// Stricter masks; for example, Initialized is 57 instead of 63, so the flags 2 and 4 are
		/// cleared.
		/// </summary>
		private enum AllowedActionsStrict
		{
			StateDisabled					= 40,
			/// <summary>
			/// 41 is 45 without the flag 4.
			/// </summary>
			StateInitializedInsecure		= 41,
			StateInitializedInvalid			= 41,
			StateInitialized				= 57,
			StateLocked						= 56,
			StateFrozenInvalid				= 44,
			StateFrozenValid				= 62,
		}

		public static string GetHumanReadableString( SessionState sessionState )
		{
			System.Type enumType = typeof(SessionState);
			System.Text.StringBuilder humanReadableString = new System.Text.StringBuilder("SessionState: ");

			System.Array values = System.Enum.GetValues( enumType );
			string[] names = System.Enum.GetNames( enumType );

			for ( int i = 0; i < values.Length; i++ )
			{
				// Adds every enum name whose bits overlap the state, so multi-bit members can
				// appear as well.
				if ( ( (int) sessionState & (int) values.GetValue( i ) ) != 0 )
				{
					humanReadableString.Append( names[i] );
					humanReadableString.Append( " + " );
				}
			}
			// 17 is the length of the prefix "SessionState: " plus one; only when a name was added
			// is the trailing " + " removed.
			if ( humanReadableString.Length > 17 )
			{
				humanReadableString.Remove( humanReadableString.Length - 3, 3 );
			}

			return humanReadableString.ToString();
		}

		/// <summary>
		/// Prüft nach einem als Vorgabe definierten Optimalwert, ob die gewünschte Aktion in dem für die zu prüfenden
		/// Zuständen relevanten Kontext grundsätzlich sinnvoll ist.
		/// </summary>
		/// <param name="currentSessionState">Der aktuelle Zustand der Sitzung.</param>
		/// <param name="summarizedDataState">Der aktuelle Zustand der verwalteten Daten.</param>
		/// <param name="desiredAction">Die gewünschte SessionAction.</param>
		/// <returns>Gibt true zurück, wenn die gewünschte Aktion sinnvoll ist, false wenn nicht.</returns>
		public static bool IsSessionActionAllowed( SessionState currentSessionState, DataState summarizedDataState, SessionAction desiredAction )
		{
			// Diese Prüfung ist nicht erschöpfend: es werden nicht explizit SessionState.Disabled-Vorgaben oder SessionState.Lock-Auflösungen abgefragt,
			// da diese in den AllowedAction-Enums enthalten sind

			if ( ( currentSessionState & SessionState.IsDisabled ) != 0 )
			{
				// The checks run from disabled, through locked and frozen, to initialized, and the
				// first matching flag decides, so a disabled session ignores all other flags.
				return ( (int) AllowedActions.StateDisabled & (int) desiredAction ) != 0;
			}

			if ( ( currentSessionState & SessionState.IsLocked ) != 0 )
			{
				return ( (int) AllowedActions.StateLocked & (int) desiredAction ) != 0;
			}

			if ( ( currentSessionState & SessionState.IsFrozen ) != 0 )
			{
				// Pending counts as valid while frozen but as insecure while initialized.
				if ( summarizedDataState == DataState.InvalidModified ||
					summarizedDataState == DataState.Insecure )
				{
					return ( (int) AllowedActions.StateFrozenInvalid & (int) desiredAction ) != 0;
				}
				else
				{
					return ( (int) AllowedActions.StateFrozenValid & (int) desiredAction ) != 0;
				}

			}

			if ( ( currentSessionState & SessionState.IsInitialized ) != 0 )
			{
				if ( summarizedDataState == DataState.Insecure ||
					summarizedDataState == DataState.Pending			)
				{
					return ( (int) AllowedActions.StateInitializedInsecure & (int) desiredAction ) != 0;
				}
				else if ( summarizedDataState == DataState.InvalidModified )
				{
					return ( (int) AllowedActions.StateInitializedInvalid & (int) desiredAction ) != 0;
				}
				else
				{
					return ( (int) AllowedActions.StateInitialized & (int) desiredAction ) != 0;
				}
			}

			// Keine aktive Sitzung vorhanden
			return false;
		}

		/// <summary>
		/// Same order of checks as IsSessionActionAllowed, but with the AllowedActionsStrict masks.
		/// </summary>
		public static bool IsSessionActionAllowedStrict( SessionState currentSessionState, DataState summarizedDataState, SessionAction desiredAction )
		{
			// Diese Prüfung ist nicht erschöpfend: es werden nicht explizit SessionState.Disabled-Vorgaben oder SessionState.Lock-Auflösungen abgefragt,
			// da diese in den AllowedAction-Enums enthalten sind

			if ( ( currentSessionState & SessionState.IsDisabled ) != 0 )
			{
				return ( (int) AllowedActionsStrict.StateDisabled & (int) desiredAction ) != 0;
			}

			if ( ( currentSessionState & SessionState.IsLocked ) != 0 )
			{
				return ( (int) AllowedActionsStrict.StateLocked & (int) desiredAction ) != 0;
			}

			if ( ( currentSessionState & SessionState.IsFrozen ) != 0 )
			{
				if ( summarizedDataState == DataState.InvalidModified ||
					summarizedDataState == DataState.Insecure )
				{
					return ( (int) AllowedActionsStrict.StateFrozenInvalid & (int) desiredAction ) != 0;
				}
				else
				{
					return ( (int) AllowedActionsStrict.StateFrozenValid & (int) desiredAction ) != 0;
				}
			}

			if ( ( currentSessionState & SessionState.IsInitialized ) != 0 )
			{
				if ( summarizedDataState == DataState.Insecure ||
					summarizedDataState == DataState.Pending				)
				{
					return ( (int) AllowedActionsStrict.StateInitializedInsecure & (int) desiredAction ) != 0;
				}
				else if ( summarizedDataState == DataState.InvalidModified )
				{
					return ( (int) AllowedActionsStrict.StateInitializedInvalid & (int) desiredAction ) != 0;
				}
				else
				{
					return ( (int) AllowedActionsStrict.StateInitialized & (int) desiredAction ) != 0;
				}
			}

			// Keine aktive Sitzung vorhanden
			return false;
		}
	}
}
