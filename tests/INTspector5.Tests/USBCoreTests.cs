/*
 * Checks that ToGuid turns both a four-character and an eight-character hex id into the same full
 * Guid, and that it throws FormatException for a three-character id.
 */
using USB.Core;
using Xunit;

namespace INTspector5.Tests
{
    public class USBCoreTests
    {
        [Fact]
        public void ToGuid_ExpandsShortIdsAndRefusesOtherLengths()
        {
            Assert.Equal(new Guid("0000180a-0000-1000-8000-00805f9b34fb"), "180a".ToGuid());
            Assert.Equal(new Guid("0000180a-0000-1000-8000-00805f9b34fb"), "0000180a".ToGuid());
            Assert.Throws<FormatException>(() => "180".ToGuid());
        }
    }
}
