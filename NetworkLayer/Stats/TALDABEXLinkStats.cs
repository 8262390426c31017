/*
 * Groups one link's NWStats counters: volume before and after transmission, and Qty, QtyRegular,
 * QtyZip and QtyCrypt. The constructor links each counter to the matching one of a parent, if a
 * parent is given.
 */
namespace NetworkLayer.Stats
{
    public class TALDABEXLinkStats
    {
        public readonly NWStats Volume = new NWStats();
        public readonly NWStats VolumeTransmitted = new NWStats();

        public readonly NWStats Qty = new NWStats();
        public readonly NWStats QtyRegular = new NWStats();
        public readonly NWStats QtyZip = new NWStats();
        public readonly NWStats QtyCrypt = new NWStats();

        /// <summary>
        /// Per-second ratio of VolumeTransmitted to Volume: 1000 and 400 give 0.4. A Volume of zero
        /// returns 1.0 instead of dividing.
        /// </summary>
        public double InstantPerformance
        {
            get
            {
                double Throughput = Volume.ValuePerSecond;
                if (Throughput != 0.0)
                    return (double)VolumeTransmitted.ValuePerSecond / Throughput;
                else
                    return 1.0;
            }
        }

        /// <summary>
        /// Same ratio over total values, in decimal; a zero total Volume gives 1.
        /// </summary>
        public decimal AveragePerformance
        {
            get
            {
                decimal Throughput = Volume.TotalValue;
                if (Throughput != 0)
                    return VolumeTransmitted.TotalValue / Throughput;
                else
                    return 1;
            }
        }

        public TALDABEXLinkStats(TALDABEXLinkStats Parent)
        {
            if (Parent != null)
            {
                Qty.Parent = Parent.Qty;
                QtyCrypt.Parent = Parent.QtyCrypt;
                QtyRegular.Parent = Parent.QtyRegular;
                QtyZip.Parent = Parent.QtyZip;
                Volume.Parent = Parent.Volume;
                VolumeTransmitted.Parent = Parent.VolumeTransmitted;
            }
        }
    }
}
