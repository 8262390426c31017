/*
 * Declares contracts used by plug-ins: a callback taking a PluginManager and a DateTime, an
 * interface exposing EvPlugIn and RunPlug, and an out-parameter title delegate.
 */
using System;
using System.Data.OleDb;
using System.Collections.Concurrent;
using System.Data.Odbc;
using IOLicence;
using TemplateObjet;
using TemplateObjet.API;
using LoadResources;

namespace PlugIns
{
    public delegate void EventSequenceurHandler(PluginManager Source, DateTime Time);

    public interface IPluggable
    {
        event EventHandler EvPlugIn;
        void RunPlug(PluginEntry Options, object Param);
    }

    public delegate void PluginEntryAskNameDelegate(PluginEntry Source, out string Title);
}
