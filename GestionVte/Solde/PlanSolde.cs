/*
 * Builds the parameter form for a sales or promotion plan on top of FormBlock<MetierSolde>. The
 * constructor assembles a tree of ParametreIBlock entries: an options block holding a rounding
 * sub-block, and a mass-entry block whose options hold a per-model price block. One rounding block
 * instance is shared by all three. Event handlers supply the MetierSolde when creating or loading,
 * and on load the first element of Data decides which blocks open by default. Two helpers read and
 * write a user preference tied to the list.
 */
using TemplateRecord.Block;
using TemplateRecord.Block.Defaut ;
using static TemplateRecord.Block.BlockParametre;
using LoadResources;
using TemplateRecord;
using norteRo.Metier.Mouvement;
using ImpressionDirect;

namespace GestionVte.Solde
{
    public class PlanSolde : FormBlock<MetierSolde>
    {
        internal ParametreIBlock _Mass = null;
        internal ParametreIBlock _Prix = null;

        public PlanSolde()
        {
            BlockParametre lBlock = new BlockParametre();
            lBlock.TitreEnCreation = LoadPack.Translate("Gestion du plan de soldes ou de promotions");
            lBlock.TytreEnModification = LoadPack.Translate("Gestion du plan de soldes ou de promotions");
            lBlock.TitreAction = LoadPack.Translate("Plan de soldes ou de promotions");

            ParametreIBlock lparam = new ParametreIBlock(new BEnteteSolde(), LoadPack.Translate("&Options"), LoadPack.Translate("Définissez les paramètres du plan de soldes ou de promotions."), "", 0, true);
            ParametreIBlock lparam2 = new ParametreIBlock(new OArrondi(), LoadPack.Translate("&Arrondi par défaut"), LoadPack.Translate("Saisissez les arrondis utilisés par la programme pour le calcul des prix de ventes soldés ou promotionels"), "MetroArrondis", 32, true);
            // The same lparam2 instance is added again to prix and soldeenmasse, so all three
            // option lists point at one rounding block object.
            lparam.OptionBlock.Add(lparam2);
            lBlock.ListBlock.Add(lparam);

            ParametreIBlock soldeenmasse = new ParametreIBlock(new BSoldeEnMasse(), LoadPack.Translate("Saisie &massive"), LoadPack.Translate("Saisissez massivement les prix soldés ou promotionnels d'une série de modèles sélectionnées à l'aide de filtres"), "", 0, true);

            ParametreIBlock prix = new ParametreIBlock(new BSoldePrix(), LoadPack.Translate("&Saisie par modèle"), LoadPack.Translate("Saisie de prix soldés ou promotionnels modèle par modèle"), "MetroSaisieManuel", 32, false);
            // The per-model block gets its own list block built with BlockListeSolde(true), while
            // the form's main list uses BlockListeSolde(false).
            prix.BlockListe = new ParametreIBlock();
            prix.BlockListe.Block = new BlockListeSolde(true);
            soldeenmasse.OptionBlock.Add(prix);

            prix.OptionBlock.Add(lparam2) ;
            soldeenmasse.OptionBlock.Add(lparam2) ;
            lBlock.ListBlock.Add(soldeenmasse);


            lBlock.BlockListe.TitreBouton = LoadPack.Translate("&Liste des prix de ventes soldés");


            lBlock.DocumentDAide = "GestionVte.Solde.AideSolde.htm, GestionVte";

            lBlock.BlockListe.Block = new BlockListeSolde(false);
            SetBlockParametre(lBlock);


            // The traitement event builds the plan with the supplied context; the direct event
            // does without one.
            EvCreationMetierTraitement += delegate(object sender, EventArtMetierTraitement e)
            {

                e.Metier = MetierSolde.CreateSolde(e.ContexteMetier);
            };

            EvCreationMetierDirect += delegate(object sender, EventArgMetier e)
            {
                e.Metier = MetierSolde.CreateSolde();
            };

            EvLoadMetier += delegate(object sender, EventArtMetierLoad e)
            {
                e.Metier = MetierSolde.LoadFromSoldeEntete(e.ContexteMetier, e.No_Reference);
                bool synchrosaisie = false;
                // Data values 1 and 2 both make mass entry plus per-model entry the default. Value
                // 0, any other integer, an empty array or a non-array Data leave synchrosaisie
                // false, so only mass entry is defaulted.
                if (Data is object[])
                {
                    if (((object[])Data).Length > 0)
                    {
                        switch ((int)((object[])Data)[0])
                        {
                            case 0: break;
                            case 1: SetDefaultBlock(soldeenmasse, prix); synchrosaisie = true; break;
                            case 2: SetDefaultBlock(soldeenmasse, prix); synchrosaisie = true; break;
                        }
                    }
                }
                if (!synchrosaisie)
                    SetDefaultBlock(soldeenmasse);
            };

            // Stored after wiring so internal code can reach the very instances placed in the
            // tree.
            _Mass = soldeenmasse;
            _Prix = prix;
        }

        internal bool LoadTypeListe()
        {
            // Defaults to false, so this returns true when nothing is saved. Because the stored
            // value is negated while SauvTypeListe stores p unchanged, saving true reads back as
            // false.
            return !(bool)UserConfort.LoadParam("Liste sur critmod", false);
        }

        internal void SauvTypeListe(bool p)
        {
            UserConfort.SauvParam("Liste sur critmod", p);
        }
    }
}
