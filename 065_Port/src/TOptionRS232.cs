using System;
using System.IO.Ports;
using LoadResources;

namespace Port
{
  /// <summary>
  /// Options du port série (COM) : lues par RS232.InitPort.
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

    public override Boolean IsParametrage
    {
      get
      {
        return true;
      }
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
