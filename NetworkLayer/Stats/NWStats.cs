/*
 * Counts traffic as running totals and per-window rates. NWStatsQtySize tracks a count and a size
 * over one-second windows, and NWStats tracks one value over windows of SampleRate seconds. Each
 * forwards every amount it records to its Parent, so totals add up a chain, and the + operators
 * build detached snapshots that sum two instances. TALDABEXLinkDuplexStats pairs a receive and a
 * send TALDABEXLinkStats chained to a parent's, and TALDABEXDaemonStats adds three standalone
 * counters.
 */
using System;

namespace NetworkLayer.Stats {
    public class NWStatsQtySize
    {
        /// <summary>
        /// Guards the window and the counters. Collect calls the Parent's Collect while holding
        /// this lock, so locks are taken child first, then parent.
        /// </summary>
        protected object _StatsSyncObj = new object();

        public NWStatsQtySize Parent = null;

        /// <summary>
        /// Start of the current window: the _Current fields accumulate inside it, and the _Recorded
        /// fields hold the last closed window.
        /// </summary>
        private DateTime _RecordedValueFixed = DateTime.Now;
        private long _TotalValueSize = 0;
        private long _RecordedValueSize = 0;
        private long _CurrentRecordingSize = 0;

        private long _TotalValueQty = 0;
        private long _RecordedValueQty = 0;
        private long _CurrentRecordingQty = 0;

        /// <summary>
        /// Totals are read without the lock.
        /// </summary>
        public long TotalSize { get { return _TotalValueSize; } }

        public long TotalQty { get { return _TotalValueQty; } }

        /// <summary>
        /// Reading calls Collect(0, 0) to roll the window first, so an idle counter falls to 0
        /// instead of showing stale traffic.
        /// </summary>
        public long SizePerSecond
        {
            get
            {
                long Speed;
                lock (_StatsSyncObj)
                {
                    Collect(0, 0);
                    Speed = _RecordedValueSize;
                }
                return Speed;
            }
        }

        public long QtyPerSecond
        {
            get
            {
                long Speed;
                lock (_StatsSyncObj)
                {
                    Collect(0, 0);
                    Speed = _RecordedValueQty;
                }
                return Speed;
            }
        }

        /// <summary>
        /// Once more than one second has passed since the window began, the finished window becomes
        /// the recorded rate and a new window starts. Past two seconds, the recorded rate is zeroed
        /// because that window did not cover a single second. For example, 100 bytes at 0.5 s and a
        /// read at 1.2 s gives 100, and with nothing more, a read at 3.5 s gives 0. An amount is
        /// added only when both Qty and Size are non-zero.
        /// </summary>
        public void Collect(long Qty, long Size)
        {
            lock (_StatsSyncObj)
            {
                TimeSpan Span = System.DateTime.Now - _RecordedValueFixed;
                if (Span.TotalSeconds > 1)
                {
                    _RecordedValueSize = _CurrentRecordingSize;
                    _CurrentRecordingSize = 0;
                    _RecordedValueQty = _CurrentRecordingQty;
                    _CurrentRecordingQty = 0;
                    _RecordedValueFixed = System.DateTime.Now;
                }
                if (Span.TotalSeconds > 2)
                {
                    _RecordedValueSize = 0;
                    _RecordedValueQty = 0;
                }

                if (Qty != 0 && Size != 0)
                {
                    _TotalValueQty += Qty;
                    _CurrentRecordingQty += Qty;
                    _TotalValueSize += Size;
                    _CurrentRecordingSize += Size;

                    NWStatsQtySize _Parent = Parent;
                    if (_Parent != null)
                        _Parent.Collect(Qty, Size);
                }
            }
        }

        /// <summary>
        /// Builds a new detached instance that sums every counter of A and B and takes the later
        /// window start; Parent is not copied. Locks A, then B.
        /// </summary>
        public static NWStatsQtySize operator +(NWStatsQtySize A, NWStatsQtySize B)
        {
            NWStatsQtySize Stats = new NWStatsQtySize();
            lock (A._StatsSyncObj)
            {
                lock (B._StatsSyncObj)
                {
                    if (B._RecordedValueFixed > A._RecordedValueFixed)
                        Stats._RecordedValueFixed = B._RecordedValueFixed;
                    else
                        Stats._RecordedValueFixed = A._RecordedValueFixed;

                    Stats._CurrentRecordingQty = A._CurrentRecordingQty + B._CurrentRecordingQty;
                    Stats._TotalValueQty = A._TotalValueQty + B._TotalValueQty;
                    Stats._RecordedValueQty = A._RecordedValueQty + B._RecordedValueQty;

                    Stats._CurrentRecordingSize = A._CurrentRecordingSize + B._CurrentRecordingSize;
                    Stats._TotalValueSize = A._TotalValueSize + B._TotalValueSize;
                    Stats._RecordedValueSize = A._RecordedValueSize + B._RecordedValueSize;
                }
            }
            return Stats;
        }
    }

    public class NWStats
    {
        protected readonly object _StatsSyncObj = new object();
        public NWStats Parent = null;

        private DateTime _RecordedValueFixed = DateTime.Now;
        private long _TotalValue = 0;
        private long _RecordedValue = 0;
        private long _CurrentRecording = 0;
        /// <summary>
        /// Window length in seconds, at least 1.
        /// </summary>
        private readonly int _SampleRate = 1;

        public NWStats(int SampleRate)
        {
            _SampleRate = SampleRate;
            if (_SampleRate < 1)
                _SampleRate = 1;
        }

        public NWStats()
        {
            _SampleRate = 1;
        }

        public long TotalValue { get { return _TotalValue; } }

        /// <summary>
        /// The last window's total divided by the window length: with SampleRate 5 and 500
        /// collected, ValuePerSample is 500 and ValuePerSecond is 100.0.
        /// </summary>
        public double ValuePerSecond
        {
            get
            {
                long Speed;
                lock (_StatsSyncObj)
                {
                    Collect(0);
                    Speed = _RecordedValue;
                }
                return Speed/(double)_SampleRate;
            }
        }

        public long ValuePerSample
        {
            get
            {
                long Speed;
                lock (_StatsSyncObj)
                {
                    Collect(0);
                    Speed = _RecordedValue;
                }
                return Speed;
            }
        }

        /// <summary>
        /// Rolls windows as NWStatsQtySize.Collect does, but each window lasts SampleRate seconds
        /// and is discarded after twice that. Any non-zero value, negative ones included, is added
        /// and forwarded to Parent.
        /// </summary>
        public void Collect(long Value)
        {
            lock (_StatsSyncObj)
            {
                TimeSpan Span = System.DateTime.Now - _RecordedValueFixed;
                if (Span.TotalSeconds > _SampleRate)
                {
                    _RecordedValue = _CurrentRecording;
                    _RecordedValueFixed = System.DateTime.Now;
                    _CurrentRecording = 0;
                }
                if (Span.TotalSeconds > _SampleRate * 2)
                {
                    _RecordedValue = 0;
                }

                if (Value != 0)
                {
                    _TotalValue += Value;
                    _CurrentRecording += Value;

                    NWStats _Parent = Parent;
                    if (_Parent != null)
                        _Parent.Collect(Value);
                }
            }
        }

        /// <summary>
        /// The result uses the default one-second window, whatever the operands' SampleRate.
        /// </summary>
        public static NWStats operator +(NWStats A, NWStats B)
        {
            NWStats Stats = new NWStats();
            lock (A._StatsSyncObj)
            {
                lock (B._StatsSyncObj)
                {
                    Stats._CurrentRecording = A._CurrentRecording + B._CurrentRecording;
                    Stats._TotalValue = A._TotalValue + B._TotalValue;
                    Stats._RecordedValue = A._RecordedValue + B._RecordedValue;

                    if (B._RecordedValueFixed > A._RecordedValueFixed)
                        Stats._RecordedValueFixed = B._RecordedValueFixed;
                    else
                        Stats._RecordedValueFixed = A._RecordedValueFixed;
                }
            }
            return Stats;
        }
    }

    public class TALDABEXLinkDuplexStats
    {
        public readonly string Name;
        public readonly TALDABEXLinkDuplexStats ParentStats;

        /// <summary>
        /// Historique des données relatives à la réception
        /// </summary>
        public readonly TALDABEXLinkStats Receive;

        /// <summary>
        /// Historique des données relatives à l'émission
        /// </summary>
        public readonly TALDABEXLinkStats Send;

        /// <summary>
        /// Each direction gets its own TALDABEXLinkStats, chained to the parent's matching direction so
        /// totals add up the tree.
        /// </summary>
        public TALDABEXLinkDuplexStats(TALDABEXLinkDuplexStats Parent, string Name)
        {
            this.Name = Name;
            this.ParentStats = Parent;
            if (ParentStats != null)
            {
                Receive = new TALDABEXLinkStats(ParentStats.Receive);
                Send = new TALDABEXLinkStats(ParentStats.Send);
            }
            else
            {
                Receive = new TALDABEXLinkStats(null);
                Send = new TALDABEXLinkStats(null);
            }
        }
    }

    public class TALDABEXDaemonStats : TALDABEXLinkDuplexStats
    {
        /// <summary>
        /// These counters have no Parent, so unlike Receive and Send they do not feed the parent's
        /// stats.
        /// </summary>
        public readonly NWStats Connects = new NWStats();
        public readonly NWStats LoginError = new NWStats();
        public readonly NWStats HTTPConnects = new NWStats();

        public TALDABEXDaemonStats(TALDABEXLinkDuplexStats Parent, string Name)
            : base(Parent, Name)
        {
        }
    }
}
