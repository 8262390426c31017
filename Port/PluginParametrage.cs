/*
 * Declares this plugin's settings tree and copies the stored values back into the print and
 * payment-terminal settings. SetParamsList declares categories under Magasins and the till's port
 * and terminal parameters under OptionsPorts. It then calls _SetParamList once for each
 * TypePortParam value to add nineteen composite print parameters for that connection type.
 * ApplyParams reads the same keys back through _ApplicationTypePortParam, which rebuilds each key
 * with the same Assembly-plus-description prefix, so the suffixes in both private methods have to
 * stay in step or a saved value is never read. Both loops walk Enum.GetValues, so adding an enum
 * member adds its parameters and also indexes Assembly with that member's integer value.
 */
using System;
using System.Text;
using PlugIns;
using TemplateObjet;
using TemplateObjet.ParamsControl;

namespace Port
{
  /// <summary>
  /// Declares the print settings for every connection type and pushes the saved values into
  /// ParamPort.OptionPort.Assembly, and the till's ports into ImpressionDirect.ParamIDirect.OptionIDirect (its payment terminal into ProtConcert.OptionTPE).
  /// </summary>
  public class PluginParametrage : Plugin
  {
    /// <summary>
    /// The first argument of each ParamCategory names its parent, as the nesting here shows:
    /// Magasins, then OptionPluginImpression, then the RS232, USB and LPT categories. Each Param's
    /// first argument is the category it is filed under.
    /// </summary>
    public override void SetParamsList(ParamsSet Params)
    {
      base.SetParamsList(Params);

      // The empty parent argument puts Magasins at the top. Every other category declared here
      // hangs beneath it, either directly or through OptionPluginImpression.
      Params.AddCategory(new ParamCategory("", "Magasins", LoadResources.LoadPack.Translate("Gestion des ventes"), "paramMagasin"));

      Params.AddCategory(new ParamCategory("Magasins", "OptionsVente", 0, LoadResources.LoadPack.Translate("Options de ventes"), ""));

      Params.AddCategory(new ParamCategory("Magasins", "OptionPluginImpression", 0, LoadResources.LoadPack.Translate("Plugin d'impression"), ""));
      // The per-connection categories are named Options plus a word. This is the same pattern
      // _SetParamList uses when it files each type's parameters under Options plus the enum
      // description.
      Params.AddCategory(new ParamCategory("OptionPluginImpression", "OptionsRS232", 0, 
        LoadResources.LoadPack.Translate("Option pour impression série(RS232)"), ""));
      Params.AddCategory(new ParamCategory("OptionPluginImpression", "OptionsUSB", 0, LoadResources.LoadPack.Translate("Option pour impression USB"), ""));
      Params.AddCategory(new ParamCategory("OptionPluginImpression", "OptionsLPT", 0, LoadResources.LoadPack.Translate("Option pour impression LTP"), ""));

      // Ports of the till's direct printing (ImpressionDirect.ParamIDirect.OptionIDirect), for this profile
      Params.AddCategory(new ParamCategory("Magasins", "OptionsPorts", 0, LoadResources.LoadPack.Translate("Ports d'impression"), ""));
      // The four printer ports are ptPort or ptPortEltron values that default to
      // SerialiseurOption.Default and are stored per user. ApplyParams casts each stored value
      // back to SerialiseurOption to take its OptionPort.
      Params.AddParam(new Param("OptionsPorts", "ParamsPortTicket", LoadResources.LoadPack.Translate("Imprimante ticket"), ParamType.ptPort, SerialiseurOption.Default, ParamLocation.User,
        LoadResources.LoadPack.Translate("Port des tickets, bandes de caisse, remises en banque et bons")));
      Params.AddParam(new Param("OptionsPorts", "ParamsPortCheque", LoadResources.LoadPack.Translate("Imprimante chèques"), ParamType.ptPort, SerialiseurOption.Default, ParamLocation.User));
      Params.AddParam(new Param("OptionsPorts", "ParamsPortEltron", LoadResources.LoadPack.Translate("Imprimante d'étiquettes des bons"), ParamType.ptPortEltron, SerialiseurOption.Default, ParamLocation.User));
      Params.AddParam(new Param("OptionsPorts", "ParamsPortEltronCli", LoadResources.LoadPack.Translate("Imprimante d'étiquettes des clients"), ParamType.ptPortEltron, SerialiseurOption.Default, ParamLocation.User));
      // Terminal de paiement de la caisse (ProtConcert.OptionTPE) : les règlements par carte bancaire passent par lui
      Params.AddParam(new Param("OptionsPorts", "ParamsTpeActif", LoadResources.LoadPack.Translate("Terminal de paiement (TPE)"), ParamType.Bool, false, ParamLocation.User,
        LoadResources.LoadPack.Translate("Les règlements par carte bancaire passent par le terminal de paiement")));
      // The terminal's enable flag, port and currency code are read back by key name in
      // ApplyParams into ProtConcert.OptionTPE.OptionTpe. The currency code defaults to 978 when
      // no value is stored.
      Params.AddParam(new Param("OptionsPorts", "ParamsPortTpe", LoadResources.LoadPack.Translate("Port du TPE"), ParamType.ptPort, SerialiseurOption.Default, ParamLocation.User));
      Params.AddParam(new Param("OptionsPorts", "ParamsTpeMonnaie", LoadResources.LoadPack.Translate("Code monnaie du TPE"), ParamType.Integer, 978, ParamLocation.User,
        LoadResources.LoadPack.Translate("Code numérique ISO 4217 de la monnaie envoyée au TPE (978 : euro)")));

      // Runs once per connection type. For each TypePortParam value, _SetParamList adds the same
      // nineteen parameters under a category and key prefix derived from that value's description.
      foreach (TypePortParam TypePort in Enum.GetValues(typeof(TypePortParam))) 
      {
        _SetParamList(Params, TypePort);
      }
    }

    /// <summary>
    /// Applies the stored values after the base plugin has applied its own. The per-type print
    /// assemblies go first; then the till ports and terminal settings are overwritten from their
    /// keys on every call.
    /// </summary>
    public override void ApplyParams(IParamsValues Options)
    {
      base.ApplyParams(Options);

      // This is the same enumeration as in SetParamsList, so every type whose keys were declared
      // is also read back here.
      foreach (TypePortParam TypePort in Enum.GetValues(typeof(TypePortParam)))
      {
        _ApplicationTypePortParam(Options, TypePort);
      }
      // Each cast assumes the stored value is a SerialiseurOption, as the declared default is. Any
      // other type throws InvalidCastException here and stops the assignments that follow.
      ImpressionDirect.ParamIDirect.OptionIDirect.PortTicket = ((SerialiseurOption)Options.GetValue("ParamsPortTicket")).OptionPort;
      ImpressionDirect.ParamIDirect.OptionIDirect.PortCheque = ((SerialiseurOption)Options.GetValue("ParamsPortCheque")).OptionPort;
      ImpressionDirect.ParamIDirect.OptionIDirect.PortEltron = ((SerialiseurOption)Options.GetValue("ParamsPortEltron")).OptionPort;
      ImpressionDirect.ParamIDirect.OptionIDirect.PortEltronCli = ((SerialiseurOption)Options.GetValue("ParamsPortEltronCli")).OptionPort;
      // Unlike the Assembly entries, these terminal settings are assigned unconditionally, so a
      // stored false or a default port replaces whatever was set before.
      ProtConcert.OptionTPE.OptionTpe.Actif = Options.GetBool("ParamsTpeActif");
      ProtConcert.OptionTPE.OptionTpe.TpePort = ((SerialiseurOption)Options.GetValue("ParamsPortTpe")).OptionPort;
      ProtConcert.OptionTPE.OptionTpe.CodeMonnaie = Options.GetInt32("ParamsTpeMonnaie");
    }

    protected override String GetName()
    {
        return "Port";
    }
    protected override int GetPriority()
    {
        return 10000;
    }
    /// <summary>
    /// Returns no entries, so this plugin contributes only parameters, through SetParamsList and
    /// ApplyParams.
    /// </summary>
    protected override PluginEntry[] GetEntries()
    {
        return new PluginEntry[]{};
    }

    /// <summary>
    /// Copies one connection type's stored print-assembly names into ParamPort.OptionPort.Assembly
    /// at index (int)TypePort, so that array needs a slot for each enum value's integer. An empty
    /// string, which is the declared default, leaves the existing field untouched rather than
    /// clearing it. For example, if the Ticket key is empty and the Z key holds a name, only Z
    /// changes.
    /// </summary>
    private void _ApplicationTypePortParam(IParamsValues ParamsValues, TypePortParam TypePort)
    {
      // Builds the prefix exactly as _SetParamList does. With a description D, the ticket key
      // becomes AssemblyDTicket.
      string AssemblyTypePort = "Assembly" + EnumDescription.ReturnDescription(TypePort);

      // Each line reads the key twice, once to test it and once to assign it. A non-empty value is
      // stored as it is, without trimming.
      if (ParamsValues.GetString(AssemblyTypePort + "Ticket") != "") ParamPort.OptionPort.Assembly[(int)TypePort].Ticket = ParamsValues.GetString(AssemblyTypePort + "Ticket");
      if (ParamsValues.GetString(AssemblyTypePort + "BandCaisse") != "") ParamPort.OptionPort.Assembly[(int)TypePort].BandCaisse = ParamsValues.GetString(AssemblyTypePort + "BandCaisse");
      if (ParamsValues.GetString(AssemblyTypePort + "Tiroir") != "") ParamPort.OptionPort.Assembly[(int)TypePort].Tiroir = ParamsValues.GetString(AssemblyTypePort + "Tiroir");
      if (ParamsValues.GetString(AssemblyTypePort + "Cheque") != "") ParamPort.OptionPort.Assembly[(int)TypePort].Cheque = ParamsValues.GetString(AssemblyTypePort + "Cheque");
      if (ParamsValues.GetString(AssemblyTypePort + "Facturette") != "") ParamPort.OptionPort.Assembly[(int)TypePort].Facturette = ParamsValues.GetString(AssemblyTypePort + "Facturette");
      if (ParamsValues.GetString(AssemblyTypePort + "Z") != "") ParamPort.OptionPort.Assembly[(int)TypePort].Z = ParamsValues.GetString(AssemblyTypePort + "Z");
      if (ParamsValues.GetString(AssemblyTypePort + "MessageTiroir") != "") ParamPort.OptionPort.Assembly[(int)TypePort].MessageTiroir = ParamsValues.GetString(AssemblyTypePort + "MessageTiroir");
      if (ParamsValues.GetString(AssemblyTypePort + "FondCaisse") != "") ParamPort.OptionPort.Assembly[(int)TypePort].FondCaisse = ParamsValues.GetString(AssemblyTypePort + "FondCaisse");
      if (ParamsValues.GetString(AssemblyTypePort + "RemiseBanque") != "") ParamPort.OptionPort.Assembly[(int)TypePort].RemiseBanque = ParamsValues.GetString(AssemblyTypePort + "RemiseBanque");
      if (ParamsValues.GetString(AssemblyTypePort + "Aveugle") != "") ParamPort.OptionPort.Assembly[(int)TypePort].Aveugle = ParamsValues.GetString(AssemblyTypePort + "Aveugle");
      if (ParamsValues.GetString(AssemblyTypePort + "DebutTicket") != "") ParamPort.OptionPort.Assembly[(int)TypePort].DebutTicket = ParamsValues.GetString(AssemblyTypePort + "DebutTicket");
      if (ParamsValues.GetString(AssemblyTypePort + "Bon") != "") ParamPort.OptionPort.Assembly[(int)TypePort].Bon = ParamsValues.GetString(AssemblyTypePort + "Bon");
      if (ParamsValues.GetString(AssemblyTypePort + "BonCD") != "") ParamPort.OptionPort.Assembly[(int)TypePort].BonCD = ParamsValues.GetString(AssemblyTypePort + "BonCD"); 
      if (ParamsValues.GetString(AssemblyTypePort + "EditSaisieBarre") != "") ParamPort.OptionPort.Assembly[(int)TypePort].EditSaisieBarre = ParamsValues.GetString(AssemblyTypePort + "EditSaisieBarre");
      if (ParamsValues.GetString(AssemblyTypePort + "EtiquetteBons") != "") ParamPort.OptionPort.Assembly[(int)TypePort].EtiquetteBons = ParamsValues.GetString(AssemblyTypePort + "EtiquetteBons");
      if (ParamsValues.GetString(AssemblyTypePort + "EtiquetteClient") != "") ParamPort.OptionPort.Assembly[(int)TypePort].EtiquetteClient = ParamsValues.GetString(AssemblyTypePort + "EtiquetteClient");
      if (ParamsValues.GetString(AssemblyTypePort + "EtiquetteCarteInterne") != "") ParamPort.OptionPort.Assembly[(int)TypePort].EtiquetteCarteInterne = ParamsValues.GetString(AssemblyTypePort + "EtiquetteCarteInterne");
      if (ParamsValues.GetString(AssemblyTypePort + "EditionDesVente") != "") ParamPort.OptionPort.Assembly[(int)TypePort].EditionDesVente = ParamsValues.GetString(AssemblyTypePort + "EditionDesVente");
      // This is the last of the nineteen suffixes. A new print job needs its suffix added both
      // here and in _SetParamList, with the same spelling.
      if (ParamsValues.GetString(AssemblyTypePort + "MessageDefectueux") != "") ParamPort.OptionPort.Assembly[(int)TypePort].MessageDefectueux = ParamsValues.GetString(AssemblyTypePort + "MessageDefectueux");
    }

    /// <summary>
    /// Declares the nineteen composite parameters for one connection type, each defaulting to an
    /// empty string and stored per user. The key is Assembly plus the description plus a suffix,
    /// and the category is Options plus the description.
    /// </summary>
    private void _SetParamList(ParamsSet Params, TypePortParam TypePort)
    {
      string AssemblyTypePort = "Assembly" + EnumDescription.ReturnDescription(TypePort);
      // With a description D the parameters go under OptionsD. They fall into one of the
      // hand-declared OptionsRS232, OptionsUSB or OptionsLPT categories only when D matches the
      // ending of that name.
      string OptionsTypePort = "Options" + EnumDescription.ReturnDescription(TypePort);
      // The empty default is what _ApplicationTypePortParam treats as not set, so a type left
      // blank keeps whatever Assembly already holds.
      Params.AddParam(new Param(OptionsTypePort,
        AssemblyTypePort + "Ticket",
        LoadResources.LoadPack.Translate("Tickets"),
        ParamType.Composite,
        "",
        ParamLocation.User,
        LoadResources.LoadPack.Translate("Plugin d'impression des tickets")));
      Params.AddParam(new Param(OptionsTypePort,
        AssemblyTypePort + "BandCaisse",
        LoadResources.LoadPack.Translate("Bands de caisse"),
        ParamType.Composite,
        "",
        ParamLocation.User,
        LoadResources.LoadPack.Translate("Plugin d'impression des Bands de caisse")));
      Params.AddParam(new Param(OptionsTypePort,
        AssemblyTypePort + "Tiroir",
        LoadResources.LoadPack.Translate("Ouverture tiroir"),
        ParamType.Composite,
        "",
        ParamLocation.User,
        LoadResources.LoadPack.Translate("Plugin d'impression d'ouverture tiroir")));
      Params.AddParam(new Param(OptionsTypePort,
        AssemblyTypePort + "Cheque",
        LoadResources.LoadPack.Translate("Chèques"),
        ParamType.Composite,
        "",
        ParamLocation.User,
        LoadResources.LoadPack.Translate("Plugin d'impression des chèques")));
      Params.AddParam(new Param(OptionsTypePort,
        AssemblyTypePort + "Facturette",
        LoadResources.LoadPack.Translate("Facturettes"),
        ParamType.Composite,
        "",
        ParamLocation.User,
        LoadResources.LoadPack.Translate("Plugin d'impression des facturettes")));
      Params.AddParam(new Param(OptionsTypePort,
        AssemblyTypePort + "Z",
        LoadResources.LoadPack.Translate("Z de caisse"),
        ParamType.Composite,
        "",
        ParamLocation.User,
        LoadResources.LoadPack.Translate("Plugin d'impression du Z de caisse")));
      Params.AddParam(new Param(OptionsTypePort,
        AssemblyTypePort + "MessageTiroir",
        LoadResources.LoadPack.Translate("Messages tiroir"), 
        ParamType.Composite,
        "",
        ParamLocation.User,
        LoadResources.LoadPack.Translate("Plugin d'impression des messages tiroir")));
      Params.AddParam(new Param(OptionsTypePort,
        AssemblyTypePort + "FondCaisse",
        LoadResources.LoadPack.Translate("Fond de caisse"),
        ParamType.Composite,
        "",
        ParamLocation.User,
        LoadResources.LoadPack.Translate("Plugin d'impression du fond de caisse")));
      Params.AddParam(new Param(OptionsTypePort,
        AssemblyTypePort + "RemiseBanque",
        LoadResources.LoadPack.Translate("Remises en banque"),
        ParamType.Composite,
        "",
        ParamLocation.User,
        LoadResources.LoadPack.Translate("Plugin d'impression des remises en banque")));
      Params.AddParam(new Param(OptionsTypePort,
        AssemblyTypePort + "Aveugle",
        LoadResources.LoadPack.Translate("Remises en banque en aveugle"),
        ParamType.Composite,
        "",
        ParamLocation.User,
        LoadResources.LoadPack.Translate("Plugin d'impression des remises en banque en aveugle")));
      Params.AddParam(new Param(OptionsTypePort,
        AssemblyTypePort + "DebutTicket",
        LoadResources.LoadPack.Translate("Début du ticket"),
        ParamType.Composite,
        "",
        ParamLocation.User,
        LoadResources.LoadPack.Translate("Plugin d'impression des débuts du ticket")));
      Params.AddParam(new Param(OptionsTypePort,
        AssemblyTypePort + "Bon",
        LoadResources.LoadPack.Translate("Bons"),
        ParamType.Composite,
        "",
        ParamLocation.User,
        LoadResources.LoadPack.Translate("Plugin d'impression des bons")));
      Params.AddParam(new Param(OptionsTypePort,
        AssemblyTypePort + "BonCD",
        LoadResources.LoadPack.Translate("Bons sur chèque différé"),
        ParamType.Composite,
        "",
        ParamLocation.User,
        LoadResources.LoadPack.Translate("Plugin d'impression des dons sur chèque différé")));
      Params.AddParam(new Param(OptionsTypePort,
        AssemblyTypePort + "EditSaisieBarre",
        LoadResources.LoadPack.Translate("Edition des saisies par codes barres"),
        ParamType.Composite,
        "",
        ParamLocation.User,
        LoadResources.LoadPack.Translate("Plugin d'impression des saisies par codes barres")));
      Params.AddParam(new Param(OptionsTypePort,
        AssemblyTypePort + "EtiquetteBons",
        LoadResources.LoadPack.Translate("Edition d'étiquette codes barres sur bons"),
        ParamType.Composite,
        "",
        ParamLocation.User,
        LoadResources.LoadPack.Translate("Plugin d'impression d'étiquette codes barres sur bons")));
      Params.AddParam(new Param(OptionsTypePort,
        AssemblyTypePort + "EtiquetteClient",
        LoadResources.LoadPack.Translate("Edition d'étiquette codes barres sur client"),
        ParamType.Composite,
        "",
        ParamLocation.User,
        LoadResources.LoadPack.Translate("Plugin d'impression d'étiquette codes barres sur client")));
      Params.AddParam(new Param(OptionsTypePort,
        AssemblyTypePort + "EtiquetteCarteInterne",
        LoadResources.LoadPack.Translate("Edition d'étiquette codes barres des cartes pré-payées"),
        ParamType.Composite,
        "",
        ParamLocation.User,
        LoadResources.LoadPack.Translate("Plugin d'impression d'étiquette codes barres des cartes pré-payées")));
      Params.AddParam(new Param(OptionsTypePort,
        AssemblyTypePort + "EditionDesVente",
        LoadResources.LoadPack.Translate("Edition des modèles vendus"),
        ParamType.Composite,
        "",
        ParamLocation.User,
        LoadResources.LoadPack.Translate("Edition des modèles vendus sur imprimante ticket")));
      // These suffixes are matched by string in _ApplicationTypePortParam. A suffix changed in
      // only one place leaves the parameter stored but never applied.
      Params.AddParam(new Param(OptionsTypePort,
        AssemblyTypePort + "MessageDefectueux",
        LoadResources.LoadPack.Translate("Ticket des défectueux"),
        ParamType.Composite,
        "",
        ParamLocation.User,
        LoadResources.LoadPack.Translate("Ticket d'informations sur le défectueux")));
    }

  }
}
