using System;
using System.IO.Ports;
using LoadResources;

namespace Port
{
  /// <summary>
  /// Options du port série (COM) : lues par RS232.InitPort. Sans fenêtre de paramétrage (Param), il ne
  /// prétend pas en avoir : IsParametrage reste faux (ni « ? » ni « Tester », rien n'y est imprimé).
  /// </summary>
  [Serializable]
  public class TOptionRS232 : TOptionPort
  {
    public String PortName = "COM1";
    public Int32 BaudRate = 9600;
    public Parity Parity = Parity.None;
    public Int32 DataBits = 8;
    public StopBits StopBits = StopBits.One;

    public TOptionRS232()
    {
      TypeDePort = TypeDePort.RS232;
    }

    public override IPort CreatePort()
    {
      return new RS232(this);
    }

    public override string ParamToString()
    {
      return LoadPack.StringFormat("Port {0} {1} bauds", new Object[] { PortName, BaudRate });
    }

    public override TypePortParam TypePortParam
    {
      get { return TypePortParam.rs232; }
    }
  }
}
