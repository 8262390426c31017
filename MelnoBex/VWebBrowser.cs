/*
 * Subclasses WebBrowser without adding or overriding any member, so behaviour is unchanged.
 */
using System.Windows.Forms;

namespace MelnoBex
{
    public class VWebBrowser : WebBrowser
    {
    }
}
