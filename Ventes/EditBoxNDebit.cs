namespace Ventes
{
    using System;

    /// <summary>
    /// Zone du numéro de débit de la caisse : un nombre (le débit repris ou proposé), affiché
    /// sur neuf chiffres.
    /// </summary>
    public class EditBoxNDebit : Listes.EditBoxSaisie
    {
        private object[] _Donnee = new object[] { 0L };

        public override object Donnee
        {
            get { return _Donnee; }
            set { if (value is object[]) _Donnee = (object[])value; }
        }

        /// <summary>
        /// Le texte saisi est un numéro de débit : il devient la donnée de la zone.
        /// </summary>
        public override bool OnValidating()
        {
            long N_Debit;
            if (!long.TryParse(Edit.Text.Trim(), out N_Debit) || N_Debit < 0)
                return false;
            _Donnee = new object[] { N_Debit };
            return base.OnValidating();
        }

        public void FixeValeur(object[] Donnees, string Texte)
        {
            _Donnee = Donnees;
            Edit.Text = Texte;
        }
    }
}
