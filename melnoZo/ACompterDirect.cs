/*
 * Counter read over a port: the port is built from the serializer options at construction, then
 * opened for each VaChercher. There Lecture runs before MiseAlHeure, and the port is closed even
 * if either one fails.
 */
using System.Data;

namespace melnoZo
{
    public abstract class ACompterDirect : ACompter
    {
        protected readonly Port.IPort _Port = null;
        #region Constructeur

        public ACompterDirect(OptionCompter OptionCompter, TemplateObjet.ProgressTraitment ProgressTraitment, RepGestionBase.RepEnvironment RepEnvironment, IDbConnection SqlConnection)
            : base(OptionCompter, ProgressTraitment, RepEnvironment, SqlConnection)
        {
            _Port = OptionCompter.SerialiseurOption.OptionPort.CreatePort();
        }

        #endregion

        #region ACompter - Vue d'ensemble

        protected override void VaChercher()
        {
            _Port.Open();
            try
            {
                Lecture();
                MiseAlHeure();
            }
            finally
            {
                _Port.Close();
            }
        }

        #endregion
        #region Abstract

        /// <summary>
        /// The ref parameter lets an implementation update the caller's Cpt while decoding one
        /// received string for a sensor.
        /// </summary>
        protected abstract GestionCompter.DonneeCompter DecoderDonnee(int IdCapteur, string DonneeReception, ref int Cpt);
        
        protected abstract void MiseAlHeure();

        #endregion
    }
}
