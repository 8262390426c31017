// Modèle des formules compilées par DynamicMathFormula.CreateDynamicMathFormula :
// __0__ est le numéro de la formule, __1__ son expression, où var[i] est la i-ème valeur passée.
// Sans avertissements : GetAssembly refuse tout message du compilateur (« nombre[2] == null » en donne un).
#pragma warning disable
using System;

namespace DynamicCodes
{
    public class Formule__0__ : DynamicMathFormula
    {
        public override object Evaluate(IDynamicCaller Caller, params object[] var)
        {
            return __1__;
        }
    }
}
