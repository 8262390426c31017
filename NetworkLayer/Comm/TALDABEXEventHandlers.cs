namespace NetworkLayer.Comm
{
    /// <summary>
    /// Event used when a Network Notice is sent to the client
    /// </summary>
    /// <param name="Source">Source Client</param>
    /// <param name="Notice">Notice</param>
    /// <param name="NoticeMsg">Notice Message</param>
    /// <returns>true if notice is treated</returns>
    public delegate bool NetworkNoticeHandler(TALDABEXClient Source, string Notice, string NoticeMsg);

    /// <summary>
    /// Daemon fonction event
    /// </summary>
    /// <param name="Daemon">Source of query in network mode</param>
    public delegate void DaemonStdEventHandler(TALDABEXDaemon Daemon);

    /// <summary>
    /// Daemon listen event
    /// </summary>
    /// <param name="Daemon">Source of query in network mode</param>
    /// <param name="bCancel">Ability to drop event</param>
    /// <param name="IpListen">Ip used to listen</param>
    /// <param name="Port">Port used to listen</param>
    public delegate void DaemonStartEventHandler(TALDABEXDaemon Daemon, ref bool bCancel, out System.Net.IPAddress[] IpListen, out short Port);

    /// <summary>
    /// Daemon stop listen event
    /// </summary>
    /// <param name="Daemon">Source of query in network mode</param>
    /// <param name="bCancel">Ability to drop event</param>
    public delegate void DaemonStopEventHandler(TALDABEXDaemon Daemon, ref bool bCancel);

    /// <summary>
    /// Attachment to incomming socket event
    /// </summary>
    /// <param name="Daemon">Source of query in network mode</param>
    /// <param name="Slot">Concerned slot</param>
    public delegate void AttachmentSlotEventHandler(TALDABEXDaemon Daemon, TALDABEXSlot Slot);

    /// <summary>
    /// Create context
    /// </summary>
    /// <param name="Daemon">Source of query</param>
    /// <param name="Context">Context object</param>
    public delegate void CreateContextEventHandler(TALDABEXDaemon Daemon, out object Context);

    /// <summary>
    /// Query event
    /// </summary>
    /// <param name="Daemon">Source of query in network mode</param>
    /// <param name="Slot">Concerned client slot</param>
    /// <param name="SourcePacket">Source packet causing this event</param>
    /// <param name="Action">Daemon action while triggering this event</param>
    /// <param name="PacketToReturn">Packet to return during event processing</param>
    public delegate void AskPacketEventHandler(TALDABEXDaemon Daemon, TALDABEXSlot Slot, TALDABEXPacket SourcePacket, TALDABEXDaemonAction Action, out TALDABEXPacket PacketToReturn);
}
