/*
 * Window listing tickets by label and shop; the constructor builds the controls first, then
 * formats the shop column.
 */
using System.Windows.Forms;
using Templates;

namespace BaseSetup.Tickets
{
  public partial class ParamTickets : ManagingWindow
  {
    #region Constructeur

    public ParamTickets() : base()
    {
      InitializeComponent();

      Browse.AutoFormat.ForceFormat(this.browseColumnHeaderMagasins, Browse.FormatHeaderType.Magasin, "m");
    }

    #endregion
  }
}
