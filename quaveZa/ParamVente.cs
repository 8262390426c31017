/*
 * Holds the sale settings as public fields with built-in defaults, and exposes one shared instance
 * through OptionVente. SelectParamBon maps a TType_Bon value onto one of five OptionsBon fields.
 * DefDefautArrondi supplies the starting Arrondi for both rounding fields. A static
 * ChangementDeClavier event is kept in a delegate field that is updated without locks and raised
 * by OnChangementDeClavier.
 */
namespace quaveZa
{
    using DalvaFen;
    using System;
    using System.Threading;
    using TemplateObjet;
    using TemplateObjet.ParamsControl.TypeParametre;

    public class ParamVente : ICloneable
    {
        /// <summary>
        /// Created when the type is first used, so every field initializer below runs once for it,
        /// including two separate DefDefautArrondi calls.
        /// </summary>
        public static ParamVente OptionVente = new ParamVente();


        /// <summary>
        /// Backing delegate for ChangementDeClavier. The add and remove accessors write it, and
        /// OnChangementDeClavier reads it; null means no subscriber.
        /// </summary>
        private static EventHandler changementDeClavierHandlers;

        public static event EventHandler ChangementDeClavier
        {
            add
            {
                // Lock-free add: combine the value with a snapshot, and publish the result only if
                // the field still equals that snapshot. If another thread replaced the field
                // first, CompareExchange returns the newer list, and the loop retries from it. For
                // example, if two threads both see list A, only one swap A to A+x succeeds, and
                // the other retries on A+x.
                EventHandler handler2;
                EventHandler changementDeClavier = changementDeClavierHandlers;
                do
                {
                    handler2 = changementDeClavier;
                    EventHandler handler3 = (EventHandler) Delegate.Combine(handler2, value);
                    changementDeClavier = Interlocked.CompareExchange<EventHandler>(ref changementDeClavierHandlers, handler3, handler2);
                }
                while (changementDeClavier != handler2);
            }
            remove
            {
                // Same retry loop as add, using Delegate.Remove. Removing the last handler stores
                // null, and removing a handler that is not subscribed stores an unchanged list.
                EventHandler handler2;
                EventHandler changementDeClavier = changementDeClavierHandlers;
                do
                {
                    handler2 = changementDeClavier;
                    EventHandler handler3 = (EventHandler) Delegate.Remove(handler2, value);
                    changementDeClavier = Interlocked.CompareExchange<EventHandler>(ref changementDeClavierHandlers, handler3, handler2);
                }
                while (changementDeClavier != handler2);
            }
        }

        public ParamVente()
        {
        }

        public object Clone()
        {
            // The copy comes entirely from AutoObject.StaticClone; this class adds no copying
            // logic of its own.
            return AutoObject.StaticClone(this);
        }

        /// <summary>
        /// Returns a new Arrondi with one BorneArrondi set to V1_1, holding two default ArrondireA
        /// entries. Each call builds fresh objects, so fields initialised from it do not share
        /// state.
        /// </summary>
        public static Arrondi DefDefautArrondi()
        {
            Arrondi arrondi = new Arrondi();
            arrondi.BorneArrondis.Add(new BorneArrondi());
            arrondi.BorneArrondis[0].TArrondi = BorneArrondi.TypeArrondi.V1_1;
            arrondi.BorneArrondis[0].ArrondireAs.Add(new ArrondireA());
            arrondi.BorneArrondis[0].ArrondireAs.Add(new ArrondireA());
            return arrondi;
        }

        public static void OnChangementDeClavier()
        {
            // Reads the shared field once into a local, so a concurrent removal of the last handler
            // cannot leave it null at invocation.
            EventHandler handler = changementDeClavierHandlers;
            if (handler != null)
            {
                // The sender is null because the event is static and has no owning instance.
                handler(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns the live OptionsBon object, not a copy, so changes made through the result alter
        /// this settings instance. Any TType_Bon value outside the five cases falls through and
        /// returns null.
        /// </summary>
        public TemplateObjet.ParamsControl.TypeParametre.OptionsBon SelectParamBon(TType_Bon Type_Bon)
        {
            TemplateObjet.ParamsControl.TypeParametre.OptionsBon chequeCadeaux = null;
            switch (Type_Bon)
            {
                case TType_Bon.ChequeCadeaux:
                    return this.ChequeCadeaux;

                case TType_Bon.BonsCadeaux:
                    return this.BonsCadeaux;

                case TType_Bon.Avoirs:
                    return this.Avoirs;

                case TType_Bon.Arrhes:
                    return this.Arrhes;

                case TType_Bon.Acomptes:
                    return this.Acomptes;
            }
            return chequeCadeaux;
        }

        public bool AutoCaissier = false;
        public string No_Caissier = 16384.ToString();
        public bool ListeDesMagasin = true;
        public bool LigneCommande = true;
        public bool LigneDateCommande = true;
        public bool TactileBas = false;
        public string No_TactileBas = "0";
        public bool TactileDroite = false;
        public string No_TactileDroite = "0";
        /// <summary>
        /// ArrondiRemise and ArrondiSolde start equal in content but are separate objects, so
        /// editing one leaves the other as it is.
        /// </summary>
        public TemplateObjet.ParamsControl.TypeParametre.Arrondi ArrondiRemise = DefDefautArrondi();
        public TemplateObjet.ParamsControl.TypeParametre.Arrondi ArrondiSolde = DefDefautArrondi();
        public string TaxeVenteDefaut = 16384.ToString();
        public bool MajAuto = true;
        public bool Negatif = true;
        public bool OpenClavier = false;
        public bool GestionFondCaisse = true;
        public bool IdentFondCaisse = false;
        public bool GestionRemiseBanque = true;
        public bool EnAveugle = false;
        public int ErreurAveugle = 3;
        public bool SortieZ = true;
        public bool SortieBanque = false;
        public bool Bons = false;
        public bool SortieBouillard = false;
        public bool SortieFeuilleJournee = false;
        public bool Detailcaisse = true;
        public bool ClientBrouillard = true;
        public bool ZA4 = true;
        public bool DetailVendeur = true;
        public bool DocComptable = true;
        public bool DeviseSup = false;
        public bool TauxFlottant = false;
        public bool DetaxeFlottant = false;
        public bool DetaxeSup = false;
        public bool OpenTiroir = false;
        public bool OpenTiroirES = true;
        public bool ValiderLeCodeDebit = false;
        public bool RefuserLesArticleInexistant = false;
        public int P100Solde = 100;
        public int P100Remise = 100;
        public bool BP100Solde = false;
        public bool BP100Remise = false;
        public bool AutoVendeur = true;
        public bool Localisation = false;
        public bool ForceSaisieLocalisation = false;
        public quaveZa.TypeAffichageVte TypeAffichageVte = quaveZa.TypeAffichageVte.ModeleCritereTaille;
        /// <summary>
        /// Each voucher type gets its own OptionsBon instance, which is what SelectParamBon hands
        /// back for the matching TType_Bon.
        /// </summary>
        public TemplateObjet.ParamsControl.TypeParametre.OptionsBon ChequeCadeaux = new TemplateObjet.ParamsControl.TypeParametre.OptionsBon();
        public TemplateObjet.ParamsControl.TypeParametre.OptionsBon Avoirs = new TemplateObjet.ParamsControl.TypeParametre.OptionsBon();
        public TemplateObjet.ParamsControl.TypeParametre.OptionsBon Arrhes = new TemplateObjet.ParamsControl.TypeParametre.OptionsBon();
        public TemplateObjet.ParamsControl.TypeParametre.OptionsBon Acomptes = new TemplateObjet.ParamsControl.TypeParametre.OptionsBon();
        public TemplateObjet.ParamsControl.TypeParametre.OptionsBon BonsCadeaux = new TemplateObjet.ParamsControl.TypeParametre.OptionsBon();
        public bool Promotion = false;
    }
}
