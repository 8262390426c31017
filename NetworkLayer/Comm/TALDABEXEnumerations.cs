namespace NetworkLayer.Comm
{
    /// <summary>
    /// Enumeration defining packet types
    /// </summary>
    public enum TALDABEXTypePacket : int
    {
        /// <summary>
        /// Packet is sent by a client (ie. a query)
        /// </summary>
        Query = 0,
        /// <summary>
        /// Packet is sent by a server to notice an information to the client (to the distant endpoint in fact)
        /// </summary>
        Notice = 1,
        /// <summary>
        /// Packet is sent by a server as a response from the client.
        /// </summary>
        Response = 2,
        /// <summary>
        /// Invalid packet, used by exceptions
        /// </summary>
        Invalid = 3,
        /// <summary>
        /// The client request the daemon to change protocol options, or the distant daemon has sent
        /// an utilisator packet by using this feature.
        /// Changing the protocol options will make the client revalidate connection.
        /// </summary>
        ProtocolOptionsChanged = 4
    };

    /// <summary>
    /// Enumeration describing network path on which a packet is supposed to travel
    /// </summary>
    public enum TALDABEXTypeNetPath : int
    {
        [System.ComponentModel.Description("Boucle locale")]
        LoopBack = 0,
        [System.ComponentModel.Description("Réseau local")]
        LAN = 1,
        [System.ComponentModel.Description("Réseaux distants")]
        WAN = 2
    }

    /// <summary>
    /// Enumeration describing when a packet can be GZip compressed or not
    /// </summary>
    public enum TALDABEXZipping : int
    {
        /// <summary>
        /// Packets are never compressed
        /// </summary>
        Never = 0,
        /// <summary>
        /// Packets are always compressed
        /// </summary>
        Always = 1,
        /// <summary>
        /// Packets are compressed when needed (when network path type is not a local one)
        /// </summary>
        Auto = 2
    }

    /// <summary>
    /// Enumeration describing when packets cane be encrypted or not
    /// </summary>
    public enum TALDABEXCrypting : int
    {
        /// <summary>
        /// Packets are never encrypted
        /// </summary>
        Never = 0,
        /// <summary>
        /// Packets are only encrypted when needed (ie. when network path type is not the local one)
        /// </summary>
        IfNetworkUnsure = 1,
        /// <summary>
        /// Packets are always encrypted
        /// </summary>
        Always = 2
    }

    /// <summary>
    /// Enumeration describing which crypting algorythme is used to encrypt or decrypt packets
    /// </summary>
    public enum TALDABEXCryptingMethod : int
    {
        [System.ComponentModel.Description("Aucun")]
        None = 0,
        [System.ComponentModel.Description("DES")]
        DES = 1,
        [System.ComponentModel.Description("3DES")]
        DES3 = 2,
        [System.ComponentModel.Description("AES")]
        AES = 3
    }

    /// <summary>
    /// Describe an utilisator packet properties, can be combined
    /// </summary>
    [System.Flags]
    public enum TALDABEXPacketProperties : int
    {
        /// <summary>
        /// Define a regular packet, nothing has been done with packet, it is not crypted nor gzip-ped
        /// </summary>
        Regular = 0,
        /// <summary>
        /// Define a crypted packet
        /// </summary>
        Crypted = 1,
        /// <summary>
        /// Define a GZipped packet
        /// </summary>
        GZipped = 2,
        /// <summary>
        /// Define a RAW packet (no additionnal options)
        /// </summary>
        Raw = 4
    }

    /// <summary>
    /// Describe status when a daemon process the input packet
    /// </summary>
    public enum TALDABEXDaemonAction
    {
        /// <summary>
        /// No error occurs during the processus
        /// </summary>
        NoError,
        /// <summary>
        /// An unknowed query has been fired on this daemon
        /// </summary>
        UnknowedCmd,
        /// <summary>
        /// An unknowed error has occured while processing the packet
        /// </summary>
        UnknowedErr,
        /// <summary>
        /// The received packet is bad formatted and cause an un-analyzable error
        /// </summary>
        BadFormattedCmd,
        /// <summary>
        /// Arguments sent are bad
        /// </summary>
        BadArgs,
        /// <summary>
        /// Response has got a too latency
        /// </summary>
        TooBadMsgNumber,
        /// <summary>
        /// Packet has loosed somewhere
        /// </summary>
        PacketLoose
    }
}
