using System;
using System.Collections.Generic;

namespace TemplateRecord.Block
{
    /// <summary>
    /// Déclaration d'une fiche en blocs (FormBlock) : titres de la fiche, étapes de saisie dans
    /// l'ordre (ListBlock), bloc de liste affiché à côté des étapes (BlockListe) et document d'aide.
    /// </summary>
    public class BlockParametre
    {
        /// <summary>Titre de la fiche en création.</summary>
        public string TitreEnCreation = "";
        /// <summary>Titre de la fiche en modification.</summary>
        public string TytreEnModification = "";
        /// <summary>Titre affiché au-dessus des étapes.</summary>
        public string TitreAction = "";
        /// <summary>Etapes de saisie, dans l'ordre des boutons.</summary>
        public readonly List<ParametreIBlock> ListBlock = new List<ParametreIBlock>();
        /// <summary>Bloc de liste : sans Block, la liste par défaut est employée.</summary>
        public ParametreIBlock BlockListe = new ParametreIBlock();
        /// <summary>Document d'aide, sous la forme "ressource, assembly".</summary>
        public string DocumentDAide = "";

        /// <summary>
        /// Une étape : le bloc de saisie, le libellé et l'explication de son bouton, son icône, les
        /// blocs d'option proposés depuis cette étape et, s'il y a lieu, sa propre liste.
        /// </summary>
        public class ParametreIBlock
        {
            public IBlockSaisie Block = null;
            public string TitreBouton = "";
            public string Information = "";
            public string ImageFromIconPack = null;
            public int IconSize = 0;
            /// <summary>L'étape enregistre en une seule fois.</summary>
            public bool OneEng = false;
            public readonly List<ParametreIBlock> OptionBlock = new List<ParametreIBlock>();
            public ParametreIBlock BlockListe = null;

            public ParametreIBlock()
            {
            }

            public ParametreIBlock(IBlockSaisie Block, string TitreBouton, string Information, string ImageFromIconPack, int IconSize, bool OneEng)
            {
                this.Block = Block;
                this.TitreBouton = TitreBouton;
                this.Information = Information;
                this.ImageFromIconPack = ImageFromIconPack;
                this.IconSize = IconSize;
                this.OneEng = OneEng;
            }
        }
    }
}
