/*
 * Creates, updates or quarantines a customer address from an imported request. The member is found
 * by number or by lowercased email, together with the address number of the member's customer
 * family. The address is then matched by number or by its old label. If none is found it is built
 * as new, otherwise it is loaded. The field changes or the quarantine go into one Instructions
 * batch, which TraitmentInstruction runs at the end. Deleting the family's main address is
 * refused.
 */
using System;
using System.Text;
using System.Data;

using DalvaFen;
using RepGestionBase;
using RepGestionBase.Utilitaire.TacheCron;
using RepGestionSQL;
using GestionBase.ClassWrite;
using LoadResources;
using TemplateObjet;
using VReport;
using RepGestionBase.Replication;

namespace sydaZo.Importation.Requests
{
	public class SOAPRequestAddress : SOAPRequest
	{
		public string IdSite = "";
        /// <summary>
        /// An empty value means the address is looked up by OldLibelle; a filled one must be a
        /// number.
        /// </summary>
        public string NoAdresse = "";
		public string NoMembre = "";
		public string EmailMembre = "";
		public string OldLibelle = "";
		public string Libelle = "";
		public string RaisonSociale = "";
        public string Adresse1 = "";
        public string Adresse2 = "";
        public string Adresse3 = "";
        public string CodePostal = "";
        public string Ville = "";
		public string NoPays = "";
		public string Tel = "";
		public bool Delete = false;
        /// <summary>
        /// 0 builds a billing address and any other value a delivery address, e.g. 2 gives
        /// Livraison; it is only read when an address is created.
        /// </summary>
        public int TypeAdresse = 0;

		public override void SetIdSite(string IdSite)
		{
			this.IdSite = IdSite;
		}

		public override string HumanName()
		{
			return LoadPack.Translate("Adresse");
		}


        public override void Process(ContexteMetier Context, StringBuilder ReturnMsg)
        {

            SQLDirectReader SqlReader;

            _AssureIsANo("IdSite", IdSite);

             string no_adresse_famille = "";

			// recherche adresse famille pour verifier s'il ne tente pas de supprimer un adresse famille
			{
				// With no member number, the email is lowercased and passed through
				// StringSQL.AddSlash, and only members with a non-empty password match. A given
				// number is checked with _AssureIsANo before it goes into the query text.
				if (NoMembre == "")
					SqlReader = new SQLDirectReader(Context.Pool, String.Format("SELECT m.no_membre, f.no_adresses FROM membre AS m LEFT JOIN familleclient AS f ON (f.no_familleclient = m.no_familleclient) WHERE m.mail = '{0}' AND m.motdepasse <> ''", StringSQL.AddSlash(EmailMembre.ToLower())));
				else
				{
					_AssureIsANo("NoMembre", NoMembre);
					SqlReader = new SQLDirectReader(Context.Pool, String.Format("SELECT m.no_membre, f.no_adresses FROM membre AS m LEFT JOIN familleclient AS f ON (f.no_familleclient = m.no_familleclient) WHERE m.no_membre = '{0}'", NoMembre));
				}
                // If several rows come back, the last one wins for both the member number and the
                // family address number.
                SqlReader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
				{
					while (SqlDataResult.DataReader.Read())
					{
                        Reader.CancelCheck();
						NoMembre = SqlDataResult.DataReader.GetString(0);
						no_adresse_famille = SqlDataResult.DataReader.GetString(1);
					}
				};
				SqlReader.Execute(Context.ProgressTraitment);

				// A delete may go on without a member, because the address itself is then named by
				// NoAdresse.
				if (!Delete && (NoMembre == "" || NoMembre == null))
					throw new SOAPException(LoadPack.Translate("Le client concerné par ce changement ou création d'adresse n'a pas été trouvé, ni par son numéro, ni par son email !"));
			}

			// existe déjà ?
			bool createAddress = true;
            if (NoAdresse == "")
            {
                // This matches either the member's own addresses or the family address, on the
                // lowercased old label. When nothing matches, createAddress stays true and a new
                // address is made.
                SqlReader = new SQLDirectReader(Context.Pool, String.Format("SELECT a.no_adresses FROM adresses AS a WHERE (a.no_membre = '{0}' OR a.no_adresses = '{1}') AND a.libelle = '{2}'", StringSQL.AddSlash(NoMembre), no_adresse_famille, StringSQL.AddSlash(OldLibelle.ToLower())));
                SqlReader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        Reader.CancelCheck();
                        NoAdresse = SqlDataResult.DataReader.GetString(0);
                        createAddress = false;
                    }
                };
                SqlReader.Execute(Context.Pool);
            }
            else
            {
                _AssureIsANo("NoAdresse", NoAdresse);

                // si depuis PUT
                if (IsFromPush)
                {
                    // A pushed address number may not exist locally yet. If the row is missing,
                    // createAddress stays true and the address is created under that number
                    // further down.
                    SqlReader = new SQLDirectReader(Context.Pool, String.Format("SELECT a.no_adresses FROM adresses AS a WHERE a.no_adresses = '{0}'", NoAdresse));
                    SqlReader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                    {
                        while (SqlDataResult.DataReader.Read())
                        {
                            Reader.CancelCheck();
                            createAddress = false;
                        }
                    };
                    SqlReader.Execute(Context.ProgressTraitment);
                }
                else // depuis GET
                {   
                    // on doit forcément trouver l'adresse
                    createAddress = false;
                }
            }

            TAdresses adresse = null;
            // A delete that reaches this point has matched no address, so it is rejected instead
            // of creating a record only to quarantine it.
            if (createAddress)
            {
                // s'il risque de tenter d'enregistrer un "supprimé" alors qu'il n'existe pas
                if (Delete)
                    throw new SOAPException(LoadPack.Translate("Vous devez spécifier le numéro de l'adresse à effacer !"));

                // création de l'adresse
                adresse = new TAdresses();
                adresse.No_Membre = NoMembre;
                if (TypeAdresse == 0)
                    adresse.TypeAdresse = TypeAdresses.Facturation;
                else
                    adresse.TypeAdresse = TypeAdresses.Livraison;
                adresse.Memo = LoadPack.Translate("Client enregistré par internet");
                adresse.Fax = "";
            }
            else
            {
                // chargement adresse
                SQLDirectReader readAdresse = new SQLDirectReader(Context.Pool);
                readAdresse.RawTraitement += delegate(SQLDirectReader Reader)
                {
                    // The raw reader builds the address from NoAdresse. On the GET path the
                    // address is assumed to exist, so a missing row only shows up through the null
                    // check below.
                    adresse = TAdresses.CreateAdresses(NoAdresse, Reader);
                };
                readAdresse.Execute(Context.ProgressTraitment);

                if (adresse == null)
                   throw new SOAPException(LoadPack.Translate("Impossible de trouver l'adresse indiquée !"));
            }

            // instructions
            Instructions ins = new Instructions();

            if (!Delete)
            {
                adresse.Libelle = Libelle;
				adresse.RaisonSociale = RaisonSociale;
                // The three address lines are stored lowercased, while Libelle keeps its case.
                adresse.Adresse1 = Adresse1.ToLower();
                adresse.Adresse2 = Adresse2.ToLower();
                adresse.Adresse3 = Adresse3.ToLower();
                adresse.Code_Postal = CodePostal;
                adresse.Ville = Ville;
				// An empty country leaves the stored country unchanged on update, or unset on a
				// new address.
				if (NoPays != "")
				{
					_AssureIsANo("NoPays", NoPays);
					adresse.No_Pays = NoPays;
				}
                // The phone number is trimmed before StringSQL.PhoneNumberToSQL formats it.
                adresse.Tel1 = StringSQL.PhoneNumberToSQL(Tel.Trim());

                // The write instruction for the new or changed address is queued first. For a
                // pushed new address, ScanAndReplace then gets the adresses.no_adresses key and
                // the given number.
                ins.Add(adresse.InstructionWrite());

                // si nouvelle adresse, besoin de remplacer les clés de relations
                if (createAddress && IsFromPush && NoAdresse != "")
                    ScanAndReplace(ins, "adresses", "no_adresses", NoAdresse);
            }
            else
            {
                // on ne peut pas effacer l'adresse famille
                if (NoAdresse == no_adresse_famille)
                    throw new SOAPException(LoadPack.Translate("Il est impossible de supprimer les adresses principales des clients !"));

                // Deletion is queued as a quarantine of the adresses row, not as a removal.
                ins.Add(new InstructionQuarantaine("adresses", NoAdresse, TypeQuarantaine.Quarantaine));
            }

            // traitement des instructions
            TraitmentInstruction(Context, ins);
        }

        private void readAdresse_RawTraitement(SQLDirectReader Reader)
        {
            Reader.ContextReturnData = TAdresses.CreateAdresses(NoAdresse, Reader);
        }
    }
}
