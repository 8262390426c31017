/*
 * Carries the label, plugin, entry point, option flags and configuration text of a scheduled task,
 * serialised as XML through SerializableXml. GetQuery wraps that XML in a TALDABEXPacket query
 * with the command "LAUNCHCRON new".
 */
using System;
using TemplateObjet;
using NetworkLayer.Comm;
using RepGestionSQL;
using DalvaFen;
using logger;

namespace RepGestionBase.Utilitaire.TacheCron
{
    public class CronTacheLaunchArgs : SerializableXml<CronTacheLaunchArgs>
    {   public string Libelle = "";
        public CronTabOptions Flags = CronTabOptions.None;
        public string PluginName = "";
        public string EntryName = "";
        public string ConfigurationString = "";

        public CronTacheLaunchArgs()
        {   
        }

        public CronTacheLaunchArgs(string Libelle, string PluginName, string EntryName, CronTabOptions Options, string Configuration)
        {   this.Libelle = Libelle;
            this.PluginName = PluginName;
            this.EntryName = EntryName;
            this.Flags = Options;
            ConfigurationString = Configuration;
        }

        /// <summary>
        /// The entry type is kept only as its FullName, so EntryName always holds a plain string.
        /// </summary>
        public CronTacheLaunchArgs(string Libelle, string PluginName, Type TypeOfEntry, CronTabOptions Options, string Configuration)
            : this(Libelle, PluginName, TypeOfEntry.FullName, Options, Configuration)
        {   }

        public TALDABEXPacket GetQuery()
        {   return TALDABEXPacket.BuildQuery("LAUNCHCRON new", this.ToXml());
        }
    }
}
