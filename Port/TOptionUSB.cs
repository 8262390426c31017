/*
 * Serializable option that describes a USB port by one string, DiversUSB. SaisieParamUSB edits
 * that string, and the USB class resolves it to a device path.
 */
using System;
using System.Windows.Forms;

using TemplateObjet;

using Port.OpenPort;

namespace Port
{
    [Serializable]
    public class TOptionUSB : TOptionPort
    {
        #region Champs public

        public string DiversUSB = "Aucun";

        #endregion

        #region constructeur

        /// <summary>
        /// Constructeur de la classe
        /// </summary>
        public TOptionUSB() : base()
        {
            TypeDePort = Port.TypeDePort.USB;
        }

        #endregion

        #region Méthodes public

        /// <summary>
        /// The new USB checks this option through its OptionUSB setter, which calls InitPort.
        /// </summary>
        public override IPort CreatePort()
        {
            return new USB(this);
        }

        public override bool IsParametrage
        {
            get { return true; }
        }

        public override string ParamToString()
        {
            return LoadResources.LoadPack.StringFormat("Pilote USB {0}", DiversUSB);
        }

        /// <summary>
        /// The dialog edits this very instance. Its ApresParentReactive event is passed on through
        /// this option's own OnApresParentReactive.
        /// </summary>
        public override void Param(Form Parent)
        {
            SaisieParamUSB s = new SaisieParamUSB(this);
            s.ApresParentReactive += new EventHandler(s_ApresParentReactive);
            s.ShowOwned(Parent);
        }

        void s_ApresParentReactive(object sender, EventArgs e)
        {
            OnApresParentReactive();
        }

        #endregion

        #region Propriétés public

        public override TypePortParam TypePortParam
        {
            get { return TypePortParam.Usb; }
        }
        #endregion
    }
}
