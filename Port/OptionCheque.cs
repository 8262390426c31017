/*
 * Plain data for one cheque, passed as the only argument of TOptionPort.PrintCheque.
 */
using System;

namespace Port
{
  public class OptionCheque
  {
    public DateTime Date;
    public String Ville;
    public String OrdreCheque;
    public decimal Montant;
  }
}
