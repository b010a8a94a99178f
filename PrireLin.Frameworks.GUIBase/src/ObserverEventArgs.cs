/*
 * Event data types for observers: a batch of subscription updates, the action that took place, and
 * an error report. The error report carries the action, the exception and a Handled flag that
 * handlers can change.
 */
using System;
using BrinoLin.Services.Application.DataAccess;

namespace PrireLin.Frameworks.GUIBase
{
    public class ObserverUpdateEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the array reference as passed, so handlers and the raiser share the same array.
        /// </summary>
        public BaseSubscriptionService.SubscriptionData[] Updates;

        public ObserverUpdateEventArgs(BaseSubscriptionService.SubscriptionData[] updates)
        {
            Updates = updates;
        }
    }

    public class ObserverActionEventArgs : EventArgs
    {
        public ObserverAction Action;

        public ObserverActionEventArgs(ObserverAction action)
        {
            Action = action;
        }
    }

    public class ObserverErrorEventArgs: EventArgs
    {
        private ObserverAction      action;
        private BrinoLin.Infrastructure.Exceptions.CoDIAException  exception;
        private bool                handled;

        public  ObserverAction      Action
        {
            get
            {
                return action;
            }
        }

        public  BrinoLin.Infrastructure.Exceptions.CoDIAException  Exception
        {
            get
            {
                return exception;
            }
        }

        public  bool                Handled
        {
            get
            {
                return handled;
            }
            set
            {
                handled = value;
            }
        }
        
        /// <summary>
        /// handledDefault sets the starting value of Handled. Action and Exception stay read-only,
        /// while any handler can set Handled to mark the error as dealt with or not.
        /// </summary>
        public  ObserverErrorEventArgs(ObserverAction action, BrinoLin.Infrastructure.Exceptions.CoDIAException exception,
                                       bool handledDefault)
        {
            handled = handledDefault;
            this.action = action;
            this.exception = exception;
        }
    }
}
