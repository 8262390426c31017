/*
 * Keeps a list of the forms opened through it, and one shared instance is exposed as Manager. Open
 * either reuses an existing form with the same type or name, or creates a new one. A new form is
 * made on the main window's thread, hooked to Load, Closing and Closed, added to the list, owned
 * by the main window or a given parent, and shown. The WindowOpened and WindowClosed events let
 * subscribers veto a form being opened or closed. Suspend and resume hide the forms under the main
 * window and later show them again or close them, keyed by an activation string. SetMainWindow
 * must be called before any Open, suspend or resume call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ObnoTor
{

	/// <summary>
	/// Handlers must assign bCancel. After Load, true closes the form, and on Closing the value
	/// becomes the cancel flag. With several subscribers, the value from the last handler called is
	/// the one that counts.
	/// </summary>
	public delegate void WindowsManagerStdEventHandler(Form Window, out bool bCancel);
	public class WindowsManager : IEnumerable<Form>
	{
		/// <summary>
		/// An empty string means no suspension is pending. SuspendAllWindows sets the key and
		/// ResumeAllWindows clears it.
		/// </summary>
		string ActivationKey = "";
        #region Windows Manager
		/// <summary>
		/// Holds forms added by Open(Parent, Window) until they close. It is also the lock object
		/// guarding the main window and the activation key.
		/// </summary>
		private List<Form> _windows = new List<Form>();
        private Form _main_window = null;

        public Form MainWindow
        {
            get { return _main_window; }            
        }

        private WindowsManagerStdEventHandler eventWindowOpened = null;

        public event WindowsManagerStdEventHandler WindowOpened
        {
            // A lock-free compare-and-swap loop. If another thread replaced the delegate between
            // the read and the exchange, the loop rebuilds the delegate from the newer value and
            // tries again.
            add { WindowsManagerStdEventHandler TmpValue = eventWindowOpened; WindowsManagerStdEventHandler ComparandValue; do { ComparandValue = TmpValue; WindowsManagerStdEventHandler NewValue = (WindowsManagerStdEventHandler)System.Delegate.Combine(ComparandValue, value); TmpValue = System.Threading.Interlocked.CompareExchange<WindowsManagerStdEventHandler>(ref eventWindowOpened, NewValue, ComparandValue); } while (TmpValue != ComparandValue); }
            remove { WindowsManagerStdEventHandler TmpValue = eventWindowOpened; WindowsManagerStdEventHandler ComparandValue; do { ComparandValue = TmpValue; WindowsManagerStdEventHandler NewValue = (WindowsManagerStdEventHandler)System.Delegate.Remove(ComparandValue, value); TmpValue = System.Threading.Interlocked.CompareExchange<WindowsManagerStdEventHandler>(ref eventWindowOpened, NewValue, ComparandValue); } while (TmpValue != ComparandValue); }     
        }

        private WindowsManagerStdEventHandler eventWindowClosed = null;

        public event WindowsManagerStdEventHandler WindowClosed
        {
            add { WindowsManagerStdEventHandler TmpValue = eventWindowClosed; WindowsManagerStdEventHandler ComparandValue; do { ComparandValue = TmpValue; WindowsManagerStdEventHandler NewValue = (WindowsManagerStdEventHandler)System.Delegate.Combine(ComparandValue, value); TmpValue = System.Threading.Interlocked.CompareExchange<WindowsManagerStdEventHandler>(ref eventWindowClosed, NewValue, ComparandValue); } while (TmpValue != ComparandValue); }
            remove { WindowsManagerStdEventHandler TmpValue = eventWindowClosed; WindowsManagerStdEventHandler ComparandValue; do { ComparandValue = TmpValue; WindowsManagerStdEventHandler NewValue = (WindowsManagerStdEventHandler)System.Delegate.Remove(ComparandValue, value); TmpValue = System.Threading.Interlocked.CompareExchange<WindowsManagerStdEventHandler>(ref eventWindowClosed, NewValue, ComparandValue); } while (TmpValue != ComparandValue); } 
        }
				

        /// <summary>
        /// Same as Search(Type), so only forms of exactly that runtime type are returned.
        /// </summary>
        public Form[] this[Type SearchedType]
        {
			get { return Search(SearchedType); }
		}
        /// <summary>
        /// Open reads MainWindow.InvokeRequired, and closing, suspending and resuming all use this
        /// form, so it must be set first.
        /// </summary>
        public void SetMainWindow(Form Window)
        {
            lock (_windows)
            {
                _main_window = Window;
            }
        }

        /// <summary>
        /// Compares the full assembly-qualified type name or the plain full type name. The result is
        /// never null; when nothing matches, it is an empty array.
        /// </summary>
        public Form[] Search(string QualifiedName)
        {
            lock (_windows)
            {               
                ArrayList found_windows = new ArrayList();

                foreach (Form win in _windows)
                {                    
                    // Matches either name form, for example both "NS.MyForm, MyAsm, ..." and
                    // "NS.MyForm" find a form of type NS.MyForm.
                    if (win.GetType().AssemblyQualifiedName == QualifiedName || win.GetType().FullName == QualifiedName)
                        found_windows.Add(win);
                }

                if (found_windows.Count>0)
                    return (found_windows.ToArray(typeof(Form)) as Form[]);

                return new Form[0];
            }
        }

        /// <summary>
        /// Exact type equality, so forms of derived types do not match. An empty array is returned
        /// when nothing matches.
        /// </summary>
        public Form[] Search(Type TypeWindow)
        {
            lock (_windows)
            {
                ArrayList found_windows = new ArrayList();

                foreach (Form win in _windows)
                {
                    if ( win.GetType() == TypeWindow )
                        found_windows.Add(win);
                }

                if (found_windows.Count > 0)
                    return (found_windows.ToArray(typeof(Form)) as Form[]);
                
                return new Form[0];                
            }
        }

        public Form[] SearchByName(string WindowsName)
        {
            lock (_windows)
            {
                ArrayList found_windows = new ArrayList();

                foreach (Form win in _windows)
                {
                    // Compares against the caption text exactly, with case sensitivity.
                    if (win.Text == WindowsName)
                        found_windows.Add(win);
                }

                if (found_windows.Count > 0)
                    return (found_windows.ToArray(typeof(Form)) as Form[]);

                return new Form[0];
            }
        }

        /// <summary>
        /// Walks the list without taking the lock. Forms that are not ThemeForm are skipped.
        /// </summary>
        public void ReloadPosForm()
        {
            foreach(Form win in _windows)
            { 
				if(win is ThemeForm)	((ThemeForm)win).LoadPosForm();
			}
        }

        private delegate Form CreateFormAssemblyDelegate(string TypeOfForm);
        /// <summary>
        /// These delegate types match the two private CreateFormTypeOpen overloads, and Invoke
        /// picks the overload by the delegate type.
        /// </summary>
        private delegate Form CreateFormAssemblyOpenDelegate(string TypeOfForm, Form Parent);

        private delegate Form CreateFormTypeDelegate(Type TypeOfForm);
        private delegate Form CreateFormTypeOpenDelegate(Type TypeOfForm, Form Parent);


        

        private Form CreateFormType(Type TypeOfForm)
        {
            // The type needs a public parameterless constructor. The result is null if the created
            // object is not a Form.
            return (Activator.CreateInstance(TypeOfForm) as Form);
        }


		static readonly char[] CharSpliter = new char [] {'.'};

        /// <summary>
        /// Takes the assembly name as the first dot-separated segment, in lower case. For example,
        /// "ObnoTor.Forms.Login" loads assembly "obnotor" and creates type "ObnoTor.Forms.Login".
        /// </summary>
        private Form CreateFormAssembly(string TypeOfForm)
        {
			string AssemblyName = "";
			string[] Name = TypeOfForm.Split(CharSpliter);
			if( Name.Length > 0)	AssemblyName = Name[0].ToLower();
			else					AssemblyName = TypeOfForm;
            return (AppDomain.CurrentDomain.CreateInstanceAndUnwrap(AssemblyName, TypeOfForm) as Form);
        }

        /// <summary>
        /// The shared instance used across the application.
        /// </summary>
        public static WindowsManager Manager = new WindowsManager();

        public Form Open(string QualifiedName, bool bAuthorizeDoublon)
        {
            return Open(null, QualifiedName, bAuthorizeDoublon);
        }

        /// <summary>
        /// When duplicates are not allowed and a match exists, the first match is brought to front,
        /// made visible and returned. In that case no new form is created and WindowOpened is not
        /// raised.
        /// </summary>
        public Form Open(Form Parent, string QualifiedName, bool bAuthorizeDoublon)
        {
            if (!bAuthorizeDoublon)
            {
                Form[] winds = Search(QualifiedName);
                if (winds.Length > 0)
                {
                    winds[0].BringToFront();
                    winds[0].Visible = true;
                    return winds[0];
                }
            }

            // On another thread, creation and opening are sent to the main window's thread, and
            // the caller waits for the resulting form.
            if(MainWindow.InvokeRequired)
            {
				return MainWindow.Invoke(new CreateFormAssemblyOpenDelegate(CreateFormTypeOpen), new object[] {QualifiedName, Parent}) as Form;
            }
            

            // From here on this already runs on the UI thread.
            Form Window = CreateFormAssembly(QualifiedName);

            return Open(Parent, Window);
        }

        /// <summary>
        /// Follows the same flow as the name-based overload, but reuses only forms of exactly this
        /// type.
        /// </summary>
        public Form Open(Form Parent, Type WindowType, bool bAuthorizeDoublon)
        {
            if (!bAuthorizeDoublon)
            {
                Form[] winds = Search(WindowType);
                if (winds.Length > 0)
                {
                    winds[0].BringToFront();
                    winds[0].Visible = true;
                    return winds[0];
                }
            }

            if (MainWindow.InvokeRequired)
            {
				return MainWindow.Invoke(new CreateFormTypeOpenDelegate(CreateFormTypeOpen), new object[] {WindowType, Parent}) as Form;
            }
            
            Form Window = CreateFormType(WindowType);

            return Open(Parent, Window);
        }

        /// <summary>
        /// Load fires during Show, so WindowOpened handlers run inside this call, and a veto there
        /// closes the form before it is returned.
        /// </summary>
        public Form Open(Form Parent, Form Window)
        {
            lock (_windows)
            {
                Window.Load +=new EventHandler(Window_Load);
                Window.Closing += new System.ComponentModel.CancelEventHandler(Window_Closing);
                Window.Closed += new EventHandler(Window_Closed);
				// The form enters the list before Show, so a close during Load removes it again.
				_windows.Add(Window);
                // Owning by the main window puts the form in _main_window.OwnedForms, which
                // suspend, resume and close-all walk. Forms with a parent are reached through
                // their owner chain instead.
                if(Parent == null)	{	Window.Owner = _main_window;
										if(Window is VForm)	((VForm)Window).Show();
										else				Window.Show();
									}
                else				{	Window.Owner = Parent;
										// A VForm with an explicit parent is shown through its own
										// ShowOwned rather than Form.Show.
										if(Window is VForm)	((VForm)Window).ShowOwned();
										else				Window.Show();
									}
				return Window;
            }
        }

        /// <summary>
        /// Runs on the main window's thread when called through Invoke. It creates the form by type
        /// and opens it.
        /// </summary>
        private Form CreateFormTypeOpen(Type TypeOfForm, Form Parent)
        {
			Form F = CreateFormType(TypeOfForm);
            return Open(Parent, F);
        }

        /// <summary>
        /// The name-based counterpart, called through Invoke with a CreateFormAssemblyOpenDelegate.
        /// </summary>
        private Form CreateFormTypeOpen(string TypeOfForm, Form Parent)
        {
			Form F = CreateFormAssembly(TypeOfForm);
            return Open(Parent, F);
        }

        /// <summary>
        /// Closing a vetoed form goes through Window_Closing, so WindowClosed handlers run and can
        /// still cancel that close.
        /// </summary>
        void Window_Load(object sender, EventArgs e)
        {
            if (eventWindowOpened != null)
            {
                bool Error = false;
                eventWindowOpened(sender as Form, out Error);
                
                if( Error )
                    (sender as Form).Close();
            }
        }

        void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (eventWindowClosed != null)
            {
                // Because the parameter is out, handlers cannot read this initial value, and
                // e.Cancel ends up as whatever the last handler assigned.
                bool Error = e.Cancel;
                eventWindowClosed(sender as Form, out Error);
                e.Cancel = Error;
            }
        }

        /// <summary>
        /// Clears the owner, drops the form from the list and gives focus back to the main window.
        /// </summary>
        void Window_Closed(object sender, EventArgs e)
        {
            lock (_windows)
            {
                (sender as Form).Owner = null;
                _windows.Remove(sender as Form);
                _main_window.Focus();
            }
        }
        #endregion        
        #region TOOLS


        /// <summary>
        /// The overloads from here on always allow duplicates.
        /// </summary>
        public Form Open(Form Parent, Type WindowType)
        {
            return Open(Parent, WindowType, true);
        }

        public Form Open(Form Parent, string QualifiedName)
        {
            return Open(Parent, QualifiedName, true);
        }

        public Form Open(string QualifiedName)
        {
            return Open(null, QualifiedName, true);
        }
        #endregion

        #region Case of Disconnectiong / Connection
        /// <summary>
        /// Depth-first, so owned forms change before their owner. A VForm not flagged for hiding
        /// keeps its own state, but its owned forms have already been changed. ForceClose is true
        /// while suspended. VFormFlottante is toggled only when its _TabForm._DansBaladeuse is
        /// true, and every other form always is.
        /// </summary>
        private void ChangeActivation(Form Window, bool bActive)
        {
            Form[] Childs = Window.OwnedForms;            
            for(int i = 0; i < Childs.Length; i ++)
            {
                Form SubWindow = Childs[i];
                ChangeActivation(SubWindow, bActive);
            }
            if(Window is VForm)
            {
                if(!((VForm)Window)._MustBeHiddenWhenDisconnect)	return;
                ((VForm)Window).ForceClose = !bActive;
            }
            if(!(Window is ObnoTor.FormFlottante.VFormFlottante))
                Window.Visible = bActive;
            else
            	if(((ObnoTor.FormFlottante.VFormFlottante)Window)._TabForm._DansBaladeuse)
                	Window.Visible = bActive;
        }

        /// <summary>
        /// Hides every form under the main window, recursively. A second call overwrites the stored
        /// key.
        /// </summary>
        public void SuspendAllWindows(string ActivationKey)
        {
            lock (_windows)
            {
                this.ActivationKey = ActivationKey;
                                            
                Form[] Childs = _main_window.OwnedForms;            
                for(int i = 0; i < Childs.Length; i ++)
                {
                    Form Window = Childs[i];
                    ChangeActivation(Window, false);
                }
            }
        }

        /// <summary>
        /// With the stored key empty, nothing happens. A matching key shows the forms again, and
        /// any other key closes the hidden ones. For example, after Suspend("A"), Resume("A")
        /// restores the forms while Resume("B") closes them. The key is cleared in both cases.
        /// </summary>
        public void ResumeAllWindows(string ActivationKey)
        {
            lock (_windows)
            {
                if(this.ActivationKey == "")	return;
                if(this.ActivationKey == ActivationKey)
                {
                    Form[] Childs = _main_window.OwnedForms;            
                    for(int i = 0; i < Childs.Length; i ++)
                    {
                        Form Window = Childs[i];
                        ChangeActivation(Window, true);
                    }
                }
                else {
                    CloseAllDesactivatedWindows();
               }                
                this.ActivationKey = "";
            }            
        }

        /// <summary>
        /// Looks only at forms directly owned by the main window. A VForm not flagged for hiding is
        /// skipped, and a hidden flagged one gets ForceClose before Close. Each Close still passes
        /// through Window_Closing, where WindowClosed handlers may cancel it.
        /// </summary>
        public void CloseAllDesactivatedWindows()
        {
            lock (_windows)
            {
                Form[] Childs = _main_window.OwnedForms;
                for(int i = 0; i < Childs.Length; i ++)
                {
                    Form Window = Childs[i];
                    
                    if(Window is VForm)
                    {
                        if(!((VForm)Window)._MustBeHiddenWhenDisconnect)	continue;				
                        if(!Window.Visible)	((VForm)Window).ForceClose = true;				
                    }
                    if(!Window.Visible)	Window.Close();				
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns the live list's enumerator without the lock. Opening or closing a form through
        /// this manager during a foreach changes the list, which makes the enumerator throw.
        /// </summary>
        public IEnumerator<Form> GetEnumerator()
        {
            return _windows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _windows.GetEnumerator();
        }

    }
}
