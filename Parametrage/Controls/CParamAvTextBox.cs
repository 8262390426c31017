/*
 * Base for settings whose value is a code picked from a table through an AvRechFile search box.
 * ConstructControl builds a panel that holds a title label and the box, places it in the parent,
 * then calls UpdateControl, where each subclass picks the table and decides what an empty value
 * shows. A validated choice is written to ParamValue; an empty choice flags the box and restores
 * the stored code. SetParametre stores the string and calls UpdateControl again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MelnoBex;
using TemplateObjet;
using norroZo.Parametre;
using AvTextBox;
using ObnoTor;
using Parametrage.Controls.Afficheur;

namespace Parametrage.Controls
{
    abstract class CParamAvTextBox : CParam
    {
        /// <summary>
        /// Null until ConstructControl; the shown UpdateControl overrides check for null, so
        /// SetParametre before construction only stores the value.
        /// </summary>
        public AvRechFile AvRechFile = null;
        private EventHandler _myEventHandler = null;

        protected abstract void UpdateControl(AvRechFile AvRechFile);

        public override object SetParametre
        {
            set { ParamValue = (string)value; UpdateControl(AvRechFile); }
        }

        public CParamAvTextBox(TemplateObjet.ParamsControl.Param definition,
            MetierParametre MetierParametre, Dictionary<string, CParam> ListDesControlParametre)
            : base(definition, MetierParametre, ListDesControlParametre)
        {
        }

        public override int ConstructControl(Control pParent, VTooltip toolTip, ref int TabIndex, int WhereIAm, EventHandler myEventHandler, bool Right)
        {
            _OriginalEnabledFlag = Right;
            GeneratedControl = new PanelIndicateur(Definition.SaveMethod, toolTip);

            AvRechFile = new AvRechFile();
            AvRechFile.FormInvoke = WindowsManager.Manager.MainWindow;
            VLabel lVLLibelle = new VLabel();

            // The children are added while the panel is 264 wide, so when it later widens, the
            // right-anchored box keeps its 16-pixel right gap and the label stretches.
            GeneratedControl.Size = new System.Drawing.Size(264, 20);

            AvRechFile.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            AvRechFile.Location = new System.Drawing.Point(104, 0);
            AvRechFile.Size = new System.Drawing.Size(144, 23);
            AvRechFile.TabIndex = 0;
            if (toolTip != null) toolTip.SetToolTip(AvRechFile, Definition.Description);


            lVLLibelle.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom)
                | AnchorStyles.Left)
                | AnchorStyles.Right;
            lVLLibelle.Location = new System.Drawing.Point(0, 4);
            lVLLibelle.Size = new System.Drawing.Size(88, 20);
            lVLLibelle.TabIndex = 1;
            lVLLibelle.Text = Definition.Title;
            lVLLibelle.AutoEllipsis = true;
            if (toolTip != null) toolTip.SetToolTip(lVLLibelle, Definition.Description);

            GeneratedControl.Controls.Add(lVLLibelle);

            GeneratedControl.Controls.Add(AvRechFile);

            GeneratedControl.Location = new System.Drawing.Point(pParent.DisplayRectangle.X + 8,
                WhereIAm + 8);
            GeneratedControl.Width = pParent.DisplayRectangle.Width - 16;
            GeneratedControl.Height = 26;
            GeneratedControl.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
                | AnchorStyles.Right);
            GeneratedControl.Tag = this;
            _myEventHandler = myEventHandler;
            // The internal handler is added first, so ParamValue already holds the choice when the
            // caller's handler runs.
            AvRechFile.DataValidated += new System.EventHandler(AvRechFile_DataValidated);
            if (myEventHandler != null) AvRechFile.DataValidated += myEventHandler;
            GeneratedControl.Enabled = Right;
            GeneratedControl.TabIndex = TabIndex++;
            pParent.Controls.Add(GeneratedControl);
            // Runs once the box is in the panel, so the subclass can set its table and first
            // display.
            UpdateControl(AvRechFile);

            return GeneratedControl.Height + 8;
        }

        private void AvRechFile_DataValidated(object sender, System.EventArgs e)
        {
            // An empty choice is not stored: the box is flagged with a VCtrlHotSpot and searched
            // again by the stored code, which brings back the previous value.
            if (((AvRechFile)sender).Choix != "")
                ParamValue = ((AvRechFile)sender).Choix;
            else
            {
                new VCtrlHotSpot(sender as Control, 150994948);
                AvRechFile.RechercheParRef((string)ParamValue);
            }
        }
        /// <summary>
        /// Searches the box's table by the stored code.
        /// </summary>
        public void AffichageLibelle()
        {
            AvRechFile.RechercheParRef((string)ParamValue);
        }

        /// <summary>
        /// Puts the stored code into the box as its initial text.
        /// </summary>
        public void PosLibelle()
        {
            AvRechFile.InitText((string)ParamValue);
        }
    }
}
