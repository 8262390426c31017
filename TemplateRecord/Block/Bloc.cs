/*
 * Declares the contracts an input block implements so a parent BlockSaisies can host its control,
 * raise its reassignment, business-object initialization and button events, and drive a save. A
 * save runs through a data check, a pre-save step that hands out options, the save action with a
 * progress object, and a post-save step that takes an options array. IBlockSaisie<T> adds typed
 * access to a CMetier object, and IGetMetier exposes one with two number setters.
 */
using System;
using System.Windows.Forms;
using RepMetier;

namespace TemplateRecord.Block
{
    public enum BoutonAction : int { Suivant = 0, Enregistrement = 1, EnregistrementSuivant = 2,
        Annuler = 3 };
    /// <summary>
    /// Adds a Nom property to every member of IBlockSaisie.
    /// </summary>
    public interface IBlockListe : IBlockSaisie
    {
        string Nom { get; set; }
    }

    public interface IBlockSaisie
    {
        void RemoveBlockControl(BlockSaisies Parent, Control Control);
        void AddBlockControl(BlockSaisies Parent, Control Control);
        Control ControlBlock { get; }
        event EventHandler EvReAffectarion;
        void OnEvReAffectarion();
        event EventHandler<EventArgData> EvMetierInit;
        void OnEvMetierInit(BlockSaisies Parent);
        event EventHandler<EventArgBoutonAction> EvBoutonAction;
        void OnEvBoutonAction(EventArgBoutonAction EventArgBoutonAction);
        bool CheckData();
        bool ActionEnregistrement(TemplateObjet.ProgressTraitment ProgressTraitment, object[] Options);
        bool AvantEnregistrement(out object[] Options);
        bool ApresEnregistrement(object[] Options);
        void SetTaille(Control Control, Int32 Correction);
    }

    public interface IBlockSaisie<T> : IBlockSaisie where T : RepMetier.CMetier
    {
        T Metier { get; }
    }

    public interface IGetMetier
    {
        RepMetier.CMetier Metier { get; }
        event EventHandler<EventArgData> EvMetierInit;
        void SetNo(string No_Interne);
        void SetNo(System.Int64 No_Interne);
    }

}
