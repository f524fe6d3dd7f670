/*
 * Lifecycle contract for disposable states: setup, activate, deactivate, step back and timer
 * ticks.
 */
using System;

namespace A550
{
    interface Interface_Z : IDisposable
    {
        void initialize();

        void activate();

        void deactivate();

        void setZustandVorheriges();

        void timerTickAction(object sender, EventArgs e);

    }
}
