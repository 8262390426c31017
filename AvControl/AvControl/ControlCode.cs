using System;
using System.ComponentModel;
using MelnoBex;

namespace AvControl
{
    /// <summary>
    /// Saisie d'un numéro de bon : le texte "3-000005" (réplicateur - code) ou "5" (code seul, sous le
    /// réplicateur par défaut). La valeur est le numéro stocké en base, code * 16384 + réplicateur,
    /// affiché comme ProcedureFormatage.PCode.
    /// </summary>
    public class ControlCode : VTextBox
    {
        private long _Value = 0;

        /// <summary>
        /// Réplicateur pris quand seul le code est saisi
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public long DefaultRep { get; set; }

        /// <summary>
        /// Numéro du bon (0 : aucun)
        /// </summary>
        [DefaultValue(0L)]
        public long Value
        {
            get { return _Value; }
            set
            {
                _Value = value;
                Text = DalvaFen.ProcedureFormatage.PCode(null, value);
            }
        }

        /// <summary>
        /// Réplicateur du numéro (14 bits bas)
        /// </summary>
        [Browsable(false)]
        public long Replicateur
        {
            get { return _Value & (long)DalvaFen.ConstId.Masque; }
        }

        /// <summary>
        /// Code du numéro, sans le réplicateur
        /// </summary>
        [Browsable(false)]
        public long Code
        {
            get { return _Value >> (int)DalvaFen.ConstId.DecalageDroit; }
        }

        public void SetValue(long Replicateur, long Code)
        {
            Value = (Code << (int)DalvaFen.ConstId.DecalageDroit) | (Replicateur & (long)DalvaFen.ConstId.Masque);
        }

        /// <summary>
        /// Relit le texte saisi ; un texte illisible donne 0.
        /// </summary>
        public void OnValidating()
        {
            string t = Text.Trim();
            long rep = DefaultRep, code;
            int sep = t.IndexOf('-');
            if (sep >= 0)
            {
                if (!long.TryParse(t.Substring(0, sep), out rep)) rep = -1;
                t = t.Substring(sep + 1);
            }
            if (t.Length == 0 || rep < 0 || !long.TryParse(t, out code) || code <= 0)
            {
                _Value = 0;
                return;
            }
            SetValue(rep, code);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            OnValidating();
            base.OnValidating(e);
        }
    }
}
