using System;
using System.Collections.Generic;
using System.Reflection;

using LoadResources;
using TemplateObjet;



namespace sydaZo.Parametrage
{
    /// <summary>
    /// Classe de Parmétrage des mails
    /// </summary>
    public class ParametrageMails
        : SerializableXml<ParametrageMails>
    {
    	/// <summary>
	    /// Classe associé a un mail particulier
	    /// </summary>
        public class MailTemplate
        {
            public TypeMailSiteInternet Type = TypeMailSiteInternet.Expedition;

            public string BCC = "";
            public string Sujet = "";
            public string Template = "";
        }

        /// <summary>
        /// Fonction et variable aidant a l'encodage XML
        /// </summary>
        public MailTemplate[] Encodage
        {
            get
            {
                MailTemplate[] Result = new MailTemplate[_MailsTemplates.Count];
                int Index = 0;
                foreach (MailTemplate Item in _MailsTemplates.Values)
                    Result[Index++] = Item;
                return Result;
            }
            set
            {
                // When loading, the first entry for each Type is kept and later duplicates are
                // dropped.
                _MailsTemplates.Clear();
                foreach (MailTemplate Item in value)
                    if (!_MailsTemplates.ContainsKey(Item.Type))
                        _MailsTemplates.Add(Item.Type, Item);
            }
        }

        private Dictionary<TypeMailSiteInternet, MailTemplate> _MailsTemplates = new Dictionary<TypeMailSiteInternet, MailTemplate>();

        /// <summary>
        /// Recupere le template de mail associé a un type de mail du site Internet
        /// </summary>
        /// <param name="TypeMail">Type du mail</param>
        /// <returns>Details du template de mail</returns>
        public string GetTemplate(TypeMailSiteInternet TypeMail)
        {
            lock (_MailsTemplates)
            {
                if (_MailsTemplates.ContainsKey(TypeMail))
                    if (_MailsTemplates[TypeMail].Template != "")
                        return _MailsTemplates[TypeMail].Template;

                Assembly TheExecutingAssembly = Assembly.GetExecutingAssembly();
                System.IO.Stream TheStream = TheExecutingAssembly.GetManifestResourceStream("sydaZo.Parametrage.DefaultMailTemplates." + TypeMail + ".html");

                if (TheStream == null)
                {
                    throw new Exception(LoadPack.StringFormat("Le template de mail par défaut «{0}» est introuvable !", TypeMail.ToString()));
                    // Template attendu : TypeMailSiteInternet + ".html"
                }

                // The resource is read with the system's ANSI code page, not UTF-8.
                using (System.IO.StreamReader Reader = new System.IO.StreamReader(TheStream, System.Text.Encoding.Default))
                {
                    MailTemplate TheMail = new MailTemplate();
                    
                    // An existing entry is reused so that its BCC and subject are kept. The loaded
                    // default is then cached in it, and later calls skip the resource.
                    if (_MailsTemplates.ContainsKey(TypeMail))
                        TheMail = _MailsTemplates[TypeMail];
 
                    TheMail.Template = Reader.ReadToEnd();
                    TheMail.Type = TypeMail;
                    if (!_MailsTemplates.ContainsKey(TypeMail))
                        _MailsTemplates.Add(TheMail.Type, TheMail);

                    return TheMail.Template;
                }
            }
        }

        /// <summary>
        /// Recupere la liste des adresses du bcc
        /// </summary>
        /// <param name="TypeMail">Type de mail</param>
        /// <returns>Adresse BCC</returns>
        public string GetBCC(TypeMailSiteInternet TypeMail)
        {
            lock (_MailsTemplates)
            {
                // An empty BCC is treated the same as a missing one, and both give "".
                if (_MailsTemplates.ContainsKey(TypeMail))
                    if (_MailsTemplates[TypeMail].BCC != "")
                        return _MailsTemplates[TypeMail].BCC;
            }
            return "";
        }

        /// <summary>
        /// Recupere le sujet des messages electroniques
        /// </summary>
        /// <param name="TypeMail">Type de mail</param>
        /// <returns>Detail du sujet</returns>
        public string GetSubject(TypeMailSiteInternet TypeMail)
        {
            lock (_MailsTemplates)
            {
                if (_MailsTemplates.ContainsKey(TypeMail))
                    if (_MailsTemplates[TypeMail].Sujet != "")
                        return _MailsTemplates[TypeMail].Sujet;

            }

            // With no subject set, the description attribute of the enum value is used.
            return EnumDescription.ReturnDescription(TypeMail);
        }

        /// <summary>
        /// Donne un template au mail
        /// </summary>
        /// <param name="TypeMail">Type du mail a parametrer</param>
        /// <param name="Template">Template a appliquer</param>
        public void SetTemplate(TypeMailSiteInternet TypeMail, string Template)
        {
            if (_MailsTemplates.ContainsKey(TypeMail))
            {
                _MailsTemplates[TypeMail].Template = Template;
            }
            else
            {
                MailTemplate Item = new MailTemplate();
                Item.Type = TypeMail;
                Item.Template = Template;
                _MailsTemplates.Add(Item.Type, Item);
            }
        }

        /// <summary>
        /// Donne un sujet aux mails
        /// </summary>
        /// <param name="TypeMail">Type de mail a parametrer</param>
        /// <param name="Sujet">Sujet du mail</param>
        public void SetSubject(TypeMailSiteInternet TypeMail, string Sujet)
        {
            if (_MailsTemplates.ContainsKey(TypeMail))
            {
                _MailsTemplates[TypeMail].Sujet = Sujet;
            }
            else
            {
                MailTemplate Item = new MailTemplate();
                Item.Type = TypeMail;
                Item.Sujet = Sujet;
                _MailsTemplates.Add(Item.Type, Item);
            }
        }

        /// <summary>
        /// Defini l'envoi d'une copie aux personnes
        /// </summary>
        /// <param name="TypeMail">Type du mail a parametrer</param>
        /// <param name="BCCList">Adresses electoniques</param>
        public void SetBCC(TypeMailSiteInternet TypeMail, string BCCList)
        {
            if (_MailsTemplates.ContainsKey(TypeMail))
            {
                _MailsTemplates[TypeMail].BCC = BCCList;
            }
            else
            {
                MailTemplate Item = new MailTemplate();
                Item.Type = TypeMail;
                Item.BCC = BCCList;
                _MailsTemplates.Add(Item.Type, Item);
            }
        }
    }
}
