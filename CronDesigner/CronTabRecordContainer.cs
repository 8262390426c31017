using System;
using System.Windows.Forms;
using LoadResources;
using TemplateRecord;

namespace CronDesigner
{
    /// <summary>
    /// Fenêtre de la fiche d'une tâche automatisée : la fenêtre standard d'une fiche, avec un bouton
    /// qui enregistre la tâche et la lance aussitôt pour la tester.
    /// </summary>
    public class CronTabRecordContainer : RecordStdObjectContainer
    {
        private readonly CronTabRecord _Record;

        public CronTabRecordContainer(CronTabRecord Record)
            : base(Record)
        {
            _Record = Record;
            MelnoBex.VButton vButtonTest = new MelnoBex.VButton();
            vButtonTest.Text = LoadPack.Translate("Enregistrer et tester");
            vButtonTest.SetBounds(vCheckBox_AutoGetBack.Right + 6, 4, 130, 23);
            vButtonTest.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
            vButtonTest.Click += new EventHandler(vButtonTest_Click);
            vPanelBottom.Controls.Add(vButtonTest);
        }

        private void vButtonTest_Click(object sender, EventArgs e)
        {
            _Record.SaveAndTest();
        }
    }
}
