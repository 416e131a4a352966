/*
 * Checks the binary wire format of the network messages by round-tripping each payload type. Every
 * frame is a two-byte MessageType header followed directly by the payload's own bytes. The Frame
 * helper serializes a message, reads the type back through MessageFactory, decodes it into a fresh
 * BinaryMessage, and checks that decoding consumed exactly all the bytes. Strings travel as a
 * four-byte UTF-8 byte count and then the UTF-8 bytes. Input that is too short or badly formed
 * must throw: reading a payload past the end gives InvalidOperationException, while a short header
 * or bad string data gives ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Daltavio.VRWeb.NetworkMessages;
using UnityEngine;
using Xunit;
using Quaternion = Daltavio.VRWeb.NetworkMessages.Quaternion;
using Vector3 = Daltavio.VRWeb.NetworkMessages.Vector3;

namespace DaltavioVRWeb.Tests
{
    public class NetworkMessagesTests
    {
        /// <summary>
        /// Frames the payload, reads the type back from the raw bytes, and decodes the whole frame.
        /// </summary>
        private static T Frame<T>(MessageType type, T payload) where T : BinaryData, new()
        {
            byte[] bytes = new BinaryMessage<T>(type, payload).Serialize();
            Assert.Equal(type, MessageFactory.GetMessageTypeFromBytes(bytes));

            // The placeholder type cast from -1 is replaced by the header on decode. The assert
            // that follows therefore shows the type came from the bytes, not from the constructor.
            BinaryMessage<T> decoded = new BinaryMessage<T>((MessageType)(-1), new T());
            int offset = 0;
            decoded.Deserialize(bytes, ref offset);
            Assert.Equal(type, decoded.MessageType);
            // The offset must land exactly on the end of the frame, so a payload that reads too
            // few or too many bytes fails here even if its fields look right.
            Assert.Equal(bytes.Length, offset);
            return decoded.MessagePayload;
        }

        [Fact]
        public void FrameIsTypeHeaderThenPayloadAndFillsTheGivenPayload()
        {
            UserDisconnectMessage payload = new UserDisconnectMessage { Guid = "u-1" };
            byte[] bytes = new BinaryMessage<UserDisconnectMessage>(MessageType.UserDisconnect, payload).Serialize();

            // There is no length prefix for the payload. The frame is just BitConverter's two
            // bytes of the short type (platform byte order), then the payload's Serialize output
            // verbatim.
            Assert.Equal(BitConverter.GetBytes((short)MessageType.UserDisconnect).Concat(payload.Serialize()), bytes);

            UserDisconnectMessage target = new UserDisconnectMessage();
            // The decoder is built with the wrong type and an empty target object. Deserialize
            // fills that same object in place (Assert.Same) and overwrites the type from the
            // header.
            BinaryMessage<UserDisconnectMessage> decoded = new BinaryMessage<UserDisconnectMessage>(MessageType.Error, target);
            int offset = 0;
            decoded.Deserialize(bytes, ref offset);
            Assert.Same(target, decoded.MessagePayload);
            Assert.Equal("u-1", target.Guid);
            Assert.Equal(MessageType.UserDisconnect, decoded.MessageType);
        }

        [Fact]
        public void MessageTypeNeedsTwoBytes()
        {
            // One byte is shorter than the two-byte type header. This short header throws
            // ArgumentException, not the InvalidOperationException that payload reads give.
            Assert.Throws<ArgumentException>(() => MessageFactory.GetMessageTypeFromBytes(new byte[] { 3 }));
        }

        [Fact]
        public void ReadingPastTheEndThrows()
        {
            int offset = 0;
            // Eight bytes are not enough for a Vector3 payload, so the read runs past the end and
            // must throw rather than return a partial vector.
            Assert.Throws<InvalidOperationException>(() => new Vector3().Deserialize(new byte[8], ref offset));
        }

        [Fact]
        public void StringsAreByteCountThenUtf8()
        {
            byte[] bytes = StringByteConversion.StringToBytes("aé€");

            // The prefix counts UTF-8 bytes, not characters. Here a is 1 byte, é is 2 and € is 3,
            // so the prefix is 6u, a four-byte unsigned count, even though the string has 3
            // characters.
            Assert.Equal(BitConverter.GetBytes(6u).Concat(Encoding.UTF8.GetBytes("aé€")), bytes);
            int offset = 0;
            Assert.Equal("aé€", StringByteConversion.ReadStringFromBytes(bytes, ref offset));
            Assert.Equal(bytes.Length, offset);
        }

        /// <summary>
        /// The cases, in order: only two bytes where the four-byte length is needed; a length of 5
        /// with only 2 bytes after it; a lone 0x80 continuation byte, which is invalid UTF-8; and a
        /// length of 1 that keeps only the 0xC3 lead byte of a two-byte sequence, leaving it
        /// incomplete.
        /// </summary>
        [Theory]
        [InlineData(new byte[] { 1, 0 })]
        [InlineData(new byte[] { 5, 0, 0, 0, 0x61, 0x62 })]
        [InlineData(new byte[] { 1, 0, 0, 0, 0x80 })]
        [InlineData(new byte[] { 1, 0, 0, 0, 0xC3, 0xA9 })]
        public void ShortOrInvalidStringDataThrows(byte[] data)
        {
            int offset = 0;
            Assert.Throws<ArgumentException>(() => StringByteConversion.ReadStringFromBytes(data, ref offset));
        }

        [Fact]
        public void RuntimeServerLookupAndErrorsRoundTrip()
        {
            // A RuntimeServerRequest has an empty payload, so its whole frame is just the 2-byte
            // type header.
            Assert.Equal(2, new BinaryMessage<RuntimeServerRequest>(MessageType.RuntimeServerRequest, new RuntimeServerRequest()).Serialize().Length);
            Frame(MessageType.RuntimeServerRequest, new RuntimeServerRequest());
            Assert.Equal("ws://runtime/7", Frame(MessageType.RuntimeServerRequestResponse, new RuntimeServerRequestResponse { Url = "ws://runtime/7" }).Url);
            Assert.Equal("no runtime", Frame(MessageType.Error, new Error { ErrorMessage = "no runtime" }).ErrorMessage);
        }

        [Fact]
        public void JoiningAndLeavingRoundTrip()
        {
            UserJoinMessage join = Frame(MessageType.UserJoin, new UserJoinMessage
            {
                Guid = "u-1", StartPosition = new Vector3(1f, 2f, 3f), AvatarLink = "a.glb", AvatarModel = "robot", IsTransferred = true
            });
            // The tuple compares several decoded fields in one assert. Only Y of StartPosition is
            // checked.
            Assert.Equal(("u-1", 2f, "a.glb", "robot", true), (join.Guid, join.StartPosition.Y, join.AvatarLink, join.AvatarModel, join.IsTransferred));

            UserJoinedMessage joined = new UserJoinedMessage();
            joined.UsersData.Add(new UserData { Guid = "u-1", AvatarLink = "a.glb", AvatarModel = "robot", IsVrMessage = true, LastMessage = new byte[] { 1, 2, 3 } });
            // The second user has an empty LastMessage and a false IsVrMessage. This checks that
            // zero-length byte arrays and false flags survive, and that list order is kept.
            joined.UsersData.Add(new UserData { Guid = "u-2", AvatarLink = "b.glb", AvatarModel = "cat", IsVrMessage = false, LastMessage = new byte[0] });
            List<UserData> users = Frame(MessageType.UserJoined, joined).UsersData;
            Assert.Equal(new[] { "u-1", "u-2" }, users.Select(user => user.Guid));
            Assert.Equal(new[] { true, false }, users.Select(user => user.IsVrMessage));
            Assert.Equal(new byte[] { 1, 2, 3 }, users[0].LastMessage);
            Assert.Equal("cat", users[1].AvatarModel);

            UserChangeAvatarMessage change = Frame(MessageType.UserChangeAvatar, new UserChangeAvatarMessage { Guid = "u-2", AvatarLink = "c.glb", AvatarModel = "dog" });
            Assert.Equal(("u-2", "c.glb", "dog"), (change.Guid, change.AvatarLink, change.AvatarModel));

            Assert.Equal("u-2", Frame(MessageType.UserDisconnect, new UserDisconnectMessage { Guid = "u-2" }).Guid);
        }

        [Fact]
        public void UserDataWhoseLastMessageRunsPastTheEndThrows()
        {
            byte[] bytes = new UserData { Guid = "u", AvatarLink = "l", AvatarModel = "m", LastMessage = new byte[] { 1, 2, 3 } }.Serialize();
            int offset = 0;
            // Dropping the last byte leaves the UserData one byte short. Decoding must throw
            // InvalidOperationException instead of returning truncated data.
            Assert.Throws<InvalidOperationException>(() => new UserData().Deserialize(bytes.Take(bytes.Length - 1).ToArray(), ref offset));
        }

        [Fact]
        public void PoseUpdatesCarryUnityValues()
        {
            UnityEngine.Vector3 head = new UnityEngine.Vector3(0.5f, 1.7f, -2f);
            UnityEngine.Quaternion turn = UnityEngine.Quaternion.Euler(0f, 90f, 0f);
            // Each body part gets a distinct X (1, 3, 4, 5, 6). The assert below can then tell
            // whether any two poses were swapped in the wire order.
            UserTransform Pose(float x) => new UserTransform(new UnityEngine.Vector3(x, 0f, 0f), UnityEngine.Quaternion.identity);
            UserVrUpdateMessage vr = Frame(MessageType.UserVrUpdate, new UserVrUpdateMessage
            {
                Guid = "u-1", Transform = Pose(1f), HeadTransform = new UserTransform(head, turn), LeftFeetTransform = Pose(3f),
                RightFeetTransform = Pose(4f), LeftHandTransform = Pose(5f), RightHandTransform = Pose(6f)
            });
            // Converting back to Unity types must give values equal to the originals, both for the
            // position and for the 90-degree yaw rotation.
            Assert.Equal(head, vr.HeadTransform.Position.GetUnityVector());
            Assert.Equal(turn, vr.HeadTransform.Rotation.GetUnityQuaternion());
            Assert.Equal(new[] { 1f, 3f, 4f, 5f, 6f },
                new[] { vr.Transform, vr.LeftFeetTransform, vr.RightFeetTransform, vr.LeftHandTransform, vr.RightHandTransform }.Select(pose => pose.Position.X));

            Animator animator = new GameObject("Avatar").AddComponent<Animator>();
            animator.SetBool(7, true);
            UserNonVrUpdateMessage nonVr = new UserNonVrUpdateMessage { Guid = "u-2", Transform = new UserTransform(head, turn) };
            nonVr.AnimationInfoQueue.Add(new AnimationInformation(7, animator));
            nonVr.AnimationInfoQueue.Add(new AnimationInformation(8, animator));
            UserNonVrUpdateMessage decoded = Frame(MessageType.UserNonVrUpdate, nonVr);
            // The animator has parameter 7 set true and parameter 8 never set. They decode as 1f
            // and 0f, so boolean states travel as float values, in queue order.
            Assert.Equal(new[] { (7, 1f), (8, 0f) }, decoded.AnimationInfoQueue.Select(info => (info.AnimationId, info.AnimationValue)));
            Assert.Equal(head, decoded.Transform.Position.GetUnityVector());
        }

        [Fact]
        public void WorldTickRoundTripsInOrder()
        {
            UserTransform pose = new UserTransform(UnityEngine.Vector3.up, UnityEngine.Quaternion.identity);
            UpdateRuntimeMessage tick = new UpdateRuntimeMessage { TickRate = 30 };
            tick.VrUsers.Add(new UserVrUpdateMessage
            {
                Guid = "vr", Transform = pose, HeadTransform = pose, LeftFeetTransform = pose, RightFeetTransform = pose, LeftHandTransform = pose, RightHandTransform = pose
            });
            tick.NonVrUsers.Add(new UserNonVrUpdateMessage { Guid = "desk", Transform = pose });
            foreach (string id in new[] { "door", "window" })
            {
                // Z is the id's length ("door" 4, "window" 6). This lets the assert check that
                // each id stays paired with its own transform and in order.
                tick.AllObjects.Add(Tuple.Create(id, new ObjectTransform { Position = new Vector3(0f, 0f, id.Length), Rotation = new Quaternion(0f, 0f, 0f, 1f), Scale = new Vector3(1f, 1f, 1f) }));
            }
            foreach (string name in new[] { "open", "close", "ring" })
            {
                // EventStack is filled with Enqueue and compared in insertion order below, so it
                // behaves first-in first-out despite its name.
                tick.EventStack.Enqueue(name);
            }

            UpdateRuntimeMessage decoded = Frame(MessageType.UpdateRuntime, tick);

            Assert.Equal(30, decoded.TickRate);
            Assert.Equal("vr", decoded.VrUsers.Single().Guid);
            Assert.Equal("desk", decoded.NonVrUsers.Single().Guid);
            Assert.Equal(new[] { ("door", 4f), ("window", 6f) }, decoded.AllObjects.Select(item => (item.Item1, item.Item2.Position.Z)));
            Assert.Equal(1f, decoded.AllObjects[1].Item2.Rotation.W);
            Assert.Equal(new[] { "open", "close", "ring" }, decoded.EventStack);
        }
    }
}
