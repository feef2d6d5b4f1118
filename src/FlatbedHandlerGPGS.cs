/*
 * Serializes a flatbed message as two little-endian ints, msg_id then load, 8 bytes in all, and
 * reads it back in the same order.
 */
using UnityEngine;
using System.IO;

public class FlatbedHandlerGPGS
{
    public FlatbedHandlerGPGS()
    {
    }
    // 4
    public int msg_id { get; set; }
    // 4
    public int load { get; set; }

    /// <summary>
    /// The write order defines the byte layout that Deserialize expects.
    /// </summary>
    public byte[] Serialize()
    {
        // 8
        // allocate the byte array to hold the data
        byte[] m_byte;
        using (MemoryStream m = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(m))
            {
                writer.Write(msg_id);
                writer.Write(load);
            }
            m_byte = m.ToArray();
        }
        return m_byte;
    }
    /// <summary>
    /// Throws EndOfStreamException if data holds fewer than 8 bytes; any extra bytes are ignored.
    /// </summary>
    public static FlatbedHandlerGPGS Deserialize(byte[] data)
    {
        FlatbedHandlerGPGS result = new FlatbedHandlerGPGS();
        using (MemoryStream m = new MemoryStream(data))
        {
            using (BinaryReader reader = new BinaryReader(m))
            {
                result.msg_id = reader.ReadInt32();
                result.load = reader.ReadInt32();
            }
        }
        return result;
    }
}
