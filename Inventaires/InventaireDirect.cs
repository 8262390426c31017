/*
 * Runs a Preparation only when Param's first element is PI_NOINIT, using the second element as its
 * context, then raises EvPlugIn for any subscribers.
 */
using System;
using Filters;
using norteRo.Utilitaire.Inventaires;
using PlugIns;


namespace Inventaires
{
	internal class InventaireDirect : PlugIns.IPluggable
	{
		public void RunPlug(PlugIns.PluginEntry Options, object Param)
		{
			object[] PluginParam = (object[])Param;
			// Any other first element returns early, so nothing is shown and EvPlugIn is not
			// raised.
			if ((PluginSelectList.TypeParam)PluginParam[0] != PluginSelectList.TypeParam.PI_NOINIT) return;
			Preparation l_Prepare = new Preparation();
			l_Prepare.SetContext(PluginParam[1]);
			l_Prepare.ShowOwned();

			if(EvPlugIn != null) EvPlugIn(this, System.EventArgs.Empty);
		}
		public event EventHandler EvPlugIn = null;
	}
}
