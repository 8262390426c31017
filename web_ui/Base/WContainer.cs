/*
 * Holds an ordered list of child elements and passes each lifecycle step to them: Init,
 * OnPrepareRequest, rendering and Dispose each walk the children in insertion order. Children can
 * be added or removed only until the container has been rendered. Render on a child throws unless
 * that child was initialised, so Init must reach the children before ToHTML runs.
 */
namespace web_ui.Base
{
    using System.Collections.Generic;
    using Controls;
    using EmbeddedHttpServer.Core;
    using LoadResources;
    using WebServiceCore;

    public abstract class WContainer : WElement
    {
        public virtual void Add(HTTPContext httpContext, params WElement[] elements)
        {
            // Checked before any element is added, so a rendered container is left unchanged.
            if (Rendered) throw new LException("Impossible d'ajouter des éléments à un conteneur une fois celui-ci rendu");
            // ReSharper disable UnusedVariable
            foreach (WElement element in elements)
            // ReSharper restore UnusedVariable
            {
                _Childs.Add(element);
                // SetParent first removes the element from any earlier container, which disposes
                // it there; Add does not initialise it.
                element.SetParent(httpContext, this);
            }
        }

        public virtual void Remove(HTTPContext httpContext, params WElement[] elements)
        {
            if (Rendered) throw new LException("Impossible d'ajouter des éléments à un conteneur une fois celui-ci rendu");
            // ReSharper disable UnusedVariable
            foreach (WElement element in elements)
            // ReSharper restore UnusedVariable
            {
                _Childs.Remove(element);
                // Dispose does nothing for an element that was never initialised.
                element.Dispose(httpContext);
            }
        }

        public virtual void RemoveAll(HTTPContext httpContext)
        {
            // Passing a copy lets Remove change _Childs without disturbing the enumeration.
            Remove(httpContext, _Childs.ToArray());
        }

        public bool Empty
        {
            get
            {
                return _Childs.Count == 0;
            }
        }


        private readonly List<WElement> _Childs = new List<WElement>();

        protected WContainer()
        {
        }
        
        protected override void ToHTML(HTMLRenderer HTMLDoc)
        {
            foreach (WElement child in _Childs)
                child.Render(HTMLDoc);
        }

        public override void OnPrepareRequest(HTMLRenderer HTMLDoc)
        {
            foreach (WElement child in _Childs)
                child.OnPrepareRequest(HTMLDoc);
        }

        protected override void OnInit(HTTPContext httpContext)
        {
            // A child's Init runs only once, so calling this again skips children that are already
            // initialised.
            foreach (WElement child in _Childs)
                child.Init(httpContext);
        }

        protected override void OnDispose(HTTPContext httpContext)
        {
            foreach (WElement child in _Childs)
                child.Dispose(httpContext);
        }

        protected void RenderChilds(HTMLRenderer HTMLDoc)
        {
            int i = 0;
            foreach (WElement child in _Childs)
            {
                child.Render(HTMLDoc);
                i++;
            }
        }
        
        protected void FillFields(HttpValues Args, WSession Session)
        {
        }
    }
}
