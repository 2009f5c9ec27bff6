/*
 * Checks whether an incoming message is allowed. Its Id must appear in messages, and Ids also
 * listed in objectMessages must carry an object type found in objects; otherwise a
 * ProtocolException is thrown. The four text strings are kept XOR-masked with val1. serialize3
 * applies the mask, and because XOR undoes itself, each Serialize0 call flips the strings between
 * masked and plain form.
 */
using System;


namespace Torravan.Platform.Configuration.Protocols.Internal
{
    [Serializable]
    public sealed class Serializer
    {
        private string str0;
        private string str1;
        private string str2;
        private string str3;

        private int[] messages;
        private int[] objectMessages;
        private int[] objects;
        private int val1;


        public Serializer(int[] messages, int[] objectMessages, int[] objects, string str3, string str0, string str1, string str2, int val1)
        {
            this.messages = messages;
            this.objectMessages = objectMessages;
            this.objects = objects;
            // val1 must be assigned before the serialize3 calls below, which read it as the mask.
            this.val1 = val1;
            this.str0 = serialize3(str0);
            this.str1 = serialize3(str1);
            this.str2 = serialize3(str2);
            this.str3 = serialize3(str3);
        }

        public void Serialize0()
        {
            this.str0 = serialize3(this.str0);
            this.str1 = serialize3(this.str1);
            this.str2 = serialize3(this.str2);
            this.str3 = serialize3(str3);
        }

        /// <summary>
        /// Example: with messages {1,2} and objectMessages {2}, Id 1 returns at once, Id 2 goes on
        /// to the object type check, and Id 3 falls through both loops and throws with str1
        /// formatted around the message name.
        /// </summary>
        public void Serialize1(Torravan.Platform.Commons.Protocols.IMessage message)
        {
            foreach (int tmpMsg in this.messages)
            {
                if (tmpMsg == message.Id)
                {
                    foreach (int tmpObjMsg in this.objectMessages)
                    {
                        if (message.Id == tmpObjMsg)
                        {
                            this.serialize2(message);
                            return;
                        }
                    }
                    return;
                }
            }
            throw new Torravan.Platform.Commons.Protocols.ProtocolException(string.Format(str1, message.Name));
        }

        private void serialize2(Torravan.Platform.Commons.Protocols.IMessage message)
        {
            int objType = 0;

            try
            {
                // Unboxing a null property value to int throws NullReferenceException, which is
                // reported as a ProtocolException carrying str2.
                objType = (int)message[str3];
            }
            catch (NullReferenceException)
            {
                throw new Torravan.Platform.Commons.Protocols.ProtocolException(str2);
            }
            foreach (int objSearch in objects)
            {
                if (objType == objSearch)
                {
                    return;
                }
            }
            throw new Torravan.Platform.Commons.Protocols.ProtocolException(string.Format(str0, ((Torravan.Platform.Configuration.Protocols.Types.CfgObjectType)objType).ToString()));
        }

        private string serialize3(string inValue)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(inValue);
            // Each char is XORed with val1 and cast back to char, keeping the low 16 bits. With
            // val1 = 3, 'A' (65) becomes 'B' (66), and a second pass restores 'A'.
            for (int i = 0; i < inValue.Length; i++)
            {
                char temp = sb[i];
                temp = (char)(temp ^ val1);
                sb[i] = temp;
            }
            return sb.ToString();
        }
    }
}
