/*
 * Two browse forms that differ only in how a selected row is deleted. One builds its delete
 * instruction from the model-criterion delete, the other from the promotion-group delete, each
 * passing the reference and quarantaine value through unchanged.
 */
#region Usings
using System.Windows.Forms;
using LoadResources;
using RepGestionBase.Replication;
using RepGestionSQL;
using TemplateRecord;
using GestionVte.Lot.ClassWrites;
#endregion

namespace GestionVte.Lot
{
    internal sealed class TemplateLot : BrowseForm
    {
        protected override Instruction InstructionDelete(string reference, string Quarantaine)
        {
            return GestionBase.Delete.Critmod(reference, Quarantaine);
        }
    }

    internal sealed class TemplateLot2 : BrowseForm
    {
        protected override Instruction InstructionDelete(string reference, string Quarantaine)
        {
            return GestionVte.Lot.GestionPromo.ClassWrites.TPromoGroup.Delete(reference, Quarantaine);
        }

    }
}
