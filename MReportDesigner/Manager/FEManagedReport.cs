using LienSGBDM;
using ManagedReports;

namespace MReportDesigner.Manager
{
    /// <summary>
    /// Analyse côté poste client : liée aux connexions du poste et aux paramètres de l'utilisateur connecté.
    /// </summary>
    public class FEManagedReport : ManagedReport
    {
        public FEManagedReport()
            : base(SGBDM.ListeConnexions, Parametre.CurrentUser.Params)
        {
        }
    }
}
