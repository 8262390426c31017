using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

using TemplateObjet;
using LoadResources;

using Port.OpenPort;
using Port.Params;

namespace Port
{
    /// <summary>
    /// Interface port
    /// </summary>
    public interface IPort
    {
        /// <summary>
        /// appel de cette methode avant le Open.
        /// </summary>
        void InitPort(TOptionPort OptionPort);

        /// <summary>
        /// Ouverture port
        /// </summary>
        void Open();

        /// <summary>
        /// Fermeture port
        /// </summary>
        void Close();

        /// <summary>
        /// retourne l'etat du port
        /// </summary>
        /// <returns>vrai si le port est opened</returns>
        bool IsOpen { get; }

        /// <summary>
        /// Délécrage d'un événement qui s'active à chaque
        /// une broche du port change d'état.
        /// </summary>
        event EventHandler<PinChangedEventArgs> PinChangedEventHandler;

        /// <summary>
        /// Délécrage d'un événement qui s'active lorsque une erreur
        /// se cré sur le port (lpt ou com).
        /// </summary>
        event EventHandler<ErreurPortEventArgs> ErreurPortEventHandler;

        /// <summary>
        /// Délécrage d'un événement qui s'active lorsque des 
        /// caractères sont disponible dans la mémoire tampon.
        /// </summary>
        event EventHandler<DataReceivedPortEventArgs> DataReceivedPortEventHandler;

        // ecriture d'un caractere
        void Write(Byte donnee);

        // ecriture d'un caractere
        void Write(Char donnee);

        // ecriture de string
        void Write(string donnee);

        // ecriture de tableau de byte
        void Write(Byte[] donnee);

        // ecriture de tableau de Char
        void Write(Char[] donnee);

        // ecriture de string terminee par \n
        void WriteLine(string donnee);

        // lecture d'un caractere dans le buffer
        Byte ReadByte();

        // lecture d'un caractere dans le buffer
        Char ReadChar();

        // lecture de string terminer par \n
        string ReadLine();

        // lecture du buffer existant
        string ReadExisting();

        /// <summary>
        /// Lit tous les octets du disponible dans la mémoire tampon et les décode à l'aide
        /// du code spécifié dans la propriété Encoding.
        /// </summary>
        string ReadTo(string donnee);

        // lecture buffer de char
        int Read(Byte[] buffer, int offset, int count);

        // lecture buffer de char
        int Read(Char[] buffer, int offset, int count);

        // vidage du buffer d'envoi
        void Flush();

        // Pour le buffer de reponse
        int ReceivedBytesThreshold();

        // Contrôle des écritures
        bool ControlWrite();

        // Délai de latence lecture
        void Timeout(int value);
    }

    /// <summary>
    /// Interface d'edition : C'est cette classe qui doit être implementé pour qu'une classe soit capable d'imprimer sur
    /// une imprimante externe
    /// </summary>
    public interface IEditPort
    {
        /// <summary>
        /// Source de donnee pour le port
        /// </summary>
        ProgressTraitment Source { get; set; }

        /// <summary>
        /// Implementation de l'interface IPort
        /// </summary>
        IPort Port { get; set; }

        /// <summary>
        /// Méthode à implementer pour concrétiser
        /// </summary>
        /// <param name="donnees">Donnee du client</param>
        void Print(ProgressTraitment Traitment, params object[] donnees);
    }

    #region Enumérations
    /// <summary>
    /// Type de saisie sur port
    /// </summary>
    public enum TypeSaisie
    {
        /// <summary>
        /// The order of the members sets their numeric values. Inserting a member in the middle
        /// changes any values that were stored as numbers.
        /// </summary>
        Inventaire,
        Transfert,
        Livraison,
        RetourFournisseur,
        ChangementPrix
    }

    /// <summary>
    /// Pour les états personnalisés
    /// </summary>
    public enum TypeDePort
    {
        /// <summary>
        /// The OptionAttribut on each member names the option class for that port type. A new
        /// member therefore needs both attributes.
        /// </summary>
        [System.ComponentModel.Description("Aucune interface physique")]
        [TemplateObjet.OptionAttribut(typeof(Port.TOptionPort))]
        Aucun,
        [System.ComponentModel.Description("Port série ou Rs232")]
        [TemplateObjet.OptionAttribut(typeof(Port.TOptionRS232))]
        RS232,
        [System.ComponentModel.Description("Port parallèle, LPT ou ECP")]
        [TemplateObjet.OptionAttribut(typeof(Port.TOptionLPT))]
        LPT,
        [System.ComponentModel.Description("Port USB")]
        [TemplateObjet.OptionAttribut(typeof(Port.TOptionUSB))]
        USB
    }

    /// <summary>
    /// Each name is paired with the display text in its Description attribute. TOptionUSB returns
    /// Usb.
    /// </summary>
    public enum TypePortParam
    {
        [System.ComponentModel.Description("RS232")]
        rs232,
        [System.ComponentModel.Description("LPT")]
        Lpt,
        [System.ComponentModel.Description("USB")]
        Usb
    }
    #endregion
}

namespace Port.Params
{
    /// <summary>
    /// The values are given explicitly, so they stay stable if members are reordered. New members
    /// need new, unused numbers.
    /// </summary>
    public enum ModesAffichageCritere : int
    {
        [System.ComponentModel.Description("Pas d'information de déclinaison")]
        Aucun = 0,
        [System.ComponentModel.Description("Libellé critère")]
        LibelleCritere = 1,
        [System.ComponentModel.Description("Déclinaisons")]
        LibellesDesNiveaux = 2,
        [System.ComponentModel.Description("Libellé si existant, sinon déclinaisons")]
        LibCritOuNiveaux = 3,
        [System.ComponentModel.Description("Libellé et déclinaisons")]
        LesDeux = 4,
    }

    /// <summary>
    /// The values are explicit, as in the display modes above.
    /// </summary>
    public enum ModesTriAffichageCritere : int
    {
        [System.ComponentModel.Description("Tri par code modele")]
        CodeModele = 0,
        [System.ComponentModel.Description("Tri par marque")]
        Marque = 1,
        [System.ComponentModel.Description("Tri par sous-famille")]
        SousFamille = 2
    }
}
