/*
 * Writes indented HTML text either to an underlying Stream (root form) or through a parent
 * HTMLRendererStream (nested form), applying this stream's string replacements on the way out.
 * OpenTag and CloseTag keep a stack of open elements whose depth drives the indentation that
 * WriteLine adds. CloseTag also flushes any code queued by the JS_ methods as a script block
 * inside the element being closed. TranslateAndWriteValue turns bracket markers in translated text
 * into em, strong and span markup. EndOfUse closes whatever is still open and hands back the
 * parent stream.
 */
namespace web_ui.Base
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Text.RegularExpressions;
    using EmbeddedHttpServer;
    using EmbeddedHttpServer.Core;
    using EmbeddedHttpServer.Utils;
    using LoadResources;
    using TemplateObjet.API;
    using WebServiceCore;

    public class HTMLRendererStream
        : TextWriter
    {
        /// <summary>
        /// Callback that OpenTag invokes with the owning renderer to write an element's content
        /// before closing it.
        /// </summary>
        public delegate void HTMLRenderDelegate(HTMLRenderer HTMLDoc);

        public override System.Text.Encoding Encoding
        {
            // Always reports UTF-8 as this writer's encoding.
            get { return Encoding.UTF8; }
        }

        /// <summary>
        /// Un stream au dessus d'un other stream
        /// </summary>
        public HTMLRendererStream(HTMLRenderer parentRenderer, HTMLRendererStream baseStream, params KeyValuePair<string, string>[] replaces)
        {
            // Nested form: there is no root writer, so every Write goes to the parent after this
            // stream's replacements; tags and queued JS are tracked separately for each stream.
            _ParentStream = baseStream;
            _Replaces = replaces;
            _ParentRenderer = parentRenderer;
        }

        /// <summary>
        /// Un stream qui écrit sur un stream existant
        /// </summary>
        internal HTMLRendererStream(HTMLRenderer parentRenderer, Stream baseStream)
        {
            // Root form: output goes to this writer, which EndOfUse closes.
            _RootStream = new NonClosableStreamWriter(baseStream);
            _ParentRenderer = parentRenderer;
        }

        public virtual HTMLRendererStream EndOfUse()
        {
            // Closing one element at a time lets the first CloseTag flush any queued JS into the
            // innermost open element before the rest are closed.
            while (_DocumentTree.Count > 0)
                CloseTag();
            if (_RootStream != null)
                _RootStream.Close();
            // Null for a root stream; a caller finishing a nested stream gets the parent back to
            // continue writing on it.
            return _ParentStream;
        }
        
        public void WriteValue(string value)
        {
            Write(FormatString.Escape(value, false, false, true));
        }

        public void TranslateAndWriteValue(LString value, params object[] args)
        {
            // Escaping happens before the markers are converted, so the em, strong and span tags
            // inserted below stay raw markup while the rest of the text is escaped.
            string str = FormatString.Escape(value.Translate(_ParentRenderer.Culture), false, false, true);
            
            // Arguments are escaped in place in the passed array and substituted into the
            // {0}-style placeholders only after marker conversion, so markers inside arguments are
            // not converted.
            if (args != null)
                for (int i = 0; i < args.Length; i++)
                    args[i] = FormatString.Escape(args[i].ToString(), false, false, true);
            // ATTENTION l'ordre de ces traitements est essentiel pour conserver la modularité de ce moteur de rendu ... en l'état : les tags stricts doivent se faire en premier pour éviter.
            //     Expl : [[toto[titi]]]

            // On recherche les string tagguées spécifiantes 
            Regex reg = new Regex(@"\[\[\[(?<txt>[^\]\]\]]*)\]\]\]", RegexOptions.Compiled);
            // Triple markers go first because the double pattern would match inside them:
            // [[[help]]] would become <strong>[help</strong>] instead of <em>help</em>.
            foreach (Match mch in reg.Matches(str)) str = str.Replace(@"[[[" + mch.Groups["txt"] + @"]]]", @"<em>" + mch.Groups["txt"] + @"</em>");

            // On recherche les string tagguées strictes 
            reg = new Regex(@"\[\[(?<txt>[^\]\]]*)\]\]", RegexOptions.Compiled);
            // Example: Save [[now]] becomes Save <strong>now</strong>; each match's text is
            // replaced everywhere it occurs.
            foreach (Match mch in reg.Matches(str)) str = str.Replace(@"[[" + mch.Groups["txt"] + @"]]", @"<strong>" + mch.Groups["txt"] + @"</strong>");

            // On recherche les string tagguées pour les SPANS 
            reg = new Regex(@"\[(?<span>[a-z0-9-_]+)\[(?<txt>[^\]\]]*)\]\]", RegexOptions.Compiled);
            // A class name of lowercase letters, digits, hyphens or underscores sits before the
            // inner bracket: [warn[note]] becomes <span class='warn'>note</span>.
            foreach (Match mch in reg.Matches(str)) str = str.Replace(@"[" + mch.Groups["span"] + @"[" + mch.Groups["txt"] + @"]]", @"<span class='" + mch.Groups["span"] + @"'>" + mch.Groups["txt"] + @"</span>");

            Write(String.Format(str, args));
        }

        public override void Write(string value)
        {
            // Null and empty strings write nothing and skip the replacements.
            if (value == null || value == "") return;
            if (_Replaces != null)
            {
                // Pairs apply in array order, each one to the previous result; a nested stream's
                // pairs run before its parent's, which the parent applies in its own Write.
                foreach (KeyValuePair<string, string> replace in _Replaces)
                    value = value.Replace(replace.Key, replace.Value);
            }
            if (_ParentStream != null)
                _ParentStream.Write(value);
            else
                _RootStream.Write(value);
        }

        public override void WriteLine(string value = null)
        {
            // A null value writes nothing here, so only the line break is emitted.
            Write(value);
            Write("\r\n");
            // The next line is indented by (PreviousIndent + 1) * 4 spaces of the innermost open
            // tag unless it is inline: 4 spaces inside a top-level element, 8 inside its child.
            if (_DocumentTree.Count > 0)
            {
                BaliseHTML balise = _DocumentTree.Peek();
                if (!balise.Inline)
                    Write("".PadLeft((balise.PreviousIndent + 1) * 4));
            }
        }

        public void Image(string imageName, string className = null, LString legend = null)
        {
            // img is a void tag, so OpenTag writes it self-closed and pushes nothing onto the tag
            // stack.
            OpenTag("img", false, null, className, null, null, false, HtmlAttribute.New("src", imageName));
        }

        public void AAImage(string imageName, string className = null, LString legend = null)
        {
            OpenTag("img", false, null, className, null, null, false, HtmlAttribute.New("src", imageName));
        }

        private void _InternalCloseTag()
        {
            // Pops and closes one element without flushing queued JS; an empty stack is ignored.
            if (_DocumentTree.Count > 0)
            {
                BaliseHTML balise = _DocumentTree.Pop();
                Write("</" + balise.Name + ">");
                if (!balise.Inline)
                    WriteLine();
            }
        }
        
        public void CloseTag()
        {
            // Normally one tag is closed; a flushed script block adds a second pop, so the script
            // element is ended and then the element the caller meant to close.
            int countTags = 1;
            if (_JS.Length > 0)
            {
                // The script is placed inside the element being closed, with the code wrapped in a
                // jQuery document-ready function and a commented-out CDATA section.
                OpenTag("script", false, null, null, null, null, false, HtmlAttribute.New("type", "text/javascript"));
                WriteLine("//<![CDATA[");
                WriteLine("$(function() {");
                WriteLine(_JS.ToString());
                WriteLine("});");
                WriteLine("//]]>");
                // Each piece of queued code is emitted once, at the first CloseTag after it was
                // queued.
                _JS.Clear();
                countTags++;
            }
            for (int i = 0; i < countTags; i++)
            {
                // If the stack was empty before the flush, only the script element is closed and
                // the extra pop is skipped.
                if (_DocumentTree.Count > 0)
                {
                    BaliseHTML balise = _DocumentTree.Pop();
                    Write("</" + balise.Name + ">");
                    if (!balise.Inline)
                        WriteLine();
                }
            }
        }

        public void JS_AtLoad(string codeJS)
        {
            _JS.AppendLine(codeJS);
        }

        public void JS_CallJQueryAtLoad(string onId, string function, bool escapeArgs=true, params string[] args)
        {
            // Example: onId grid, function show and args a, b give $('#grid').show('a', 'b'); onId
            // is inserted unescaped.
            JS_CallAtLoad("$('#"+onId+"')."+function, escapeArgs, args);
        }

        public void JS_CallAtLoad(string function, bool escapeArgs = true, params string[] args)
        {
            _JS.Append(function);
            _JS.Append("(");
            if (args != null)
            {
                // virgule is true until the first argument, so separators go only between
                // arguments; null args give an empty call such as f();.
                bool virgule = true;
                // Escaped arguments are wrapped in single quotes as JS string literals; unescaped
                // ones are inserted as they are, as JS expressions.
                if (escapeArgs)
                {
                    foreach (var arg in args)
                    {
                        if (virgule) virgule = false; else _JS.Append(", ");
                        _JS.Append("'");
                        _JS.Append(FormatString.Escape(arg, true, false, false));
                        _JS.Append("'");
                    }
                }
                else
                {
                    foreach (var arg in args)
                    {
                        if (virgule) virgule = false; else _JS.Append(", ");
                        _JS.Append(arg);
                    }
                }
            }
            _JS.AppendLine(");");
        }

        private readonly HTMLRenderer _ParentRenderer;
        /// <summary>
        /// Search/replace pairs applied to all text this stream writes; null for a root stream.
        /// </summary>
        private readonly KeyValuePair<string, string>[] _Replaces = null;
        /// <summary>
        /// Only one of these two is set: the parent for a nested stream, the root writer for a root
        /// stream.
        /// </summary>
        private HTMLRendererStream _ParentStream = null;
        private StreamWriter _RootStream = null;

        /// <summary>
        /// Code queued by the JS_ methods until the next CloseTag emits it.
        /// </summary>
        private StringBuilder _JS = new StringBuilder();
        private StringBuilder _JavaScripts = new StringBuilder();

        /// <summary>
        /// One open element: its name, whether it is inline (no line break or indentation after
        /// it), and its depth.
        /// </summary>
        private struct BaliseHTML
        {
            public string Name;
            public bool Inline;
            public int PreviousIndent;
            public BaliseHTML(string balise, bool inline, Stack<BaliseHTML> currentStack)
            {
                Name = balise;
                Inline = inline;
                // Depth is 0 for an element opened on an empty stack and grows by 1 for each
                // element inside it.
                if (currentStack.Count > 0)
                    PreviousIndent = currentStack.Peek().PreviousIndent + 1;
                else
                    PreviousIndent = 0;
            }

            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// Elements opened by this stream and not yet closed, innermost on top.
        /// </summary>
        private Stack<BaliseHTML> _DocumentTree = new Stack<BaliseHTML>();

        public void OpenTag(string tagName, bool inline = false, string idName = null, string className = null, string writeValueAndClose = null, HTMLRenderDelegate renderDelegate = null, bool noBody=false, HtmlAttribute[] attributes=null)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<");
            sb.Append(tagName);
            // Void tags are always self-closed, whatever noBody the caller passes.
            switch (tagName)
            {
                case "br":
                case "img":
                case "link":
                case "meta":
                    noBody = true;
                    break;
            }
            // Id and class are written unescaped inside single quotes; attribute values go through
            // Escape.
            if (idName != null && idName != "")
            {
                sb.Append(" id='");
                sb.Append(idName);
                sb.Append("'");
            }
            if (className != null && className != "")
            {
                sb.Append(" class='");
                sb.Append(className);
                sb.Append("'");
            }
            if (attributes != null)
            {
                foreach (HtmlAttribute attr in attributes)
                {
                    sb.Append(" ");
                    sb.Append(attr.Name);
                    sb.Append("='");
                    sb.Append(FormatString.Escape(attr.Value, false, false, true));
                    sb.Append("'");
                }
            }
            // Self-closed tags are not pushed, so no CloseTag is owed for them.
            if (noBody)
            {
                sb.Append("/>");
            }
            else
            {
                sb.Append(">");
                _DocumentTree.Push(new BaliseHTML(tagName, inline, _DocumentTree));
            }
            Write(sb.ToString());
            // A value or delegate means the tag is filled and closed here; an empty-string value
            // still counts and gives an empty closed element.
            if (!noBody && (writeValueAndClose != null || renderDelegate != null))
            {
                try
                {
                    if (writeValueAndClose != null)
                        WriteValue(writeValueAndClose);
                    if (renderDelegate != null)
                    {
                        renderDelegate(_ParentRenderer);
                        if (!inline)
                            WriteLine();
                    }
                }
                finally
                {
                    // Runs even if the delegate throws, keeping the stack balanced; it also
                    // flushes queued JS into this element.
                    CloseTag();
                }
            }
            else
            {
                // Otherwise the element stays open for the caller to fill and close with CloseTag.
                if (!inline)
                    WriteLine();
            }
        }
    }

    public class HtmlAttribute
    {
        public readonly string Name;
        public readonly string Value;

        public HtmlAttribute(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public static HtmlAttribute[] New(params HtmlAttribute[] attributes)
        {
            return attributes;
        }

        public static HtmlAttribute[] New(params string[] namesValues)
        {
            // Null or no arguments give null, which OpenTag treats as no attributes.
            if (namesValues == null || namesValues.Length == 0) return null;
            // Names and values alternate and an odd trailing name is dropped: ("src", "a.png",
            // "alt") gives one attribute.
            HtmlAttribute[] result = new HtmlAttribute[namesValues.Length / 2];
            int current = 0;
            for (int i = 0; i < namesValues.Length; i+=2)
                if (namesValues.Length > i + 1)
                    result[current++] = new HtmlAttribute(namesValues[i], namesValues[i + 1]);
            return result;
        }
    }
}
