/*
 * Shared application-wide values: the local user key, a static ParamsSet, two tunable integers and
 * a theme-change event that AppliquerTheme raises. DesignMode works out once whether the code runs
 * inside the Visual Studio designer and caches the answer.
 */
using System;
using System.Diagnostics;
using TemplateObjet;
using TemplateObjet.ParamsControl;

namespace Parametre
{
	public class Params
	{
        public const string UserLocal = "localuser-none";
        public static ParamsSet Set = new ParamsSet();
        private static bool _DesignMode = true;
        private static bool _Calcul = false;
        /// <summary>
        /// Computed on first read, then cached through _Calcul. True only when the process is named
        /// devenv and no debugger is attached; an app run normally or under a debugger yields
        /// false.
        /// </summary>
        public static bool DesignMode
        {
            get
            {
                if (!_Calcul)
                {
                    String proc = Process.GetCurrentProcess().ProcessName;
                    if (proc != "devenv" || Debugger.IsAttached)
                    {
                        _DesignMode = false;
                    }
                    else
                    {
                        _DesignMode = true;
                    }
                    _Calcul = true;
                }
                return _DesignMode;
            }
        }

        public static int NombreRecent = 5;
        public static int Distance = 4;

        #region static ModificationTheme
        public static event EventHandler ModificationTheme;
        #endregion

        #region static AppliquerTheme
        /// <summary>
        /// Raises ModificationTheme with a dummy sender; does nothing without subscribers.
        /// </summary>
        public static void AppliquerTheme()
        {
            if (ModificationTheme != null) ModificationTheme(new object(), EventArgs.Empty);
        }
        #endregion

    }

}
