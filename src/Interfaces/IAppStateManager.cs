/*
 * Shared message, value and visibility state, with a change event and a reset.
 */
using System;

namespace Taltelor.EnterpriseBlazor.Interfaces
{
    public interface IAppStateManager
    {
        string Message { get; set; }

        object Value { get; set; }

        bool Visible { get; set; }

        event EventHandler AppStateChanged;

        void Clear();
    }
}
