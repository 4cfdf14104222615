/*
 * Reads and writes the pipe's length-prefixed messages with a BinaryReader or BinaryWriter: two
 * int32 header fields, size then type, followed by the payload bytes. The type picks the payload
 * form: hello carries a four-byte int32, string carries UTF-8 text. Writing rebuilds the header
 * from the encoded payload.
 */
using System;
using System.IO;
using System.Text;

namespace ZenroRio.Api.Chromium
{
    internal static class ChromiumMessageExtensions
    {
        public static IChromiumMessage ReadChromiumMessage(this BinaryReader reader)
        {
            var header = new ChromiumMessageHeader { PayloadSize = reader.ReadInt32(), MessageType = reader.ReadInt32() };
            byte[] payload = reader.ReadBytes(header.PayloadSize);
            // ReadBytes returns fewer bytes when the stream ends early, so a truncated message
            // becomes EndOfStreamException instead of being parsed.
            if (payload.Length < header.PayloadSize)
            {
                throw new EndOfStreamException();
            }

            switch (header.MessageType)
            {
                case ChromiumMessageHeader.HelloMessageType:
                    return new ChromiumHelloMessage { Header = header, Payload = BitConverter.ToInt32(payload, 0) };
                case ChromiumMessageHeader.StringMessageType:
                    return new ChromiumStringMessage { Header = header, Payload = Encoding.UTF8.GetString(payload) };
                default:
                    throw new InvalidDataException("Unknown pipe message type " + header.MessageType);
            }
        }

        public static void Write(this BinaryWriter writer, IChromiumMessage message)
        {
            // Any message that is not a hello is encoded as a string, so its Payload must be a
            // string.
            byte[] payload = message is ChromiumHelloMessage
                ? BitConverter.GetBytes((int)message.Payload)
                : Encoding.UTF8.GetBytes((string)message.Payload);
            // Any header already set on the message is replaced, so size and type always match the
            // bytes written.
            message.Header = new ChromiumMessageHeader
            {
                PayloadSize = payload.Length,
                MessageType = message is ChromiumHelloMessage ? ChromiumMessageHeader.HelloMessageType : ChromiumMessageHeader.StringMessageType
            };

            writer.Write(message.Header.PayloadSize);
            writer.Write(message.Header.MessageType);
            writer.Write(payload);
        }
    }
}
