using System;

namespace CyvoLix
{
    /// <summary>
    /// Defines the function definition that passed as event handler.
    /// </summary>
    /// <param name="sender">object sends the event</param>
    /// <param name="e">event argument passed</param>
    public delegate void fnAfterNamechange(object sender, EventArgs e);
}
