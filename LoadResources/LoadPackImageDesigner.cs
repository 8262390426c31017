/*
 * Supplies a property-grid drop-down for picking an icon-pack image name. GetEditStyle asks for a
 * drop-down, and EditValue fills a list box from LoadPack.IconPackNames and returns the name the
 * user clicks.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace LoadResources
{
    /// <summary>
    /// Éditeur du concepteur pour les propriétés qui nomment une image du pack d'icônes : liste
    /// déroulante des noms d'images du pack chargé.
    /// </summary>
    public class LoadPackImageDesigner : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without the editor service, for example outside a designer host, the value comes
            // back unchanged.
            IWindowsFormsEditorService service = provider == null ? null : provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (service == null)
                return value;

            using (ListBox list = new ListBox())
            {
                list.BorderStyle = BorderStyle.None;
                // The blank first entry lets the user clear the name.
                list.Items.Add("");
                foreach (string name in LoadPack.IconPackNames())
                    list.Items.Add(name);
                list.SelectedItem = value as string ?? "";
                list.Click += delegate(object sender, EventArgs e) { service.CloseDropDown(); };
                service.DropDownControl(list);
                // DropDownControl blocks until the drop-down closes; if nothing is selected, the
                // old value is kept.
                return list.SelectedItem == null ? value : list.SelectedItem;
            }
        }
    }
}
