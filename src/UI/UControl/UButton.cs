/*
 * A Button subclass with no members of its own.
 */
using System.Windows.Forms;

namespace ServiceManager.UI.UControl
{
    public class UButton : Button
    {
    }
}
