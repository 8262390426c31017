/*
 * Plug-in entry for a web form: passes the form type's full name, the type and the rights to
 * PluginEntry, and keeps a display name, icon name and launch-once flag.
 */
using System;
using LoadResources;
using IOLicence;

namespace PlugIns
{
    public class PluginWebForm : PluginEntry
    {
        public readonly LString WebFormName;
        public readonly string IconName;
        public readonly bool LaunchOneTime = true;
        public PluginWebForm(Type typeOfWForm, LString webFormName, string image, bool launchOneTime = true, params CSTRights[] rights)
            : base(typeOfWForm.FullName, typeOfWForm, rights)
        {
            WebFormName = webFormName;
            IconName = image;
            LaunchOneTime = launchOneTime;
        }
    }
}
