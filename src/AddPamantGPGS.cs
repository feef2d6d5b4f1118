/*
 * Message carrying one int id. BinaryWriter turns it into a 4-byte little-endian array, and
 * BinaryReader reads it back.
 */
using System.IO;

public class AddPamantGPGS {

	public int msg_id { get; set; }

	/// <summary>
	/// ToArray is read after the writer, and with it the stream, is closed. MemoryStream still
	/// returns its bytes then.
	/// </summary>
	public byte[] Serialize () {
		byte[] bytesToBeReturned;
		using (MemoryStream ms = new MemoryStream())
		{
			using (BinaryWriter bw = new BinaryWriter(ms))
			{
				bw.Write(msg_id);
			}
			bytesToBeReturned = ms.ToArray();
		}
		return bytesToBeReturned;
	}

	/// <summary>
	/// Reads only the first 4 bytes and ignores any extra. A shorter array makes ReadInt32 throw
	/// EndOfStreamException.
	/// </summary>
	public static AddPamantGPGS Deserialize (byte[] data) {
		AddPamantGPGS returnClass = new AddPamantGPGS();
		
		using (MemoryStream ms = new MemoryStream(data))
		{
			using (BinaryReader br = new BinaryReader(ms))
			{
				returnClass.msg_id = br.ReadInt32();
			}
		}
		return returnClass;		
	}

}
