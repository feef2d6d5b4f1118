/*
 * Packs a setup message into bytes and reads it back, with fields in a fixed binary order.
 */
using System.IO;

public class InitMessage
{
	public int msg_id { get; set; } //消息ID

	public int from_host { get; set; } //是否是服务器端
 
	public int map_id { get; set; } //地图ID
 
	public string veh_id { get; set; } //车辆id

    public byte[] Serialize()
    {
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
            {
                // Field order is msg_id, from_host, map_id, then veh_id as a length-prefixed
                // string. Deserialize must read in this exact order.
                binaryWriter.Write(this.msg_id);
                binaryWriter.Write(this.from_host);
                binaryWriter.Write(this.map_id);
                binaryWriter.Write(this.veh_id);
            }
            // The array is taken after the writer is disposed so its buffered bytes are flushed.
            // ToArray still works on a closed MemoryStream.
            return memoryStream.ToArray();
        }
    }

    public static InitMessage Deserialize(byte[] data)
    {
        InitMessage initMessage = new InitMessage();
        using (MemoryStream memoryStream = new MemoryStream(data))
        {
            using (BinaryReader binaryReader = new BinaryReader(memoryStream))
            {
                // Data shorter than three ints plus a string makes these reads throw
                // EndOfStreamException.
                initMessage.msg_id = binaryReader.ReadInt32();
                initMessage.from_host = binaryReader.ReadInt32();
                initMessage.map_id = binaryReader.ReadInt32();
                initMessage.veh_id = binaryReader.ReadString();
            }
        }
        return initMessage;
    }
}
