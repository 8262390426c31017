namespace DalvaFen
{
    public class OpPrix
    {
        /// <summary>
        /// Retourne le flag à partir des paramètres passé
        /// </summary>
        /// <param name="No_Magasin"></param>
        /// <param name="No_SoldeEntete"></param>
        /// <returns></returns>
        public static int Flag(string No_Magasin, string No_SoldeEntete)
        {
            int flag = 0;
            if (No_Magasin == "%nil%")
            {
                flag += 256;
            }

            if (No_SoldeEntete != "%nil%")
            {
                flag += 1;
            }

            return flag;
        }
    }
}
