using System;

namespace MelnoBex
{
    /// <summary>
    /// Contrôle de saisie dont la valeur principale peut changer à chaud : il signale chaque
    /// changement par DataChanged et sait sélectionner sa saisie pour qu'on la corrige.
    /// </summary>
    public interface IHotModifiableCtrl
    {
        event EventHandler DataChanged;
        void SelectToCorrect();
        void OnDataChanged();
    }
}
