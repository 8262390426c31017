using System;
using System.Collections.Generic;
using System.Xml;

using TemplateObjet.SerializableRessouces;

using logger;

namespace Filters.Dynamique
{
    /// <summary>
    /// Lecteur d'Xml de paramétrage de filtre dynamique
    /// </summary>
    /// <example>
    /// <ParamDynamiques>
    ///     <ParamDynamique>
    ///         <GroupeId>Liste des cliniques</GroupeId>
    ///         <Id>Liste des cliniques par ville</Id>
    ///         <Nom>Clinique de {0}</Nom>
    ///         <SQLQuerie>SELECT doublon.doublon_service FROM public.doublon :IfNames     WHERE doublon.doublon_ville={0} </SQLQuerie>
    ///         <ParamType>
    ///             <CData>
    ///                 <Nom>select</Nom>
    ///                 <Title>Nom de la ville</Title>
    ///                 <SQLQuerie>SELECT doublon.doublon_ville,doublon.doublon_ville AS DAffichage FROM public.doublon GROUP BY doublon.doublon_ville ORDER BY doublon.doublon_ville;</SQLQuerie>
    ///             </CData>
    ///         </ParamType>
    ///         <IncludeId>4,5,6</IncludeId>
    ///         <ExcludeId>4,5,6</ExcludeId>            
    ///     </ParamDynamique>
    ///</ParamDynamiques>
    /// </example>
    public class FiltreDynamique : LecteurXML<ParamDynamique>
    {
        Dictionary<String, bool> _DicGroupe = new Dictionary<string, bool>();

        public FiltreDynamique()
            : base()
        {
            // Duplicate entries are reported to the log and do not stop the read.
            EvDoublon += new EventHandler(FiltreDynamique_EvDoublon);
        }

        void FiltreDynamique_EvDoublon(object sender, EventArgs e)
        {
            RensarenLogs.logs.AddError(new UEG_Exception(16777350, (sender as ILecteurXML).MessageErr));
        }

        /// <summary>
        /// Enregistrement du groupe
        /// </summary>
        protected override void  AddOK(ParamDynamique Donnee)
        {
            if (!_DicGroupe.ContainsKey(Donnee.GroupeId))
            {
                _DicGroupe.Add(Donnee.GroupeId, true);
            }
        }

        /// <summary>
        /// Test si le groupe donnée existe
        /// </summary>
        /// <param name="GroupeName">Nom du groupe</param>
        /// <returns>Si le grupe existe ou non</returns>
        public bool GetGroupeExiste(String GroupeName)
        {
            return _DicGroupe.ContainsKey(GroupeName);
        }
    }
}
