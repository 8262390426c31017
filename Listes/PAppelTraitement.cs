/*
 * Declares the list's delegate signatures, among them a processing callback that can replace the
 * selected item by reference, an icon chooser reading a data reader, and a tree formatter
 * returning out arrays.
 */
using System;
using TemplateObjet;
using DesignProgress;
using ObnoTor;

namespace Listes
{
    public delegate void PAppelTraitement(DesignProgress.Traitment Source, TemplateObjet.ProgressStats Stats, ref BListViewItem IndexDeSelection, BListViewItemCollection Items);
    public delegate void PEventAddColonneTaille(object sender, BrowseEventColonnneTaille e);
    
    public delegate void PEventArpreConstructeur(object sender, EventRecord e);
    public delegate int PIcone(ref System.Data.IDataReader Reader);
    public delegate object[] TTreeFormat(object sender, Object[] Champ, out object[] Reftree, out object[] Quarantaine);
    public delegate void PEventDataTotal(object sender, EventDataTotalArgs e);
}
