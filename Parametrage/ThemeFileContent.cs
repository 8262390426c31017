/*
 * Holds theme parameter values as strings so a theme can be captured, written to XML, read back
 * and applied. CreateWithCurrent snapshots the current user's values. ReadXml replaces the
 * dictionary from a file. ApplyToCurrent converts each string back and pushes it into the user's
 * parameters, then triggers the refresh calls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using Listes;
using logger;
using LoadResources;
using norroZo.Parametre;
using PlugIns;
using TemplateObjet;
using TemplateObjet.ParamsControl;

namespace Parametrage
{
    public class ThemeFileContent : SerializableXml<ThemeFileContent>
    {
        /// <summary>
        /// Key is the parameter name. Value is the text produced by the TypeConverter of that
        /// parameter's default-value type.
        /// </summary>
        public Dictionary<string, string> ThemesValues = new Dictionary<string, string>();

        public static ThemeFileContent CreateWithCurrent()
        {
            ThemeFileContent tfc = new ThemeFileContent();
            foreach (Param p in Parametre.Params.Set)
            {
                ParamCategory cat = Parametre.Params.Set.GetTopRootCategory(p);
                // Comparing in lower case matches "Theme" or "THEME" too. Only parameters whose
                // topmost category has that name are captured.
                if (cat != null && cat.Name.ToLower() == "theme")
                {
                    // The converter comes from the default value's type, so reading back in
                    // ApplyToCurrent uses the same converter and the string round-trips.
                    System.ComponentModel.TypeConverter tc = System.ComponentModel.TypeDescriptor.GetConverter(p.DefaultValue.GetType());
                    string svalue = tc.ConvertToString(Parametre.CurrentUser.Params.GetValue(p.Name));
                    tfc.ThemesValues.Add(p.Name, svalue);
                }
            }
            return tfc;
        }

        public void ApplyToCurrent()
        {
            MetierParametre mparams = (MetierParametre)Parametre.CurrentUser.Params;
            foreach (KeyValuePair<string, string> kvp in ThemesValues)
            {
                // Each key has its own try, so one value that fails to convert is logged as a
                // warning and the remaining keys are still applied.
                try
                {
                    Param p = Parametre.Params.Set[kvp.Key];
                    // Names the current parameter set no longer knows are skipped without a
                    // warning.
                    if (p != null)
                    {
                        System.ComponentModel.TypeConverter tc = System.ComponentModel.TypeDescriptor.GetConverter(p.DefaultValue.GetType());
                        mparams.SetValue(p.Name, tc.ConvertFromString(kvp.Value));
                    }
                }
                catch (Exception exc)
                {
                    RensarenLogs.logs.AddWarning(new Exception(LoadPack.StringFormat("Erreur lors de la lecture de l'option «{0}» du thème graphique", kvp.Key), exc));
                }
            }
            // These run after every value is set, so plugins, user settings and the theme see the
            // complete new state at once.
            PluginManager.DefaultManager.ApplyOptions(Parametre.CurrentUser.Params);
            Parametre.CurrentUser.AppliquerParams();
            Parametre.Params.AppliquerTheme();
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Throws InvalidCastException when no rensaren_theme element is found; duplicate keys throw
        /// on Add.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            // Clearing first makes a read replace the previous content instead of merging with it.
            ThemesValues.Clear();
            bool techInfo = false;
            // Skips every node until one named rensaren_theme. If the end is reached first,
            // techInfo stays false and the exception below is raised.
            while (reader.Read())
            {
                if (reader.LocalName == "rensaren_theme")
                {
                    techInfo = true;
                    break;
                }
            }
            if (!techInfo) throw new InvalidCastException(LoadPack.Translate("Le fichier n'est pas un fichier de thème !"));
            while (reader.Read())
            {
                switch (reader.LocalName)
                {
                    case "options":
                        {
                            // This inner loop runs to the end of the document. It collects every
                            // element named "element" that has a non-empty key, at any depth after
                            // options.
                            while (reader.Read())
                            {
                                if (reader.NodeType == XmlNodeType.Element)
                                {
                                    switch (reader.LocalName)
                                    {
                                        case "element":
                                            {
                                                string key = reader.GetAttribute("key");
                                                if (key != null && key != "")
                                                {
                                                    // Moves to the node just after the start tag. Its
                                                    // Value is the text content, e.g. <element
                                                    // key="K">V</element> stores K → V.
                                                    reader.Read();
                                                    ThemesValues.Add(key, reader.Value);
                                                }
                                            } break;
                                    }
                                }
                            }
                        } break;
                }
            }
        }

        /// <summary>
        /// Writes rensaren_theme/options/element with a key attribute; null values are omitted.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            // Produces <rensaren_theme><options><element
            // key="K">V</element>…</options></rensaren_theme>, the layout ReadXml expects.
            writer.WriteStartElement("rensaren_theme");
            writer.WriteStartElement("options");
            foreach (KeyValuePair<string, string> kvp in ThemesValues)
            {
                if (kvp.Value != null)
                {
                    writer.WriteStartElement("element");
                    writer.WriteAttributeString("key", kvp.Key);
                    writer.WriteString(Convert.ToString(kvp.Value));
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
    }
}
