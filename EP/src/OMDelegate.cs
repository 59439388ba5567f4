/*
 * Declares a callback type that is invoked with one Windows Forms tree node.
 */
namespace EP
{
    public delegate void fnProcessNode(System.Windows.Forms.TreeNode nd);
}
