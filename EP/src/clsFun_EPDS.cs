/*
 * Declares a task callback that takes one untyped argument and returns a Boolean.
 */
using System.Windows.Forms;

namespace EP
{
    public delegate bool fpAutoTask(object param);
}
