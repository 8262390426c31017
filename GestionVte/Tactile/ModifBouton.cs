/*
 * Connects a ToucheTactiles collection to the record browsing interface, so that key entries can
 * be deleted from a list. SetBrowseContext must be called first to supply the collection.
 * DeleteRecord then removes the selected entries from it and notifies the caller, and
 * CreateRecordWindow returns a new empty form.
 */
using ObnoTor;
using Listes;


namespace GestionVte.Tactile
{
    public class ModifBouton : IBrowseRecordFormTemplate
    {
        #region Variable de Classe

        private ToucheTactiles _ToucheTactiles;
        #endregion

        #region Method From IBrowseRecordFormTemplate

        public VForm CreateRecordWindow(System.Windows.Forms.Form Parent)
        {
            return new VForm();
        }

        /// <summary>
        /// Each element of reference is cast to ToucheTactile, so an element of another type
        /// throws. WhenFinishCall runs only after all removals and must not be null.
        /// </summary>
        public void DeleteRecord(object[] reference, object[] Quarantaine, System.EventHandler WhenFinishCall)
        {
            foreach (ToucheTactile ToucheTactile in reference)
            {
                _ToucheTactiles.Remove(ToucheTactile);
            }

            WhenFinishCall(this, System.EventArgs.Empty);
        }

        public object GetActiveReference()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public bool GetIfRecordValidated()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public bool GetIfWantToBeRecalled()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public ObnoTor.VForm GetWindow()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public void LoadData(object Reference, bool Clone = false)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public void SetAgainFlag(bool Value)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }
        /// <summary>
        /// Data must be a ToucheTactiles. It becomes the collection that DeleteRecord changes.
        /// </summary>
        public void SetBrowseContext(object Data)
        {
            _ToucheTactiles = (ToucheTactiles)Data;
        }

        public string[] No_Magasins
        {
            get
            {
                return null;
            }
        }
        #endregion
        
    }
}
