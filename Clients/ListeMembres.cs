/*
 * Lists the membre rows of the context's family; filtering on m.no_membre itself selects every
 * member of that family. Unlike the other tabs, this one adds a Modify button that opens the
 * selected member in MembreModif. After a save it regenerates the client list that was last given
 * as context.
 */
using System.Drawing;
using System.Windows.Forms;

using Listes;
using MelnoBex.Templates;

namespace Clients
{
    /// <summary>
    /// Onglet des membres de la famille du client ; un membre s'ouvre dans sa fiche (MembreModif).
    /// </summary>
    public class ListeMembres : ListeOngletMembre
    {
        private VButtonTemplate vButtonModify;

        public ListeMembres()
            : base("Membres", "membre AS m", "m.no_membre", "m.no_membre",
                "m.nom", "Nom", ColumnCasing.Upper, "m.prenom", "Prénom", ColumnCasing.Style, "m.mail", "E-mail", ColumnCasing.Normal)
        {
            // The base list is built without a modify button; this one is created here and handed
            // to browse1.
            this.vButtonModify = new VButtonTemplate();
            this.vButtonModify.ButtonTemplate = VButtonTemplateType.Modify;
            this.vButtonModify.Dock = DockStyle.Bottom;
            this.vButtonModify.ImageFromIconPack = "Modifier";
            this.vButtonModify.Name = "vButtonModify";
            this.vButtonModify.Size = new Size(75, 23);
            this.vButtonModify.Text = "&Modifier";
            this.vToolTip.SetToolTip(this.vButtonModify, "Modifie le membre actuellement sélectionné");
            this.Controls.Add(this.vButtonModify);
            browse1.BModifier = vButtonModify;
            // Modification needs the Client_WriteMembres right and opens the form type named in
            // "Type,Assembly" form.
            browse1.Rights = IOLicence.CSTRights.Client_WriteMembres;
            browse1.TypeFormSaisie = "Clients.MembreModif,Clients";
            // Un membre enregistré se relit aussitôt dans la liste des clients dont l'onglet dépend
            browse1.EventApresValidation += delegate
            {
                // Only a client list context is regenerated, with its current reference; from a
                // client or member form nothing is reloaded here.
                Browse.Browse Liste = _Contexte as Browse.Browse;
                if (Liste != null) Liste.GeneListe(Liste.ChampDeReference);
            };
        }

        /// <summary>
        /// The last context control, used by the after-save handler.
        /// </summary>
        private Control _Contexte;

        public override void ContextControlChanged(Control ContextControl, bool IsVisible)
        {
            // Stored before the base call and even when the tab is hidden, because the base
            // returns early when the tab is not visible.
            _Contexte = ContextControl;
            base.ContextControlChanged(ContextControl, IsVisible);
        }
    }
}
