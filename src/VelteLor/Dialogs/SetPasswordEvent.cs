/*
 * Carries the result of a password prompt to event handlers: whether it was canceled, plus the
 * entered password, both exposed read-only and as public fields.
 */
using System;

namespace VelteLor.Dialogs
{
    public class SetPasswordEvent : EventArgs
    {
        public bool _canceled;
        public string _password;

        public SetPasswordEvent(bool canceled, string pass)
        {
            this._canceled = canceled;
            this._password = pass;
        }
        public bool Canceled
        {
            get { return _canceled; }
        }
        public string Password
        {
            get { return _password; }
        }
    }
}
