/*
 * Registers the Clients module with the plugin host and manages its settings. GetName returns the
 * module key. GetEntries builds a fixed table of menu items, tab extensions, client-selection
 * actions and a barcode hook, each gated by CSTRights values. SetParamsList declares the client
 * settings categories and their options, each with a default value and a storage location.
 * ApplyParams reads those same keys back into the static DalvaFen.OptionClient and into
 * ParamsValues.Comportement, so any key renamed in SetParamsList must be renamed in ApplyParams
 * too.
 */
using System;

using TemplateObjet.ParamsControl;

using IOLicence;

using PlugIns;

using LoadResources;

using DalvaFen;
using DalvaFen.Formats;

using LectureCodeBarres;

namespace Clients
{
    /// <summary>
    /// Initialisation of plugins for Clients
    /// </summary>
    public class PlugInfos:Plugin
    {
        /// <summary>
        /// Returns a constant module name, "Clients", independent of the translated menu labels
        /// built in GetEntries.
        /// </summary>
        protected override string GetName()
        {
            return "Clients";
        }

        /// <summary>
        /// Fills a fixed array of 32 slots. Indices 0 to 30 are set explicitly and the last one
        /// through Ent.Length-1, so with 32 slots every index from 0 to 31 is filled. Changing the
        /// size without adding or removing assignments would either leave null slots or move the
        /// barcode entry onto an index already used.
        /// </summary>
        protected override PluginEntry[] GetEntries()
        {            
            // Lien is the translated top menu label followed by "|", which separates menu levels.
            // Prefixing it, as in "&Clients|&Fiche clients", files each entry under the Clients
            // menu.
            String Lien = LoadPack.Translate("&Clients") + "|";
            PluginEntry[] Ent = new PluginEntry[32];
            #region Extension de menu : Clients
            // A VFormPluginEntry takes the menu path, a string key ("clients" here, empty for the
            // others) and the form type to open. The trailing CSTRights values gate the entry, and
            // their count varies from one entry to the next.
            Ent[0] = new ObnoTor.VFormPluginEntry("",Lien + LoadPack.Translate("&Fiche clients"), "clients", typeof(ListeClients), CSTRights.Client_WriteMembres, CSTRights.Client_ReadMembres);
            Ent[1] = new ObnoTor.VFormPluginEntry("",Lien + LoadPack.Translate("&Edition des factures"), "", typeof(EditionFactures), CSTRights.Client_Factures);
            Ent[2] = new ObnoTor.VFormPluginEntry("",Lien + LoadPack.Translate("&Balance clients"), "", typeof(EditionBalanceClients), CSTRights.Client_Balance);
            #endregion
            #region Extensions d'onglet : Onglets de listes
            // A tab extension names its host form by full type name through
            // typeof(...).ToString(), so it stays in step if ListeClients is renamed.
            // "conteneurTabForm" names the container control on that form. Entries 3 to 10 add the
            // same eight tab forms to ListeClients.
            Ent[3] = new PluginWindowsAddonTab(typeof(ListeClients).ToString(), "conteneurTabForm", "-", typeof(ListeMembres), CSTRights.Client_WriteMembres, CSTRights.Client_ReadMembres);
            Ent[4] = new PluginWindowsAddonTab(typeof(ListeClients).ToString(), "conteneurTabForm", "-", typeof(ListeComptesAchats), CSTRights.Clients_Comptes_IncompletToutSession, CSTRights.Clients_Comptes_IncompletSessionEnCours);
            Ent[5] = new PluginWindowsAddonTab(typeof(ListeClients).ToString(), "conteneurTabForm", "-", typeof(ListeCartes), CSTRights.Client_ReadCarte, CSTRights.Client_WriteCarte);
            Ent[6] = new PluginWindowsAddonTab(typeof(ListeClients).ToString(), "conteneurTabForm", "-", typeof(ListeCarteInterne), CSTRights.Params_ReadCartePaie,CSTRights.Params_WriteCartePaie); 
            Ent[7] = new PluginWindowsAddonTab(typeof(ListeClients).ToString(), "conteneurTabForm", "-", typeof(ListeMemo), CSTRights.Client_ReadMemo);
            Ent[8] = new PluginWindowsAddonTab(typeof(ListeClients).ToString(), "conteneurTabForm", "-", typeof(ListeAdresses), CSTRights.Client_WriteMembres, CSTRights.Client_ReadMembres);
            Ent[9] = new PluginWindowsAddonTab(typeof(ListeClients).ToString(), "conteneurTabForm", "-", typeof(ListeBons), CSTRights.Bons_Write, CSTRights.Bons_Read);
            // The invoices tab is gated by a single right,
            // Clients_Comptes_IncompletSessionEnCours, the same one used for it on all three host
            // forms.
            Ent[10] = new PluginWindowsAddonTab(typeof(ListeClients).ToString(), "conteneurTabForm", "-", typeof(ListeFactures), CSTRights.Clients_Comptes_IncompletSessionEnCours);
            #endregion
            #region Extensions d'onglet : Onglets de fiches
            // Entries 11 to 18 repeat the eight tabs for the ClientsModif form, whose container is
            // named "vTabFormConteneur" instead of "conteneurTabForm".
            Ent[11] = new PluginWindowsAddonTab(typeof(ClientsModif).ToString(), "vTabFormConteneur", "-", typeof(ListeMembres), CSTRights.Client_WriteMembres, CSTRights.Client_ReadMembres);
            // On the client form, the purchase accounts tab takes four rights, where the list form
            // used two.
            Ent[12] = new PluginWindowsAddonTab(typeof(ClientsModif).ToString(), "vTabFormConteneur", "-", typeof(ListeComptesAchats), CSTRights.Clients_Comptes_IncompletSessionEnCours, CSTRights.Clients_Comptes_IncompletToutSession, CSTRights.Client_WriteCompte, CSTRights.Clients_Comptes_Accesinterne);
            Ent[13] = new PluginWindowsAddonTab(typeof(ClientsModif).ToString(), "vTabFormConteneur", "-", typeof(ListeCartes), CSTRights.Client_ReadCarte, CSTRights.Client_WriteCarte);
            Ent[14] = new PluginWindowsAddonTab(typeof(ClientsModif).ToString(), "vTabFormConteneur", "-", typeof(ListeCarteInterne), CSTRights.Params_ReadCartePaie,CSTRights.Params_WriteCartePaie); 
            Ent[15] = new PluginWindowsAddonTab(typeof(ClientsModif).ToString(), "vTabFormConteneur", "-", typeof(ListeMemo), CSTRights.Client_ReadMemo);
            Ent[16] = new PluginWindowsAddonTab(typeof(ClientsModif).ToString(), "vTabFormConteneur", "-", typeof(ListeAdresses), CSTRights.Client_WriteMembres, CSTRights.Client_ReadMembres);
            Ent[17] = new PluginWindowsAddonTab(typeof(ClientsModif).ToString(), "vTabFormConteneur", "-", typeof(ListeBons), CSTRights.Bons_Write, CSTRights.Bons_Read);
            Ent[18] = new PluginWindowsAddonTab(typeof(ClientsModif).ToString(), "vTabFormConteneur", "-", typeof(ListeFactures), CSTRights.Clients_Comptes_IncompletSessionEnCours);
            // Entries 19 to 25 give MembreModif seven of the eight tabs; ListeMembres is not added
            // there.
            Ent[19] = new PluginWindowsAddonTab(typeof(MembreModif).ToString(), "vTabFormConteneur", "-", typeof(ListeComptesAchats), CSTRights.Clients_Comptes_IncompletSessionEnCours, CSTRights.Clients_Comptes_IncompletToutSession);
            Ent[20] = new PluginWindowsAddonTab(typeof(MembreModif).ToString(), "vTabFormConteneur", "-", typeof(ListeCartes), CSTRights.Client_ReadCarte, CSTRights.Client_WriteCarte);
            Ent[21] = new PluginWindowsAddonTab(typeof(MembreModif).ToString(), "vTabFormConteneur", "-", typeof(ListeCarteInterne), CSTRights.Params_ReadCartePaie,CSTRights.Params_WriteCartePaie); 
            Ent[22] = new PluginWindowsAddonTab(typeof(MembreModif).ToString(), "vTabFormConteneur", "-", typeof(ListeMemo), CSTRights.Client_ReadMemo);
            Ent[23] = new PluginWindowsAddonTab(typeof(MembreModif).ToString(), "vTabFormConteneur", "-", typeof(ListeAdresses), CSTRights.Client_WriteMembres, CSTRights.Client_ReadMembres);
            Ent[24] = new PluginWindowsAddonTab(typeof(MembreModif).ToString(), "vTabFormConteneur", "-", typeof(ListeBons), CSTRights.Bons_Write, CSTRights.Bons_Read);
            Ent[25] = new PluginWindowsAddonTab(typeof(MembreModif).ToString(), "vTabFormConteneur", "-", typeof(ListeFactures), CSTRights.Clients_Comptes_IncompletSessionEnCours);
            #endregion
            #region Extension de menu : Carte et cheque d'achat
            // The whole sub-path "F&idélisation|&Type des cartes" is translated as one string, and
            // its own "|" adds a third menu level under Lien.
            Ent[26] = new ObnoTor.VFormPluginEntry("",Lien + LoadPack.Translate("F&idélisation|&Type des cartes"), "", typeof(Clients.Carte.ParamTypeCarte), CSTRights.Client_ParametrageCarte);
            Ent[27] = new ObnoTor.VFormPluginEntry("",Lien + LoadPack.Translate("F&idélisation|&Chèques cadeaux en automatique"), "", typeof(Clients.Carte.ChAuto), CSTRights.Client_ChequeAuto);
            Ent[28] = new ObnoTor.VFormPluginEntry("",Lien + LoadPack.Translate("F&idélisation|&Liste des cartes"), "", typeof(AllCartes), CSTRights.Client_ReadCarte, CSTRights.Client_WriteCarte);
            #endregion
            #region Extension de menu : Menu de selection
            // Client-selection entries take a bare translated label with no Lien prefix, followed
            // by the form type to open and its rights.
            Ent[29] = new PluginSelectClient(LoadPack.Translate("Fiche clients"), typeof(ListeClients), CSTRights.Client_WriteMembres, CSTRights.Client_ReadMembres);
            Ent[30] = new PluginSelectClient(LoadPack.Translate("Modification massive des clients"), typeof(Clients.Masse.ModificationMassif), CSTRights.Client_WriteMembres, CSTRights.Client_ReadMembres);
            #endregion
            #region Extension de menu : Lecteur de code-barres - Sélection Client
            // Written to the last index through Ent.Length-1, which is 31 for a 32-slot array, so
            // this entry stays last even if the size changes.
            Ent[Ent.Length-1]=new PluginLectureCode(typeof(Client.PluginCodeClient));
            #endregion
            return Ent;
        }

        /// <summary>
        /// Calls the base first, then declares the categories and options. Each Param's first
        /// argument is the key of a category added in this method: "Client" for the card default
        /// and "OptionsGeneralesSaisiesClient" for the rest.
        /// </summary>
        public override void SetParamsList(ParamsSet Params)
        {
            base.SetParamsList(Params);
            #region Nouveau module paramètres client
            // Top-level "Client" category, given an empty first argument. The options category
            // below takes "Client" in that same position.
            Params.AddCategory(new ParamCategory("", "Client", LoadPack.Translate("Fichier client"), "clients"));

            // The default card type is stored per user with an empty default. ApplyParams reads it
            // with GetString into OptionClient.CarteDefaut.
            Params.AddParam(new Param("Client", "ParamsCarteDefaut",LoadPack.Translate("Type de carte client à créer par défaut"),
                                        ParamType.ptTypeCarte, "", ParamLocation.User,
                                        LoadPack.Translate("Définit le type de carte de fidélité crée en même temps que chaque client")));
            #endregion
            #region Nouvelle catégorie d'options
            // The numeric argument 1 is kept as given. This category groups every option that
            // follows.
            Params.AddCategory(new ParamCategory("Client", "OptionsGeneralesSaisiesClient", 1,
                                                    LoadPack.Translate("Options de saisie par défaut")));
            #region Paramètres de l'écran de saisie

            // A string default of "M." applies until the user changes it. ApplyParams copies it to
            // OptionClient.IdentDefaut.
            Params.AddParam(new Param("OptionsGeneralesSaisiesClient", "IdentDefaut", LoadPack.Translate("Titre/Identifiant"),
                                        ParamType.String, "M.", ParamLocation.User,
                                        LoadPack.Translate("Indiquez ici le titre par défaut des nouveaux clients")));

            // Enum options get an enum value as their default. ApplyParams casts GetValue back to
            // Sexe, so the stored value must stay of that enum type or the cast throws.
            Params.AddParam(new Param("OptionsGeneralesSaisiesClient", "SexeDefaut", LoadPack.Translate("Genre d'un client"),
                                        ParamType.Enum, Sexe.HOMME, ParamLocation.User,
                                        LoadPack.Translate("Indiquez ici le sexe par défaut des nouveaux clients")));

            // Read back as TypeMembre and also passed to Comportement as an Int32.
            Params.AddParam(new Param("OptionsGeneralesSaisiesClient", "ParamsTypeMembre", LoadPack.Translate("Ordre du nom et du prénom"),
                                        ParamType.Enum, TypeMembre.Nom_Prenom, ParamLocation.User,
                                        LoadPack.Translate("Indiquez ici l'ordre d'affichage du nom et du prénom des clients")));

            Params.AddParam(new Param("OptionsGeneralesSaisiesClient", "ParamsMailing", LoadPack.Translate("Mailing")
                , ParamType.Bool, true, ParamLocation.User
                , LoadPack.Translate("Détermine si les clients doivent être inclus dans les mailings par défaut")
                ));

            // The default TypeClient.None is cast back to DalvaFen.TypeClient in ApplyParams.
            Params.AddParam(new Param("OptionsGeneralesSaisiesClient", "TypeClientDefaut", LoadPack.Translate("Type d'un client"),
                                        ParamType.Enum, TypeClient.None, ParamLocation.User,
                                        LoadPack.Translate("Indiquez ici le type par défaut des nouveaux clients")));

            Params.AddParam(new Param("OptionsGeneralesSaisiesClient", "TypeCompteDefaut",LoadPack.Translate("Type de compte"),
                                        ParamType.Enum, TypeCompte.SINGLE, ParamLocation.User,
                                        LoadPack.Translate("Indiquez ici le type de compte par défaut des nouveaux clients")));

            // Stored in the ini file rather than per user. The default "299999" is kept as a
            // string and read with GetString into OptionClient.TypeCode.
            Params.AddParam(new Param("OptionsGeneralesSaisiesClient", "TypeCodeBarre", LoadPack.Translate("Type de codes barres"), ParamType.String, "299999", ParamLocation.IniFile,
                LoadPack.Translate("Indiquez ici le type de codes barres sur les cartes de fidélité pré-imprimées")));

            // An ini-file boolean, off by default, copied to OptionClient.SaisieCodeBarre.
            Params.AddParam(new Param("OptionsGeneralesSaisiesClient", "SaisieCodeBarre", LoadPack.Translate("Autoriser la saisie du code barres"),
                ParamType.Bool, false, ParamLocation.IniFile,
                LoadPack.Translate("Autoriser la saisie du code barres client lors de sa création")));

            // An ini-file boolean, off by default, copied to OptionClient.ForceCpVille.
            Params.AddParam(new Param("OptionsGeneralesSaisiesClient", "ForceCpVille",LoadPack.Translate("Forcer la saisie d'une ville et d'un code postal sur la fiche client")
                , ParamType.Bool, false, ParamLocation.IniFile
                , LoadPack.Translate("Oblige la saisie d'une ville ou d'un code postal lors de la création ou modification d'un client"))
                );

            // The two event-date labels are stored at COMPANY level with empty defaults.
            // ApplyParams sends them to ParamsValues.Comportement, not to OptionClient.
            Params.AddParam(new Param("OptionsGeneralesSaisiesClient", "ParamsEvtClient1", LoadPack.Translate("Libellé de la date d'événement 1"), ParamType.String, "", ParamLocation.COMPANY));
            Params.AddParam(new Param("OptionsGeneralesSaisiesClient", "ParamsEvtClient2", LoadPack.Translate("Libellé de la date d'événement 2"), ParamType.String, "", ParamLocation.COMPANY));
            // The nested enum PreParamsComportement.TypeAMajClient defaults to AchatsEtComptes and
            // is cast back to that type in ApplyParams.
            Params.AddParam(new Param("OptionsGeneralesSaisiesClient", "ParamsAMajClient", LoadPack.Translate("Mise à jour des clients"), ParamType.Enum,
                PreParamsComportement.TypeAMajClient.AchatsEtComptes, ParamLocation.COMPANY, LoadPack.Translate("Ce que la mise à jour d'un client reprend des ventes")));
            #endregion
            #endregion
        }
        /// <summary>
        /// Copies the saved option values into the static DalvaFen.OptionClient, which is where
        /// the rest of the module reads the client defaults. The casts assume each stored value is
        /// of the enum type declared in SetParamsList.
        /// </summary>
        public override void ApplyParams(IParamsValues ParamsValues)
        {
            // The base class applies its own values before the module copies its keys.
            base.ApplyParams(ParamsValues);
            // Every key read here was declared in SetParamsList. A typo in either place would
            // break the link between a stored setting and the value copied here.
            DalvaFen.OptionClient.IdentDefaut = ParamsValues.GetString("IdentDefaut");
            DalvaFen.OptionClient.SexeDefaut = (Sexe)ParamsValues.GetValue("SexeDefaut");
            DalvaFen.OptionClient.TypeMembre = (TypeMembre)ParamsValues.GetValue("ParamsTypeMembre");
            // Reads OptionClient.TypeMembre, which was set on the line above. Swapping the two
            // lines would copy the previous value into Comportement as an integer.
            ParamsValues.Comportement.TypeMembre = (Int32)DalvaFen.OptionClient.TypeMembre;
            DalvaFen.OptionClient.Mailing = ParamsValues.GetBool("ParamsMailing");
            // The enum options are read with GetValue and cast directly to their DalvaFen enum
            // types.
            DalvaFen.OptionClient.TypeCompte = (DalvaFen.TypeCompte)ParamsValues.GetValue("TypeCompteDefaut");
            DalvaFen.OptionClient.TypeClient = (DalvaFen.TypeClient)ParamsValues.GetValue("TypeClientDefaut");
            // Strings are read with GetString, so the empty default of ParamsCarteDefaut reaches
            // OptionClient.CarteDefaut as an empty string.
            DalvaFen.OptionClient.CarteDefaut = ParamsValues.GetString("ParamsCarteDefaut");
            DalvaFen.OptionClient.TypeCode = ParamsValues.GetString("TypeCodeBarre");
            DalvaFen.OptionClient.SaisieCodeBarre = ParamsValues.GetBool("SaisieCodeBarre");
            DalvaFen.OptionClient.ForceCpVille = ParamsValues.GetBool("ForceCpVille");
            // The two event labels and the update mode go into ParamsValues.Comportement, unlike
            // the fields above, which go into the static OptionClient.
            ParamsValues.Comportement.EvtClient1 = ParamsValues.GetString("ParamsEvtClient1");
            ParamsValues.Comportement.EvtClient2 = ParamsValues.GetString("ParamsEvtClient2");
            // The cast relies on the stored value being a TypeAMajClient, as declared at the end
            // of SetParamsList.
            ParamsValues.Comportement.AMajClient = (PreParamsComportement.TypeAMajClient)ParamsValues.GetValue("ParamsAMajClient");
        }
    }



}
