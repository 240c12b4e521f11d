/*
 * Declares the members a communication link implements: transmit, response read, frame add,
 * timeout, connection state.
 */
namespace NorviTra.Comm
{
    public interface C_IComm
    {
        void Timeout();
        void ConnLost();
        void DoXmit(byte[] pktTx);
        ushort DoResp(byte[] pktRn, ushort wLenMax);
        void AddFrame(byte[] aIn, ushort wLen);

        bool IsConn();
    }
}
