namespace web_ui.Controls
{
    using System;
    using Base;
    using LoadResources;
    using WebServiceCore;
    using System.Collections.Generic;

    /// <summary>
    /// Base of every rendered element: it must be initialised before it is named or rendered, and
    /// initialisation registers it with the session when it needs an id.
    /// </summary>
    public abstract class WElement : IHTMLRenderable
    {
        public bool Inited
        {
            get { return _Inited; }
        }

        public bool Rendered
        {
            get { return _Rendered; }
        }

        public bool NeedId
        {
            get
            {
                return _NeedId;
            }
            set
            {
                if (value != _NeedId)
                {
                    // The id is given out during Init, so the need for one cannot change
                    // afterwards.
                    if (_Inited) throw new Exception(LoadPack.Translate("Impossible de nommer un élément alors que la fenêtre a déjà été initialisée"));
                    _NeedId = value;
                }
            }
        }


        protected virtual void OnInit(HTTPContext httpContext)
        {
            // Implémenter votre traitement ici
        }

        internal void Init(HTTPContext httpContext)
        {
            // Init runs once; a second call does nothing until Dispose resets the flag.
            if (!_Inited)
            {
                // Registration comes before OnInit, so overrides can already use the id.
                if (_NeedId) _ID = httpContext.Session.RegisterElement(this);
                OnInit(httpContext);
                _Inited = true;
            }
        }

        public virtual bool IsVisible
        {
            get
            {
                WElement parent = _Parent;
                // With no parent an element is taken as invisible; a root must override this.
                if (parent != null)
                    return parent.IsVisible;
                else return false;
            }
        }

        protected virtual void OnDispose(HTTPContext httpContext)
        {
            // Implémenter votre traitement ici
        }

        internal void Dispose(HTTPContext httpContext)
        {
            if (_Inited)
            {
                // Unregistered before OnDispose, and the flag is cleared first so a nested call
                // does not dispose twice.
                if (_NeedId) httpContext.Session.UnRegisterElement(this);
                _Inited = false;
                OnDispose(httpContext);
            }
        }
        public WElement Parent
        {
            get { return _Parent; }
        }

        /// <summary>
        /// Le nom unique de cet élement au sein de la session courante
        /// </summary>
        public string Name
        {
            get
            {
                // The id only exists after Init; before then it is still the empty string.
                if (!_Inited) throw new LException("Vous devez initialisez les éléments avant de tenter d'obtenir leurs identifiants");
                return _ID;
            }
        }


        private bool _Inited = false;
        private bool _Rendered = false;
        private bool _NeedId = true;
        internal string _ID = "";

        public LString ToolTip = LString.Empty;
        public object Tag = null;
        protected WElement _Parent;

        public WElement()
        {
        }

        /// <summary>
        /// Renvoi le code javascript pour que l'élément génère un événement chez le serveur d'application
        /// </summary>
        /// <param name="EventName">Le nom de l'événement</param>
        /// <param name="localSpinner">Flag pour activer ou non le spinner avort l'action</param>
        /// <param name="generalSpinner">Flag pour activer ou non le spinner de thread</param>
        protected void GetSendEventJSAttr(HTMLRenderer HTMLDoc, string EventName, bool localSpinner=true, bool generalSpinner=false)
        {
            // Writes a sendEvent call; the argument order puts generalSpinner before localSpinner.
            HTMLDoc.Renderer.WriteLine("sendEvent('{0}', '{1}', '', {2}, {3})", _ID, EventName, generalSpinner?"true":"false", localSpinner?"true":"false");
        }

        /// <summary>
        /// Cette méthode appelle la méthode virtuelle protégée "ToHTML" et met à jour le statut de rendu
        /// Lui éviter de le faire lui-même permettra de suivre rapidement l'état du composant
        /// </summary>
        public void Render(HTMLRenderer HTMLDoc)
        {
            if (!_Inited) throw new LException("Impossible de rendre un objet non initialisé");
            ToHTML(HTMLDoc);
            _Rendered = true;
        }

        public virtual void SetParent(HTTPContext httpContext, WElement Parent)
        {
            // Detaching from the old container disposes this element, so it has to be initialised
            // again before it can render.
            if (_Parent != null)
            {
                WContainer container = _Parent as WContainer;
                if (container != null) container.Remove(httpContext, this);
            }
            _Parent = Parent;
        }

        public Containers.WForm FindForm()
        {
            WElement e = this;
            while (e != null)
            {
                Containers.WForm f = e as Containers.WForm;
                if (f != null) return f;
                e = e._Parent;
            }
            return null;
        }


        /// <summary>
        /// Lorsque le client fait une requête sur la page, tous les objets sont notifiés de la requête
        /// On utilise cette notification si on doit, par exemple, lancer une analyse d'objet dans le cadre
        /// Des requêtes qui nécessitent des rappels au serveur multiple (qui est mono-aspect pour le traitement des requêtes)
        /// </summary>
        // ReSharper disable UnusedParameter.Global
        public virtual void OnRequest(HTMLRenderer HTMLDoc)
        // ReSharper restore UnusedParameter.Global
        {
            // Par défaut rien à faire
        }

        /// <summary>
        /// Lorsque l'application serveur traite une requête sur la page, 
        /// Cet événement est généré pour chacun des requêtes, avant la méthode 'OnClientRequest'
        /// </summary>
        public virtual void OnRessourceRequest(HTMLRenderer HTMLDoc)
        {
            // Par défaut rien à faire
        }

        public virtual void OnPrepareRequest(HTMLRenderer HTMLDoc)
        {
            // Par défaut rien à faire
        }

        protected abstract void ToHTML(HTMLRenderer HTMLDoc);
    }
}
