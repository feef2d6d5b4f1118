using System.IO;

public class CloudSaveMessage
{
	public int xp { get; set; }

	public int coins { get; set; }

	public int level { get; set; }

	public string levels_info { get; set; }

	/// <summary>
	/// Field order is the wire format: three Int32 values, then levels_info with a length prefix.
	/// </summary>
	public byte[] Serialize()
	{
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				binaryWriter.Write(this.xp);
				binaryWriter.Write(this.coins);
				binaryWriter.Write(this.level);
				binaryWriter.Write(this.levels_info);
			}
			return memoryStream.ToArray();
		}
	}
}
