/*
 * Base settings for an output port and the entry points for ticket, receipt, label and report
 * printing. Each print method runs only when IsParametrage is true. It then takes the editor type
 * name for its document kind from the OptionPort.Assembly row chosen by TypePortParam and creates
 * that editor by reflection. The editor gets a fresh port from CreatePort and the progress source,
 * and Print is called with the arguments packed in an object array. Subclasses must override
 * IsParametrage, CreatePort and TypePortParam together for printing to work.
 */
using EditionsSpec;
using GestionBase.ClassWrite;
using LoadResources;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using TemplateObjet.ParamsControl.TypeParametre;
using Port;
using static Port.ParamPort;
using Port.Params;

namespace Port
{
  [Serializable]
  public class TOptionPort : AutoObject
  {
    /// <summary>
    /// Aucun by default; subclasses set their own kind in the constructor, as TOptionLPT does.
    /// </summary>
    public TypeDePort TypeDePort = TypeDePort.Aucun;
    public Int32 TimeOut = 1000;

    /// <summary>
    /// Raised only through OnApresParentReactive; subclasses forward their settings form's event to
    /// it so listeners on the option object receive it.
    /// </summary>
    public event EventHandler ApresParentReactive;

    /// <summary>
    /// Returns null here. Print methods only call it when IsParametrage is true, so a subclass that
    /// enables printing must also return a real port.
    /// </summary>
    public virtual IPort CreatePort()
    {
      return null;
    }

    /// <summary>
    /// False here, which turns every print method below into a no-op and keeps them from reading
    /// TypePortParam, whose base getter throws.
    /// </summary>
    public virtual Boolean IsParametrage
    {
      get
      {
        return false;
      }
    }

    public virtual String ParamToString()
    {
      return LoadPack.Translate("Aucun paramètre spécifique");
    }

    /// <summary>
    /// Does nothing in the base class; subclasses with settings open their own editing form.
    /// </summary>
    public virtual void Param(Form Parent)
    {
    }

    /// <summary>
    /// Checks for subscribers first, since invoking an event with none attached would throw a
    /// NullReferenceException.
    /// </summary>
    protected void OnApresParentReactive()
    {
      if (ApresParentReactive != null)
        ApresParentReactive(this, EventArgs.Empty);
    }

    public virtual void PrintTicket(TLigVte LigVte, OptionVente OptionVente, ProgressTraitment Source)
    {
      if (IsParametrage)
      {
        // The index is the TypePortParam enum value, so the enum must line up with the rows of
        // OptionPort.Assembly. The Ticket entry is a type name resolved with Type.GetType; a name
        // that does not resolve gives null, and CreateInstance then throws.
        IEditPort ticketedit = (IEditPort)Activator.CreateInstance(Type.GetType(OptionPort.Assembly[(int)TypePortParam].Ticket));
        // Each call creates a new port, so no port object is shared between prints.
        ticketedit.Port = CreatePort();
        ticketedit.Source = Source;
        // The editor receives the arguments by position, so this order is the contract with the
        // Ticket editor.
        ticketedit.Print(Source, new Object[] { LigVte, OptionVente });
      }
    }

    public virtual void TicketCartePrePayer(TCP_Carte CP_Carte, TLigVte LigVte, OptionVente OptionVente, ProgressTraitment Source)
    {
      if (IsParametrage)
      {
        var ticketedit = (IEditPort)Activator.CreateInstance(Type.GetType(OptionPort.Assembly[(int)TypePortParam].TicketCartePrePayer));
        ticketedit.Port = CreatePort();
        ticketedit.Source = Source;
        // Same pattern as PrintTicket, with CP_Carte placed first in the argument array.
        ticketedit.Print(Source, new Object[] { CP_Carte, LigVte, OptionVente });
      }
    }

    public virtual void PrintBandeCaisse(TLigVte LigVte, OptionVente OptionVente, ProgressTraitment Source)
    {
      if (IsParametrage)
      {
        IEditPort Bandeedit = (IEditPort)Activator.CreateInstance(Type.GetType(OptionPort.Assembly[(int)TypePortParam].BandCaisse));
        Bandeedit.Port = CreatePort();
        Bandeedit.Source = Source;
        Bandeedit.Print(Source, new Object[] { LigVte, OptionVente });
      }
    }

    public virtual void PrintCheque(OptionCheque OptionCheque, ProgressTraitment Source)
    {
      if (IsParametrage)
      {
        IEditPort Chequeedit = (IEditPort)Activator.CreateInstance(Type.GetType(OptionPort.Assembly[(int)TypePortParam].Cheque));
        Chequeedit.Port = CreatePort();
        Chequeedit.Source = Source;
        Chequeedit.Print(Source, new Object[] { OptionCheque });
      }
    }

    public virtual void PrintFacturette(TLigVte LigVte, OptionVente OptionVente, ProgressTraitment Source)
    {
      if (IsParametrage)
      {
        IEditPort Chequeedit = (IEditPort)Activator.CreateInstance(Type.GetType(OptionPort.Assembly[(int)TypePortParam].Facturette));
        Chequeedit.Port = CreatePort();
        Chequeedit.Source = Source;
        Chequeedit.Print(Source, new Object[] { LigVte, OptionVente });
      }
    }

    public virtual void PrintZ(DateTime DateDeb, DateTime DateFin, List<String> ListMags, Boolean TouteCaisse, Int32 CaisseDeb, Int32 CaisseFin, Boolean RemiseBanque, Boolean Bons, ProgressTraitment Source)
    {
      if (IsParametrage)
      {
        IEditPort ZEdit = (IEditPort)Activator.CreateInstance(Type.GetType(OptionPort.Assembly[(int)TypePortParam].Z));
        ZEdit.Port = CreatePort();
        ZEdit.Source = Source;
        // Eight values in a fixed order: date range, store list, all-registers flag, register
        // range, then the RemiseBanque and Bons flags.
        ZEdit.Print(Source, new Object[] { DateDeb, DateFin, ListMags, TouteCaisse, CaisseDeb, CaisseFin, RemiseBanque, Bons });
      }
    }

    public virtual void OpenTiroir(ProgressTraitment Source)
    {
      if (IsParametrage)
      {
        IEditPort TiroirEdit = (IEditPort)Activator.CreateInstance(Type.GetType(OptionPort.Assembly[(int)TypePortParam].Tiroir));
        TiroirEdit.Port = CreatePort();
        TiroirEdit.Source = Source;
        // The Tiroir editor gets null instead of an argument array, unlike DebutTicket and the
        // test prints, which pass an empty array.
        TiroirEdit.Print(Source, null);
      }
    }

    public virtual void PrintMessageTiroir(ProgressTraitment Source)
    {
      if (IsParametrage)
      {
        IEditPort TiroirEdit = (IEditPort)Activator.CreateInstance(Type.GetType(OptionPort.Assembly[(int)TypePortParam].MessageTiroir));
        TiroirEdit.Port = CreatePort();
        TiroirEdit.Source = Source;
        TiroirEdit.Print(Source, null);
      }
    }

    public virtual void PrintFondCaisse(Decimal Montant, Decimal Ancien, String Monnaies, OptionVente OptionVente, ProgressTraitment Source)
    {
      if (IsParametrage)
      {
        IEditPort FondEdit = (IEditPort)Activator.CreateInstance(Type.GetType(OptionPort.Assembly[(int)TypePortParam].FondCaisse));
        FondEdit.Port = CreatePort();
        FondEdit.Source = Source;
        // FondCaisse and RemiseBanque share this four-argument layout but resolve different editor
        // types.
        FondEdit.Print(Source, new Object[] { Montant, Ancien, Monnaies, OptionVente });
      }
    }

    public virtual void PrintRemiseBanque(Decimal Montant, Decimal Ancien, String Monnaies, OptionVente OptionVente, ProgressTraitment Source)
    {
      if (IsParametrage)
      {
        IEditPort RemiseEdit = (IEditPort)Activator.CreateInstance(Type.GetType(OptionPort.Assembly[(int)TypePortParam].RemiseBanque));
        RemiseEdit.Port = CreatePort();
        RemiseEdit.Source = Source;
        RemiseEdit.Print(Source, new Object[] { Montant, Ancien, Monnaies, OptionVente });
      }
    }

    public virtual void DebutTicket(ProgressTraitment Source)
    {
      if (IsParametrage)
      {
        IEditPort DebitEdit = (IEditPort)Activator.CreateInstance(Type.GetType(OptionPort.Assembly[(int)TypePortParam].DebutTicket));
        DebitEdit.Port = CreatePort();
        DebitEdit.Source = Source;
        // An empty array, not null, so the editor gets a zero-length argument list.
        DebitEdit.Print(Source, new Object[] { });
      }
    }

    public virtual void PrintAveugle(Decimal Montant, Decimal Ancien, String reglement, String Monnaies, OptionVente OptionVente, ProgressTraitment Source)
    {
      if (IsParametrage)
      {
        IEditPort RemiseEdit = (IEditPort)Activator.CreateInstance(Type.GetType(OptionPort.Assembly[(int)TypePortParam].Aveugle));
        RemiseEdit.Port = CreatePort();
        RemiseEdit.Source = Source;
        RemiseEdit.Print(Source, new Object[] { Montant, Ancien, reglement, Monnaies, OptionVente });
      }
    }


    /// <summary>
    /// OptionsBon here is a different type from the OptionBons passed to PrintEtiquetteBon.
    /// </summary>
    public virtual void PrintBon(TBon Bon, TMembre Membre, OptionsBon OptionsBon, OptionVente OptionVente, ProgressTraitment Source)
    {
      if (IsParametrage)
      {
        IEditPort Bonedit = (IEditPort)Activator.CreateInstance(Type.GetType(OptionPort.Assembly[(int)TypePortParam].Bon));
        Bonedit.Port = CreatePort();
        Bonedit.Source = Source;
        Bonedit.Print(Source, new Object[] { Bon, Membre, OptionsBon, OptionVente });
      }
    }

    public virtual void PrintBonCD(TModReg ModReg, OptionVente OptionVente, ProgressTraitment Source)
    {
      if (IsParametrage)
      {
        IEditPort Bonedit = (IEditPort)Activator.CreateInstance(Type.GetType(OptionPort.Assembly[(int)TypePortParam].BonCD));
        Bonedit.Port = CreatePort();
        Bonedit.Source = Source;
        Bonedit.Print(Source, new Object[] { ModReg, OptionVente });
      }
    }

    public virtual void PrintSaisieBarre(ProgressTraitment Source, OptionSaisieBarre Params)
    {
      if (IsParametrage) { 
        // Reaches the same table through the qualified ParamPort.OptionPort name instead of the
        // static import used elsewhere; the only argument is the OptionSaisieBarre bundle.
        IEditPort editPort = (IEditPort)Activator.CreateInstance(Type.GetType(ParamPort.OptionPort.Assembly[(int)TypePortParam].EditSaisieBarre));
        editPort.Port = CreatePort();
        editPort.Source = Source;
        editPort.Print(Source, new Object[] { Params});
      }
    }

    public virtual void PrintEtiquetteBon(OptionBons OptionsBons, ProgressTraitment Source)
    {
      if (IsParametrage)
      {
        IEditPort Bonedit = (IEditPort)Activator.CreateInstance(Type.GetType(OptionPort.Assembly[(int)TypePortParam].EtiquetteBons));
        Bonedit.Port = CreatePort();
        Bonedit.Source = Source;
        // The whole OptionBons object is the only argument; its factory methods can build it from
        // a prepared job or a sheet configuration.
        Bonedit.Print(Source, new Object[] { OptionsBons });
      }
    }

    public virtual void PrintEtiquetteClient(OptionClients OptionClients, ProgressTraitment Source)
    {
      if (IsParametrage)
      {
        IEditPort Bonedit = (IEditPort)Activator.CreateInstance(Type.GetType(OptionPort.Assembly[(int)TypePortParam].EtiquetteClient));
        Bonedit.Port = CreatePort();
        Bonedit.Source = Source;
        // OptionClients may carry a single card number or a card query in IN_No_Carte; the editor
        // receives the same object.
        Bonedit.Print(Source, new Object[] { OptionClients });
      }
    }

    public virtual void PrintEtiquetteCarteInterne(String No_CP_Carte, ProgressTraitment Source)
    {
      if (IsParametrage)
      {
        IEditPort Bonedit = (IEditPort)Activator.CreateInstance(Type.GetType(OptionPort.Assembly[(int)TypePortParam].EtiquetteCarteInterne));
        Bonedit.Port = CreatePort();
        Bonedit.Source = Source;
        Bonedit.Print(Source, new Object[] { No_CP_Carte });
      }
    }

    public virtual void EditionDesVente(DateTime DateDeb, DateTime DateFin, List<String> ListMags, Boolean TouteCaisse, Int32 CaisseDeb, Int32 CaisseFin, Boolean EditLibelle, Boolean FiltreH, DateTime HeureDeb,
    DateTime HeureFin, Boolean FiltreD, Int64 CodeDeb, Int64 CodeFin, ProgressTraitment Source)
    {
      if (IsParametrage)
      {
        IEditPort ZEdit = (IEditPort)Activator.CreateInstance(Type.GetType(OptionPort.Assembly[(int)TypePortParam].EditionDesVente));
        ZEdit.Port = CreatePort();
        ZEdit.Source = Source;
        // Thirteen values in parameter-list order, Source excluded; a new parameter has to go at
        // the position the editor reads.
        ZEdit.Print(Source, new Object[] { DateDeb, DateFin, ListMags, TouteCaisse, CaisseDeb, CaisseFin, EditLibelle, FiltreH, HeureDeb, HeureFin, FiltreD, CodeDeb, CodeFin });
      }
    }

    public virtual void MessageDefectueur(String Message, String Code, ProgressTraitment Source)
    {
      if (IsParametrage)
      {
        IEditPort ZEdit = (IEditPort)Activator.CreateInstance(Type.GetType(OptionPort.Assembly[(int)TypePortParam].MessageDefectueux));
        ZEdit.Port = CreatePort();
        ZEdit.Source = Source;
        ZEdit.Print(Source, new Object[] { Message, Code });
      }
    }

    public virtual void TestImpressionTicket(ProgressTraitment Source)
    {
      if (IsParametrage)
      {
        IEditPort ZEdit = (IEditPort)Activator.CreateInstance(Type.GetType(OptionPort.Assembly[(int)TypePortParam].TestImpressionTicket));
        ZEdit.Port = CreatePort();
        ZEdit.Source = Source;
        // Both test prints send an empty array and differ only in the editor type name they
        // resolve.
        ZEdit.Print(Source, new Object[] { });
      }
    }

    public virtual void TestImpressionEltron(ProgressTraitment Source)
    {
      if (IsParametrage)
      {
        IEditPort ZEdit = (IEditPort)Activator.CreateInstance(Type.GetType(OptionPort.Assembly[(int)TypePortParam].TestImpressionEltron));
        ZEdit.Port = CreatePort();
        ZEdit.Source = Source;
        ZEdit.Print(Source, new Object[] { });
      }
    }

    public virtual TypePortParam TypePortParam
    {
      // Throws so that a subclass enabling IsParametrage without overriding this fails at the
      // first print with a translated message, instead of indexing the table with a default value.
      get { throw new Exception(LoadPack.Translate("Vous devez implémenter TypePortParam")); }
    }
  }
}
