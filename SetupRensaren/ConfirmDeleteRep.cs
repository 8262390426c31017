using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using RepClient;

namespace SetupRensaren
{
    /// <summary>
    /// Confirmation puis suppression d'un service de réplication de la machine (repdconf.xml) ; le
    /// service windows est supprimé avec le dernier service de réplication.
    /// </summary>
    public class ConfirmDeleteRep : SetupTextElement
    {
        private readonly RepConfigsCollection _Services;
        private readonly RepConfig _Service;
        private readonly bool _Again;

        /// <param name="Again">Revenir au choix d'un service après la suppression</param>
        public ConfirmDeleteRep(RepConfigsCollection Services, RepConfig Service, bool Again)
            : base(Utils.Translate("Suppression d'un service de réplication"), "", "ImageUpdate.jpg")
        {
            _Services = Services;
            _Service = Service;
            _Again = Again;
            labelText.Text = Utils.StringFormat("Le service de réplication «{0}» (port {1}) va être supprimé de cette machine. Cliquez sur Suivant pour confirmer.", Service.HostName, Service.ListenPort);
        }

        public override SetupElement GetNext()
        {
            try
            {
                List<RepConfig> Restants = new List<RepConfig>(_Services.RepServices);
                Restants.Remove(_Service);
                try { Utils.StopService(null); } catch { }
                string ConfPath = String.Format(@"{0}etc{1}{2}{1}", SetupWindow.Parametres.EtcDisk, Path.DirectorySeparatorChar, Application.ProductName);
                if (Restants.Count == 0)
                {
                    Utils.UninstallService();
                    File.Delete(ConfPath + "repdconf.xml");
                }
                else
                {
                    _Services.RepServices = Restants.ToArray();
                    _Services.SaveToXmlFile(ConfPath + "repdconf.xml");
                    Utils.StartService();
                }
                if (_Again && Restants.Count > 1)
                    return new UpdSelectReplicateur();
                if (_Again && Restants.Count == 1)
                    return new ConfirmDeleteRep(_Services, Restants[0], false);
                return new EndInstall(ModeInstall.Update);
            }
            catch (Exception ex)
            {
                return EndInstallWithError.OneError(ex);
            }
        }
    }
}
