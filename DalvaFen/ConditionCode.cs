namespace DalvaFen
{
    /// <summary>
    /// Class regroupant les constantes pour les conditions de requetes
    /// </summary>
    public class ConditionCode
    {
         /// <summary>
        /// Retour des conditions pour utilisation dans une requéte et dans les cas des jointures il faut préciser le parametre alias.
        /// </summary>
        /// <param name="alias"></param>
        /// <returns></returns>
        public static string RetourWhereArticle(string alias)
        {
            // The alias is inserted as given and must be a valid table alias. Article records are
            // types 0, 1, 2, 7 and 10, compared as quoted text.
            return string.Format("({0}.type = '{1}' OR {0}.type = '{2}' OR {0}.type = '{3}' OR {0}.type = '{4}' OR {0}.type = '{5}')", alias, 0, 1, 2, 7, 10);
            
        }
        /// <summary>
        /// Retour des conditions pour utilisation dans une requéte
        /// </summary>
        /// <returns></returns>
        public static string RetourWhereArticle()
        {
            // Same type list as the aliased version; keep both in step.
            return string.Format("(type = '{0}' OR type = '{1}' OR type = '{2}' OR type = '{3}' OR type = '{4}')", 0, 1, 2, 7, 10);

        }
        /// <summary>
        /// Retour des conditions pour utilisation dans une requéte et dans les cas des jointures il faut préciser le parametre alias.
        /// </summary>
        /// <param name="alias"></param>
        /// <returns></returns>
        public static string RetourWhereClient(string alias)
        {
            // Client records are types 3, 4 and 8. The whole test is wrapped in brackets so it can
            // be joined with AND.
            return string.Format("({0}.type = '{1}' OR {0}.type = '{2}' OR {0}.type = '{3}')", alias, 3, 4, 8);

        }
        /// <summary>
        /// Retour des conditions pour utilisation dans une requéte
        /// </summary>
        /// <returns></returns>
        public static string RetourWhereClient()
        {
            // Same type list as the aliased version; keep both in step.
            return string.Format("(type = '{0}' OR type = '{1}' OR type = '{2}')", 3, 4, 8);
        }
        /// <summary>
        /// Retour des conditions pour utilisation dans une requéte et dans les cas des jointures il faut préciser le parametre alias.
        /// </summary>
        /// <param name="alias"></param>
        /// <returns></returns>
        public static string RetourWhereBon(string alias)
        {
            // Unlike the article and client filters this OR has no outer brackets, so a caller
            // joining it with AND must add them.
            return string.Format("{0}.type = '{1}' OR {0}.type = '{2}'", alias, 5, 9);
        }
        /// <summary>
        /// Retour des conditions pour utilisation dans une requéte
        /// </summary>
        /// <returns></returns>
        public static string RetourWhereBon()
        {
            // No outer brackets either; wrap it before combining with other conditions.
            return string.Format("type = '{0}' OR type = '{1}'", 5, 9);
        }
        /// <summary>
        /// Retour des conditions pour utilisation dans une requéte et dans les cas des jointures il faut préciser le parametre alias.
        /// </summary>
        /// <param name="alias"></param>
        /// <returns></returns>
        public static string RetourWhereVendeur(string alias)
        {
            // Vendor records are type 6 only.
            return string.Format("{0}.type = '{1}'", alias, 6);
        }
        /// <summary>
        /// Retour des conditions pour utilisation dans une requéte
        /// </summary>
        /// <returns></returns>
        public static string RetourWhereVendeur()
        {
            return string.Format("type = '{0}'", 6);
        }
        /// <summary>
        /// Retour des conditions pour utilisation dans une requéte et dans les cas des jointures il faut préciser le parametre alias.
        /// </summary>
        /// <param name="alias"></param>
        /// <returns></returns>
        public static string RetourWhereCarteInterne(string alias)
        {
            // Internal card records are type 11 only.
            return string.Format("{0}.type = '{1}'", alias, 11);
        }
        /// <summary>
        /// Retour des conditions pour utilisation dans une requéte
        /// </summary>
        /// <returns></returns>
        public static string RetourWhereCarteInterne()
        {
            return string.Format("type = '{0}'", 11);
        }
    }
}
