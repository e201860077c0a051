/*
 * Tests MessageWriter, MessageParser and MessageGenerator on encoded PDUs. The tests cover parsing
 * across split reads, rejecting a bad sync byte, the round trip of notifications and responses,
 * and how the generator packs queued PDUs into messages and packets under size limits.
 */
using ZalvaLix.AES70;
using ZalvaLix.AES70.Controller;
using Xunit;

public class MessageTests
{
    /// <summary>
    /// Builds a command to target 4096, method 4.2, with one parameter of the given byte count, so
    /// sizes can be set exactly.
    /// </summary>
    static CommandRrq Command(uint handle, int parameterBytes) =>
        new CommandRrq(handle, 4096, new OcaMethodID(4, 2), new Parameters(1, new byte[parameterBytes]));

    [Fact]
    public void ParserWaitsForAMessageSplitAcrossTwoReads()
    {
        var message = MessageWriter.EncodeMessage(new PDUType[] { Command(7, 4), Command(8, 0) });
        var parser = new MessageParser();
        // Feeds only the first 12 bytes, which is less than the first message.
        parser.Feed(message[..12], 12);
        // An incomplete message yields null rather than an error.
        Assert.Null(parser.Parse());
        // Parse with new bytes appends them to what was buffered and decodes both commands.
        var pdus = parser.Parse(message[12..]);
        Assert.Equal(2, pdus.Length);
        var first = Assert.IsType<CommandRrq>(pdus[0]);
        Assert.Equal((7u, 4096u, new OcaMethodID(4, 2), (byte)1, 4), (first.handle, first.target, first.method, first.parameters.count, first.parameters.data.Length));
        Assert.Equal(8u, ((CommandRrq)pdus[1]).handle);
        // Nothing is left buffered once both PDUs are consumed.
        Assert.Equal(0u, parser.GetLength());
    }

    [Fact]
    public void ParserRejectsABadSyncByte()
    {
        var message = MessageWriter.EncodeMessage(new PDUType[] { new Keepalive(1, false) });
        // Overwrites the leading sync byte with a different value.
        message[0] = 0x3A;
        Assert.Throws<ProtocolError>(() => new MessageParser().Parse(message));
    }

    [Fact]
    public void ResponsesAndNotificationsRoundTrip()
    {
        var ev = new OcaEvent(10000, new OcaEventID(1, 1));
        var message = MessageWriter.EncodeMessage(new PDUType[] {
            new Notification(10000, new OcaMethodID(2, 3), new byte[] { 1, 2 }, ev, new Parameters(3, new byte[] { 5, 6, 7 })) });
        var notification = Assert.IsType<Notification>(new MessageParser().Parse(message)[0]);
        Assert.Equal(ev, notification.Event);
        Assert.Equal(new byte[] { 5, 6, 7 }, notification.parameters.data);

        message = MessageWriter.EncodeMessage(new PDUType[] { new Response(3, OcaStatus.ParameterOutOfRange, new Parameters(1, new byte[] { 4 })) });
        var response = Assert.IsType<Response>(new MessageParser().Parse(message)[0]);
        Assert.Equal((3u, OcaStatus.ParameterOutOfRange, (byte)1), (response.handle, response.status, response.parameters.count));
    }

    [Fact]
    public void GeneratorPacksPdusWithinTheMessageAndPacketLimits()
    {
        var generator = new MessageGenerator();
        for (uint i = 0; i < 5; i++)
            generator.Add(Command(i, 13)); // 30 bytes each
        generator.Add(new Keepalive(1, false));

        // Messages of at most 70 bytes (10 header + two commands), packets of at most 150 bytes.
        var packet = generator.Generate(70, 150);
        // Two 70-byte messages make 140; a third would exceed the 150-byte packet limit.
        Assert.Equal(70 + 70, packet.Length);
        var parser = new MessageParser();
        parser.Feed(packet);
        // Each of the two messages carries two commands.
        Assert.Equal(2, parser.Parse().Length);
        Assert.Equal(2, parser.Parse().Length);
        Assert.Null(parser.Parse());

        packet = generator.Generate(70, 150);
        parser = new MessageParser();
        parser.Feed(packet);
        // The second packet starts with command 4, the last one left.
        Assert.Equal(4u, ((CommandRrq)parser.Parse()[0]).handle);
        // The keepalive comes in a message of its own after that command.
        Assert.IsType<Keepalive>(Assert.Single(parser.Parse()));
        // With nothing queued, Generate returns null.
        Assert.Null(generator.Generate(70, 150));
    }
}
