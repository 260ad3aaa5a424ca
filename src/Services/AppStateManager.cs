/*
 * Holds the message, value and visibility that components share, and tells its listeners when they
 * change.
 */
using System;
using Taltelor.EnterpriseBlazor.Interfaces;

namespace Taltelor.EnterpriseBlazor.Services
{
    /// <summary>
    /// Each setter stores its value and raises AppStateChanged, even when the new value equals the
    /// old one. Clear writes all three fields directly so that it raises the event once instead of
    /// three times.
    /// </summary>
    public class AppStateManager : IAppStateManager
    {
        private string _message;
        private object _value;
        private bool _visible;

        public string Message { get => _message; set { _message = value; Changed(); } }

        public object Value { get => _value; set { _value = value; Changed(); } }

        public bool Visible { get => _visible; set { _visible = value; Changed(); } }

        public event EventHandler AppStateChanged;

        public void Clear()
        {
            _message = null;
            _value = null;
            _visible = false;
            Changed();
        }

        /// <summary>
        /// When there are no subscribers, the null-conditional call does nothing. Handlers run
        /// synchronously inside the setter that caused the change.
        /// </summary>
        private void Changed() => AppStateChanged?.Invoke(this, EventArgs.Empty);
    }
}
