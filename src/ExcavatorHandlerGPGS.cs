/*
 * Packs one excavator pose message into a 40-byte binary record and unpacks it again. The record
 * holds an int msg_id, four double joint angles and an int particles value, written little-endian
 * by BinaryWriter.
 */
using UnityEngine;
using System.IO;

public class ExcavatorHandlerGPGS
{
    public ExcavatorHandlerGPGS()
    {
    }
    // 4
    public int msg_id { get; set; }
    // 8
    public double base_pivot_y { get; set; }
    // 8
    public double boom_x { get; set; }
    // 8
    public double stick_x { get; set; }
    // 8
    public double bucket_x { get; set; }
    // 4
    public int particles { get; set; }

    /// <summary>
    /// Fields are written in declaration order; Deserialize must read them back with exactly this
    /// order and these types.
    /// </summary>
    public byte[] Serialize()
    {
        // 40
        // allocate the byte array to hold the data
        byte[] m_byte;
        using (MemoryStream m = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(m))
            {
                writer.Write(msg_id);
                writer.Write(base_pivot_y);
                writer.Write(boom_x);
                writer.Write(stick_x);
                writer.Write(bucket_x);
                writer.Write(particles);
            }
            m_byte = m.ToArray();
        }
        return m_byte;
    }
    /// <summary>
    /// A buffer shorter than 40 bytes makes BinaryReader throw EndOfStreamException; extra trailing
    /// bytes are ignored.
    /// </summary>
    public static ExcavatorHandlerGPGS Deserialize(byte[] data)
    {
        ExcavatorHandlerGPGS result = new ExcavatorHandlerGPGS();
        using (MemoryStream m = new MemoryStream(data))
        {
            using (BinaryReader reader = new BinaryReader(m))
            {
                result.msg_id = reader.ReadInt32();
                result.base_pivot_y = reader.ReadDouble();
                result.boom_x = reader.ReadDouble();
                result.stick_x = reader.ReadDouble();
                result.bucket_x = reader.ReadDouble();
                result.particles = reader.ReadInt32();
            }
        }
        return result;
    }
}
