using System;

namespace Ventes.Statistiques
{
    /// <summary>
    /// Demande de lecture d'un bloc de passage : la requête (BlockDePassage.Commande) que
    /// l'analyse doit lire.
    /// </summary>
    public class CommandeEventArgs : EventArgs
    {
        private readonly string _Commande;

        public CommandeEventArgs(string Commande)
        {
            _Commande = Commande;
        }

        public string Commande { get { return _Commande; } }
    }
}
