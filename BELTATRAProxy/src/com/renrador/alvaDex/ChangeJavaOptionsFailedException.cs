/*
 * Exception with a fixed message, for when Java options can't be changed because required options
 * were not supplied.
 */
using System;


namespace com.renrador.alvaDex
{
    public class ChangeJavaOptionsFailedException : Exception {
        public ChangeJavaOptionsFailedException() : base ("Call to EditorPanel.changeJavaOptions() has failed because the required options were not supplied.  Application should terminate") {
        }
    }
}
