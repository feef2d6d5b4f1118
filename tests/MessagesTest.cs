/*
 * Round-trips each multiplayer message type through Serialize and Deserialize. It also checks the
 * byte length of the fixed-size ones and shows that data one byte short makes Deserialize throw
 * EndOfStreamException instead of returning a partial message.
 */
using System.IO;
using Xunit;

/// <summary>The multiplayer messages on the wire.</summary>
public class MessagesTest : GameTest
{
	/// <summary>
	/// The range data[..^1] copies all but the last byte, so an n-byte message becomes n - 1 bytes.
	/// </summary>
	static byte[] Short(byte[] data) => data[..^1];

	[Fact]
	public void Messages_Deserialize_what_Serialize_wrote_and_short_data_throws()
	{
		byte[] init = new InitMessage { msg_id = 1, from_host = 2, map_id = 3, veh_id = "excavator" }.Serialize();
		InitMessage i = InitMessage.Deserialize(init);
		Assert.Equal((1, 2, 3, "excavator"), (i.msg_id, i.from_host, i.map_id, i.veh_id));

		byte[] pamant = new AddPamantGPGS { msg_id = 7 }.Serialize();
		Assert.Equal(7, AddPamantGPGS.Deserialize(pamant).msg_id);

		byte[] excavator = new ExcavatorHandlerGPGS { msg_id = 4, base_pivot_y = 90.5, boom_x = -12.25, stick_x = 33, bucket_x = 0.125, particles = 1 }.Serialize();
		ExcavatorHandlerGPGS e = ExcavatorHandlerGPGS.Deserialize(excavator);
		Assert.Equal((4, 90.5, -12.25, 33.0, 0.125, 1), (e.msg_id, e.base_pivot_y, e.boom_x, e.stick_x, e.bucket_x, e.particles));

		byte[] flatbed = new FlatbedHandlerGPGS { msg_id = 5, load = 6 }.Serialize();
		FlatbedHandlerGPGS f = FlatbedHandlerGPGS.Deserialize(flatbed);
		Assert.Equal((5, 6), (f.msg_id, f.load));

		// The sizes fit 4-byte ints and 8-byte doubles: one int for AddPamantGPGS, two for
		// FlatbedHandlerGPGS, and for ExcavatorHandlerGPGS two ints and four doubles, 8 + 32 = 40.
		Assert.Equal((4, 40, 8), (pamant.Length, excavator.Length, flatbed.Length));
		Assert.Throws<EndOfStreamException>(() => InitMessage.Deserialize(Short(init)));
		Assert.Throws<EndOfStreamException>(() => AddPamantGPGS.Deserialize(Short(pamant)));
		Assert.Throws<EndOfStreamException>(() => ExcavatorHandlerGPGS.Deserialize(Short(excavator)));
		Assert.Throws<EndOfStreamException>(() => FlatbedHandlerGPGS.Deserialize(Short(flatbed)));
	}
}
