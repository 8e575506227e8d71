/*
 * A TextBox subclass with no members of its own.
 */
using System.Windows.Forms;

namespace ServiceManager.UI.UControl
{
    public class UTextBox : TextBox
    {
    }
}
