using System;
using System.Windows.Forms ;  
using ObnoTor;

using DesignProgress;

using MelnoBex;

namespace Listes
{
    /// <summary>
    /// Contract for the record form opened from a list.
    /// </summary>
    public interface IBrowseRecordFormTemplate
    {
        /// <summary>
        /// Function lancer lors de la saisie d'un enregistrement
        /// </summary>
        VForm CreateRecordWindow(Form Parent);
        VForm GetWindow();
        /// <summary>
        /// With Clone true, the form loads the reference as a copy.
        /// </summary>
        void LoadData(object Reference, bool Clone = false);
        bool GetIfRecordValidated();
        bool GetIfWantToBeRecalled();
        /// <summary>
        /// Retourne la reference quand la procedure de création te rappelle
        /// </summary>
        object GetActiveReference();
        void SetAgainFlag(Boolean Value);
        void SetBrowseContext(Object Data);
        // Supprimer la donnée, les 2 tableaux passés en paramètre peuvent être vide
        void DeleteRecord(Object[] reference, Object[] Quarantaine, EventHandler WhenFinishCall);
        string[] No_Magasins { get; }
    }

    public interface IBrowseRecordFormTemplateContainer
    {
        IBrowseRecordFormTemplate GetContain();
        void SetTitle(string Title);
        void SetCanGetBack(bool Value);
        bool GetCanGetBack();
        void InitGetBack();
    }
}
