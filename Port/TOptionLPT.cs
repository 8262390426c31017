/*
 * Parallel-port settings. IsParametrage returning true enables the base class print methods,
 * TypePortParam Lpt selects their editor types, and CreatePort builds a new LPT bound to these
 * options.
 */
using EditionsSpec;
using LoadResources;
using Port;
using System;
using System.Windows.Forms;
using TemplateObjet;

namespace Port
{
  [Serializable]
  public class TOptionLPT : TOptionPort
  {
    public String PortName = "LPT1";

    public TOptionLPT()
    {
      TypeDePort = TypeDePort.LPT;
    }

    public override IPort CreatePort()
    {
      return new LPT(this);
    }

    public override Boolean IsParametrage
    {
      get
      {
        return true;
      }
    }

    public override string ParamToString()
    {
      return LoadPack.StringFormat("Port {0}", new Object[] { PortName });
    }

    public override void Param(Form Parent)
    {
      // Every call opens a new settings form owned by Parent and relays that form's
      // ApresParentReactive through this object's own event.
      var s = new SaisieParamLPT(this);
      s.ApresParentReactive += new EventHandler(s_ApresParentReactive);
      s.ShowOwned(Parent);
    }

    void s_ApresParentReactive(object sender, EventArgs e)
    {
      OnApresParentReactive();
    }

    public override TypePortParam TypePortParam
    {
      get { return TypePortParam.Lpt; }
    }
  }
}
