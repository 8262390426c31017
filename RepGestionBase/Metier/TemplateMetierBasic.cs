/*
 * Collects items in a list, with a pending mode: after Logout, adds go to a second list that
 * Commit merges into the main list and RollBack discards. Every list and flag change is made under
 * a lock on the instance. Subclasses supply loading and the instructions to write.
 */
using System;

using System.Collections.Generic;

using RepGestionSQL;
using logger;
using DalvaFen;
using TemplateObjet;
using RepGestionBase.Replication;

namespace RepGestionBase.Metier
{
    public abstract class TemplateMetierBasic<TClass> : IMetier
        where TClass : class
    {
        private bool _Logout = false;

        #region Liste de contenu
        private List<TClass> _ListNormal = new List<TClass>();
        protected List<TClass> ListNormal { get { return _ListNormal; } }
        private List<TClass> _ListLogout = new List<TClass>();
        #endregion

        #region Document

        public void Logout()
        {
            lock (this)
            {
                // Logout cannot be called twice without a Commit or RollBack in between; the
                // second call throws.
                if (_Logout)
                    throw new Exception("0x100008D");

                _Logout = true;
            }
        }

        public void Add(TClass Class)
        {
            lock (this)
            {
                if (_Logout)
                    _ListLogout.Add(Class);
                else
                    _ListNormal.Add(Class);
            }
        }

        /// <summary>
        /// A null list makes List.AddRange throw, after the lock has been taken.
        /// </summary>
        public void AddRange(List<TClass> LClass)
        {
            lock (this)
            {
                if (_Logout)
                    _ListLogout.AddRange(LClass);
                else
                    _ListNormal.AddRange(LClass);
            }
        }

        public void Commit()
        {
            lock (this)
            {
                // Pending items are appended after the existing ones, in the order they were
                // added. Calling Commit outside pending mode merges nothing and leaves the flag
                // false.
                _ListNormal.AddRange(_ListLogout);
                _ListLogout.Clear();
                _Logout = false;
            }
        }

        public void RollBack()
        {
            lock (this)
            {
                // Only items added since Logout are dropped. For example, Add(a), Logout(),
                // Add(b), RollBack() leaves ListNormal as [a].
                _ListLogout.Clear();
                _Logout = false;
            }
        }
        #endregion

        /// <summary>
        /// Instructions to store in the transaction box
        /// </summary>
        /// <returns></returns>
        public abstract Instructions InstructionWrite();

        public abstract void Load(params object[] Param);
    }
}
