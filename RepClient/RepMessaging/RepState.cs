/*
 * Holds a replicator's state with a Revision counter that increases by one on every property
 * change. Readers can compare revisions to detect updates. Each setter bumps the counter only when
 * the new value differs. IDReplicateur identifies a replicator by its NUR alone.
 */
using System;
using System.Xml.Serialization;

using TemplateObjet;

namespace RepClient.RepMessaging
{
   [Serializable]
   public class RepState : SerializableXml<RepState>
   {
      [Flags]
      public enum PropagateWay { None = 0, Send = 1, Receive = 2 };
      [Flags]
      public enum SpecialAction { UpdatingBaseFromParent = 0x01, UpdatingSoftFromParent = 0x02 };

      public struct IDReplicateur
      {
         public string Host;
         public int    Port;
         public int    NUR;
         public override string ToString()
         {
            return Host + ":" + Port.ToString();
         }

         public IDReplicateur(string Host, int Port, int NUR)
         {
            // A null host is stored as an empty string, so ToString never prints a null host.
            if (Host == null) Host = "";
            this.Host = Host;
            this.Port = Port;
            this.NUR  = NUR;
         }

         /// <summary>
         /// Equality looks at NUR only, so two IDs with the same NUR but different hosts or ports
         /// are equal.
         /// </summary>
         public static bool operator == (IDReplicateur a, IDReplicateur b)
         {
            if (a.NUR == b.NUR) return true;
            else return false;
         }

         public static bool operator !=(IDReplicateur a, IDReplicateur b)
         {
            if (a.NUR == b.NUR) return false;
            else return true;
         }

         public override bool Equals(object obj)
         {
            // Other types and null fall back to ValueType.Equals, which returns false for them.
            if (obj is IDReplicateur) return ((IDReplicateur)obj == this);
            else return base.Equals(obj);
         }

         /// <summary>
         /// Based on NUR only, so equal IDs hash alike.
         /// </summary>
         public override int GetHashCode()
         {
            return NUR.GetHashCode();
         }
      }


      /// <summary>
      /// Starts at 0. No public setter exists; only the property setters below advance it.
      /// </summary>
      private int             _Revision = 0;

      public int              Revision      { get { return _Revision; } }
      private IDReplicateur   _ServiceID;

      private PropagateWay    _IsPropagating = PropagateWay.None;
      private PropagateWay    _OptionPropagate = PropagateWay.None;
      private SpecialAction   _ActionInProgress = 0;
      /// <summary>
      /// Starts at -1, so setting it to 0 is already a change and bumps Revision.
      /// </summary>
      private int             _RepErrCount = -1;
      private DateTime        _NextTryConnectDate = DateTime.Now.ToUniversalTime();


      public IDReplicateur    ServiceID
      {
         get { return _ServiceID; }
         set
         {
            // Taken even when != (NUR alone) sees no change: the master's NUR 0 is the empty ID's
            if (_ServiceID != value)
               _Revision++;
            // Stored even when the NUR is unchanged, so host and port can change without a
            // revision bump.
            _ServiceID = value;
         }
      }

      public PropagateWay  IsPropagating
      {
         get { return _IsPropagating; }
         set
         {
            if (_IsPropagating != value)
            {
               _IsPropagating = value;
               _Revision++;
            }
         }
      }

      public PropagateWay OptionPropagate
      {
         get { return _OptionPropagate; }
         set
         {
            if (_OptionPropagate != value)
            {
               _OptionPropagate = value;
               _Revision++;
            }
         }
      }

      /// <summary>
      /// Etat du réplicateur
      /// (voir SpecialAction)
      /// </summary>
      public SpecialAction ActionInProgress
      {
         get { return _ActionInProgress; }
         set
         {
            if (_ActionInProgress != value)
            {
               _ActionInProgress = value;
               _Revision++;
            }
         }
      }

      public int RepErrCount
      {
         get { return _RepErrCount; }
         set
         {
            if (_RepErrCount != value)
            {
               _RepErrCount = value;
               _Revision++;
            }
         }
      }

      public DateTime NextTryConnectDate
      {
         get { return _NextTryConnectDate; }
         set 
         {
            // DateTime equality compares ticks and ignores Kind.
            if (_NextTryConnectDate != value)
            {
               _NextTryConnectDate = value;
               _Revision++;
            }
         }
      }

      /// <summary>
      /// Copies every state property except ServiceID through the setters. Each value that differs
      /// adds one to Revision: two changed fields raise it by 2, and an identical source leaves it
      /// as is.
      /// </summary>
      public void Update(RepState Source)
      {
         this.IsPropagating = Source.IsPropagating;
         this.OptionPropagate = Source.OptionPropagate;
         this.NextTryConnectDate = Source.NextTryConnectDate;
         this.ActionInProgress = Source.ActionInProgress;
         this.RepErrCount = Source.RepErrCount;
      }
   }
}
