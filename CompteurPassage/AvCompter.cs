using System;
using System.ComponentModel;
using melnoZo.GestionCompter;
using TemplateObjet.SerializableRessouces;

namespace CompteurPassage
{
    /// <summary>
    /// Liste déroulante des modèles de compteurs de passage lus dans le catalogue XML (ClassXML).
    /// </summary>
    public class AvCompter : MelnoBex.VComboBox
    {
        private LecteurXML<InfoCompter> _ClassXML = null;

        public AvCompter()
        {
            DisplayMember = "Name";
        }

        public AvCompter(IContainer Container)
            : this()
        {
            Container.Add(this);
        }

        /// <summary>
        /// Catalogue des compteurs : chaque affectation recharge la liste dans l'ordre de lecture.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public LecteurXML<InfoCompter> ClassXML
        {
            get { return _ClassXML; }
            set
            {
                _ClassXML = value;
                Items.Clear();
                if (_ClassXML != null)
                {
                    foreach (InfoCompter Compter in _ClassXML.List)
                        Items.Add(Compter);
                }
            }
        }

        /// <summary>
        /// Compteur sélectionné (null si aucun).
        /// </summary>
        [Browsable(false), DefaultValue(null)]
        public InfoCompter SelectedXML
        {
            get { return SelectedItem as InfoCompter; }
            set { SelectedItem = value; }
        }
    }
}
