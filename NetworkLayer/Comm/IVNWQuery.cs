namespace NetworkLayer.Comm
{
    /// <summary>
    /// Interface used for query identification
    /// </summary>
    public interface IVNWQuery
    {
        /// <summary>
        /// Get Query's name to send across network
        /// </summary>
        /// <returns>Query name</returns>
        string GetQueryCmd();

        /// <summary>
        /// Server-side, validate if the query as good formatted
        /// </summary>
        /// <param name="slot">Socket slot</param>
        /// <param name="ReceivedPacket">Received Packet</param>
        /// <param name="args">Preprocessed arguments and status</param>
        /// <returns>Response if packet is not valid, null if valid</returns>
        TALDABEXPacket ValidateQuery(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket, out object[] args);

        /// <summary>
        /// Server-side, execute the ordered action
        /// </summary>
        /// <param name="slot">Socket slot</param>
        /// <param name="ReceivedPacket">Received packet</param>
        /// <param name="args">Query-dependant arguments, preprocessed by ValidateQuery</param>
        /// <returns>Response</returns>
        TALDABEXPacket ExecuteQuery(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket, object[] args);
    }
}
