/*
 * Builds the update of a web-site row from its configuration: seller, till, profile, shop, card
 * type, template, language, texts, domain, stock handling, photo sequence, mail template, payment
 * settings and extra parameters. Only the domain name is lower-cased, and int settings go to Field
 * directly. A Fields collection is used so that auth_id can be appended only when a key is given.
 */
using System;

using DalvaFen;
using RepGestionBase.Replication;
using Parametre;
using LoadResources;
using logger;
using IOLicence;



namespace GestionBase
{
    public partial class Update 
    {
        public static InstructionUpdate SiteInternet(string no_vendeur, int flags, int caisse, string no_profil, string no_magasin, string no_typecarte, string no_si_template, string lang_iso,
                                            string libelle, string contact_mail, string title, string description, string keywords, string main_domain_name, int stock_dif,
                                            int closed, int stock_method, string mails_template, string no_sequencephoto, int NbDaysForNewProducts, 
                                            string paymentArgs, string paramsArgs, string idKey, string no_si_site)
        {
            Fields ChampsIU = new Fields();
            // stock_dif is stored in stock_differe and NbDaysForNewProducts in newproducts_days.
            // main_domain_name must not be null because of ToLower, and the text fields keep their
            // case.
            ChampsIU.Add(new Field("no_vendeur", no_vendeur),
                 new Field("flags", flags),
                 new Field("caisse", caisse),
                 new Field("no_profil", no_profil),
                 new Field("no_magasin", no_magasin),
                 new Field("no_si_template", no_si_template),
                 new Field("lang_iso", lang_iso),
                 new Field("libelle", libelle),
                 new Field("title", title),
                 new Field("description", description), 
                 new Field("keywords", keywords),
                 new Field("main_domain_name", main_domain_name.ToLower()),
                 new Field("stock_differe", stock_dif),
                 new Field("closed", closed), 
                 new Field("no_typecarte", no_typecarte),
                 new Field("stock_method", stock_method),
                 new Field("no_sequencephoto", no_sequencephoto),
                 new Field("newproducts_days",NbDaysForNewProducts),
                 new Field("mails_template", mails_template),
                 new Field("contact_mail",contact_mail),
                 new Field("payment_config",paymentArgs),
                 new Field("params", paramsArgs));
            // auth_id is added only for a non-null, non-empty idKey, so an empty key leaves that
            // column out of the field list.
            if (idKey != null && idKey != "")
                ChampsIU.Add(new Field("auth_id", idKey));
            return new InstructionUpdate("si_site", ChampsIU, no_si_site);
        }
    }
}
