/*
 * Checks that PackageConverter turns a Message into bytes and back without loss. It covers the
 * name, the error string, and items of int, string, bool and double in order. A second test checks
 * that a reply carrying an error string reads back with that string. NetworkTask treats such a
 * reply as a failure.
 */
using DRARITEC.GameNetwork;
using Xunit;

namespace Patrol.Tests
{
	public class PackageConverterTests
	{
		[Fact]
		public void MessageWithItemsReadsBackTheSame()
		{
			var converter = new PackageConverter();
			var message = new Message("GetState");
			message.Add(42);
			message.Add("player");
			message.Add(true);
			message.Add(1.5);

			var read = (Message)converter.ConvertToPackageFromBytes(converter.ConvertToBytes(message));

			Assert.Equal("GetState", read.MessageName);
			// A message given no error string reads back with an empty one, the value that counts
			// as success.
			Assert.Equal(string.Empty, read.ErrorString);
			Assert.Equal(4, read.Count);
			Assert.Equal(42, read.GetInteger(0));
			Assert.Equal("player", read.GetString(1));
			Assert.True(read.GetBoolean(2));
			Assert.Equal(1.5, read.GetDouble(3));
		}

		[Fact]
		public void ReplyWithErrorStringIsAFailure()
		{
			var converter = new PackageConverter();
			var reply = new Message("GetState") { ErrorString = "no such player" };

			var read = converter.ConvertToPackageFromBytes(converter.ConvertToBytes(reply));

			// NetworkTask counts only an empty error string as success.
			Assert.NotEqual(string.Empty, read.ErrorString);
			Assert.Equal("no such player", read.ErrorString);
		}
	}
}
