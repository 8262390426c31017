namespace Ventes
{
    /// <summary>
    /// Editeur de la saisie des ventes qui sait reprendre sa valeur par défaut (saisie
    /// abandonnée, nouvelle ligne).
    /// </summary>
    public interface iDefaut
    {
        void Defaut();
    }

    /// <summary>
    /// Zone de saisie d'une colonne de la liste des ventes : une EditBoxSaisie dont chaque
    /// sorte (quantité, pourcentage, donnée de règlement) donne sa valeur par défaut.
    /// </summary>
    public abstract class EditBoxVte : Listes.EditBoxSaisie, iDefaut
    {
        public abstract void Defaut();
    }
}
