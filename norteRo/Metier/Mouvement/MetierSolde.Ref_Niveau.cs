using RepMetier;
using DalvaFen;

namespace norteRo.Metier.Mouvement
{
    public partial class MetierSolde
    {
        /// <summary>
        /// Niveau X (1 à 4) d'une déclinaison, lu avec elle (comme le Ref_Niveau de MetierMvt,
        /// en lecture seule comme les autres tables lues par MetierSolde).
        /// </summary>
        private partial class Ref_Niveau
        {
            public Ref_Niveau(int X)
                : base("niveau" + X)
            {
                _X = X;
                this.TypeRW = DalvaFen.TypeRW.Lecture;
                EvConstruction += (sender, e) =>
                {
                    e.Parent.Comportement.ForceAll(TypeRW.Lecture);
                    e.Parent.Comportement.Force(TypeRW.Lecture, "no_niveau" + X, "libelle");
                };
            }
        }
    }
}
