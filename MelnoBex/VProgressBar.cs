using System.Windows.Forms;

namespace MelnoBex
{
    public class VProgressBar : ProgressBar
    {
    }
}
