/*
 * Builds the update of a web-site template row, lower-casing the domain name and path while the
 * label keeps its case, so a null domain or path throws on ToLower.
 */
using DalvaFen;
using LoadResources;
using RepGestionBase.Replication;
using Parametre;
using logger;
using IOLicence;
using System;


namespace GestionBase
{
    public partial class Update 
    {
    
        public static InstructionUpdate Template(string libelle, string domain, string path, string no_si_template)
        {
            return new InstructionUpdate("si_template", new Field[] {  new Field("libelle",libelle),
                                                                        new Field("domain_name",domain.ToLower()), new Field("path",path.ToLower())}, no_si_template);
        }
    }
}
