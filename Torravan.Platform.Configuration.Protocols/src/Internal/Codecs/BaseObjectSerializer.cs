/*
 * Turns the children of a configuration XML element into the nested delimited text form, driven by
 * metadata attribute descriptions rather than by the XML itself. DeserializePObject walks a
 * structure's attribute descriptions in order and hands each to WriteCfgString, which dispatches
 * on the type mask to the list, primitive or nested-object writers. Object lists recurse back into
 * DeserializePObject, and key-value lists use the pair writers of the base class. Each writer
 * opens and closes its container even when the current element does not match, so every described
 * attribute gets an entry. The navigator is shared and moved in place: each writer leaves it on
 * the element it examined, and WriteCfgString advances it.
 */
using System.IO;
using System.Xml.XPath;
using Torravan.Platform.Configuration.Protocols.Internal.TokenReaders;
using Torravan.Platform.Configuration.Protocols.Metadata;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Platform.Configuration.Protocols.Internal.Codecs
{
    internal abstract class BaseObjectSerializer : BaseObjectDeserializer
    {
        internal const string Key = "key";
        internal const string Value = "value";
        internal const string BinaryPair = "bin_pair";
        internal const string StringPair = "str_pair";
        internal const string IntegerPair = "int_pair";
        internal const string Password = "password";
        internal const string RootName = "ConfData";
        internal const string Dbid = "DBID";
        internal const string IntId = "IntID";
        internal const string DeltaPrefix = "CfgDelta";
        internal const string ListPair = "list_pair";

        private readonly CfgMetadata metadata;
        protected readonly bool deltaCleanUp = true;

        public BaseObjectSerializer(CfgMetadata metadata, AesUtility aes, bool deltaCleanup) : base(aes)
        {
            this.metadata = metadata;
        }

        internal CfgMetadata Metadata { get { return metadata; } }

        /// <summary>
        /// Writes a placeholder for an attribute that has no XML left to read, keeping the output
        /// aligned with the structure's description. String and list types always get an empty
        /// ListBegin ListEnd pair; other types may get IntegerBegin inside it, as the type test
        /// below decides.
        /// </summary>
        protected static void InjectMissingElement(CfgTypeMask typeMask, StringWriter cfgWriter)
        {
            // open container
            cfgWriter.Write(CharDelimiters.CfgLibV7[CharDelimiters.ListBegin]);

            // Report integer when attribute is not string nor list
            if (((typeMask & (CfgTypeMask.String | CfgTypeMask.List)) == 0) &&
                (((int)typeMask & 2080) > 0))
            {
                // convert to integer. To avoid an empty list element, 
                // integer 0, which has the same meaning as empty, is used.
                cfgWriter.Write(CharDelimiters.CfgLibV7[CharDelimiters.IntegerBegin]); 
            }

            // close container
            cfgWriter.Write(CharDelimiters.CfgLibV7[CharDelimiters.ListEnd]);
        }

        /// <summary>
        /// Returns whether reading should continue with the next attribute description. When the
        /// writer consumed the current element, the navigator moves to its next sibling and the
        /// result is whether one existed. When the element did not match, the navigator stays put
        /// and true is returned, so the same element is offered to the next description. Example:
        /// descriptions A, B, C against children A, C. A matches and moves to C; B does not match C
        /// and gets a placeholder; C matches, the move fails, and false is returned.
        /// </summary>
        protected override bool WriteCfgString(CfgDescriptionAttribute attributeDescription, XPathNavigator navigator, StringWriter cfgWriter)
        {
            bool handled = false;

            // Lists are tested first, so a list of integers goes to the list writers rather than
            // to DeserializePrimitive. Within lists, Class is tested before the element types.
            if (attributeDescription.IsCfgType(CfgTypeMask.List))
            {
                if (attributeDescription.IsCfgType(CfgTypeMask.Class))
                {
                    handled = DeserializeObjList((CfgDescriptionAttributeReference)attributeDescription, navigator, cfgWriter);
                }
                else if (attributeDescription.IsCfgType(CfgTypeMask.Integer))
                {
                    handled = DeserializeIntList(attributeDescription.Name, navigator, cfgWriter);
                }
                else if (attributeDescription.IsCfgType(CfgTypeMask.String))
                {
                    handled = DeserializeStrList(attributeDescription.Name, navigator, cfgWriter);
                }
                else if (attributeDescription.IsCfgType(CfgTypeMask.Link))
                {
                    handled = DeserializeDbidList(attributeDescription.Name, navigator, cfgWriter);
                }
                else if (attributeDescription.IsCfgType(CfgTypeMask.KvList))
                {
                    handled = DeserializeKvList(attributeDescription.Name, navigator, cfgWriter);
                }
                else
                {
                    // A list type matching none of the branches aborts the whole write. Whatever
                    // was already written stays in cfgWriter.
                    throw new System.NotSupportedException("Type [" + attributeDescription.TypeMask + "] is not supported.");
                }
            }
            else if (attributeDescription.IsCfgType(CfgTypeMask.Enum | CfgTypeMask.Integer | CfgTypeMask.Link))
            {
                // Enum, Integer and Link values share the integer delimiter.
                handled = DeserializePrimitive(attributeDescription.Name, (int)CharDelimiters.CfgDelimiters.IntegerBegin, navigator, cfgWriter);
            }
            else if (attributeDescription.IsCfgType(CfgTypeMask.String))
            {
                handled = DeserializePrimitive(attributeDescription.Name, (int)CharDelimiters.CfgDelimiters.StringBegin, navigator, cfgWriter);
            }
            else if (attributeDescription.IsCfgType(CfgTypeMask.Class))
            {
                handled = DeserializePObject((CfgDescriptionAttributeReference)attributeDescription, navigator, cfgWriter);
            }
            else
            {
                throw new System.NotSupportedException("Type [" + attributeDescription.TypeMask + "] is not supported.");
            }

            return handled ? navigator.MoveToNext() : true;
        }

        /// <summary>
        /// Writes one value container. On a name match it writes the type delimiter and the value
        /// attribute; a string named "password" is encrypted when an AES helper exists, and a
        /// missing value attribute gives an empty string through GetAttribute. On a mismatch a
        /// non-string type still gets its delimiter, while a string gets an empty container. The
        /// navigator is not moved.
        /// </summary>
        protected override bool DeserializePrimitive(string name, int typeDelimiter, XPathNavigator navigator, StringWriter cfgWriter)
        {
            bool handled = false;

            // open container
            cfgWriter.Write(CharDelimiters.CfgLibV7[CharDelimiters.ListBegin]);

            if (name == navigator.Name)
            {
                cfgWriter.Write(CharDelimiters.CfgLibV7[typeDelimiter]); // convert

                if (typeDelimiter == (int)CharDelimiters.CfgDelimiters.StringBegin && name == Password)
                {
                    cfgWriter.Write(aes != null ? aes.Encrypt(navigator.GetAttribute(Value, string.Empty), encoding) : navigator.GetAttribute(Value, string.Empty));
                }
                else
                {
                    cfgWriter.Write(navigator.GetAttribute(Value, string.Empty));
                }

                handled = true;
            }
            else if (typeDelimiter != (int)CharDelimiters.CfgDelimiters.StringBegin)
            {
                // Report integer if navigator.Name doesn't match
                cfgWriter.Write(CharDelimiters.CfgLibV7[typeDelimiter]);
            }

            // close container
            cfgWriter.Write(CharDelimiters.CfgLibV7[CharDelimiters.ListEnd]);

            return handled;
        }

        /// <summary>
        /// On a name match with children, Separator follows ListBegin and each child is written as
        /// a string container under its own element name, so it always matches. Example:
        /// &lt;Names&gt;&lt;s value="x"/&gt;&lt;s value="y"/&gt;&lt;/Names&gt; gives ListBegin
        /// Separator, then ListBegin StringBegin x ListEnd and ListBegin StringBegin y ListEnd,
        /// then ListEnd. A matched element with no children still counts as handled and yields an
        /// empty container.
        /// </summary>
        protected override bool DeserializeStrList(string name, XPathNavigator navigator, StringWriter cfgWriter)
        {
            bool handled = false;

            // open container
            cfgWriter.Write(CharDelimiters.CfgLibV7[CharDelimiters.ListBegin]);

            if (name == navigator.Name)
            {
                if (navigator.HasChildren) // is not empty
                {
                    cfgWriter.Write(CharDelimiters.CfgLibV7[CharDelimiters.Separator]);

                    navigator.MoveToFirstChild();
                    do
                    {
                        DeserializePrimitive(navigator.Name, (int)CharDelimiters.CfgDelimiters.StringBegin, navigator, cfgWriter);
                    }
                    while (navigator.MoveToNext());
                    // Putting the cursor back on the list element makes WriteCfgString advance
                    // from it rather than from the last child.
                    navigator.MoveToParent();
                }

                handled = true;
            }  

            // close container
            cfgWriter.Write(CharDelimiters.CfgLibV7[CharDelimiters.ListEnd]);

            return handled;
        }

        /// <summary>
        /// Integer lists and DBID lists have the same shape, integer children inside one container,
        /// so they share one writer.
        /// </summary>
        protected override bool DeserializeIntList(string name, XPathNavigator navigator, StringWriter cfgWriter)
        {
            return DeserializeDbidList(name, navigator, cfgWriter);
        }

        /// <summary>
        /// Works like DeserializeStrList but writes each child with IntegerBegin. The children's
        /// return values are not used.
        /// </summary>
        protected override bool DeserializeDbidList(string name, XPathNavigator navigator, StringWriter cfgWriter)
        {
            bool handled = false;

            // open container
            cfgWriter.Write(CharDelimiters.CfgLibV7[CharDelimiters.ListBegin]);

            if (name == navigator.Name)
            {
                if (navigator.HasChildren)
                {
                    cfgWriter.Write(CharDelimiters.CfgLibV7[CharDelimiters.Separator]);

                    navigator.MoveToFirstChild();
                    do
                    {
                        DeserializePrimitive(navigator.Name, (int)CharDelimiters.CfgDelimiters.IntegerBegin, navigator, cfgWriter);
                    }
                    while (navigator.MoveToNext());

                    navigator.MoveToParent();
                }

                handled = true;
            }

            // close container
            cfgWriter.Write(CharDelimiters.CfgLibV7[CharDelimiters.ListEnd]);

            return handled;
        }

        /// <summary>
        /// Each child is written as a nested object through DeserializePObject with the same parent
        /// description, so a child must carry the class name or the structure alias. A child that
        /// does not match becomes an empty container and is passed over.
        /// </summary>
        protected override bool DeserializeObjList(CfgDescriptionAttributeReference parentAttributeDescription, XPathNavigator navigator, StringWriter cfgWriter)
        {
            bool handled = false;
            
            // open container
            cfgWriter.Write(CharDelimiters.CfgLibV7[CharDelimiters.ListBegin]);

            if (parentAttributeDescription.Name == navigator.Name)
            {
                if (navigator.HasChildren)
                {
                    cfgWriter.Write(CharDelimiters.CfgLibV7[CharDelimiters.Separator]);

                    navigator.MoveToFirstChild();
                    do
                    {
                        DeserializePObject(parentAttributeDescription, navigator, cfgWriter);
                    }
                    while (navigator.MoveToNext());

                    navigator.MoveToParent();
                }

                handled = true;
            }

           // close parent container
            cfgWriter.Write(CharDelimiters.CfgLibV7[CharDelimiters.ListEnd]);

            return handled;
        }

        /// <summary>
        /// Matches the element by class name or, for a structure, by its alias. With children it
        /// writes ObjectBegin, then walks structure.Attributes in order against the children in
        /// document order. Once WriteCfgString reports no further sibling, each remaining
        /// description gets a placeholder from InjectMissingElement, so the output has one entry
        /// per described attribute. A matched element with no children writes neither ObjectBegin
        /// nor any attribute entries.
        /// </summary>
        protected override bool DeserializePObject(CfgDescriptionAttributeReference parentAttributeDescription, XPathNavigator navigator, StringWriter cfgWriter)
        {
            bool handled = false;

            // open parent container
            cfgWriter.Write(CharDelimiters.CfgLibV7[CharDelimiters.ListBegin]);

            var structure = parentAttributeDescription.Class;

            if (structure.Name == navigator.Name || 
                (structure.IsCfgType(CfgTypeMask.Structure) && ((CfgDescriptionStructure)structure).AliasName == navigator.Name))
            {
                if (navigator.HasChildren)
                {   
                    // open child container
                    cfgWriter.Write(CharDelimiters.CfgLibV7[CharDelimiters.ObjectBegin]);

                    navigator.MoveToFirstChild();
                    // Starts true so the first description is tried against the first child.
                    bool cfgStringCompleted = true;

                    foreach (var attributeDescription in structure.Attributes)
                    {
                        if (cfgStringCompleted)
                        {
                            cfgStringCompleted = WriteCfgString(attributeDescription, navigator, cfgWriter);
                        }
                        else
                        {
                            InjectMissingElement(attributeDescription.TypeMask, cfgWriter);
                        }
                    }

                    // Returns from the last child visited to the object element. This works
                    // because every step leaves the cursor on a sibling of the first child.
                    navigator.MoveToParent();
                }

                handled = true;
            }

            // close parent container
            cfgWriter.Write(CharDelimiters.CfgLibV7[CharDelimiters.ListEnd]);

            return handled;
        }

        /// <summary>
        /// Unlike a keyed list_pair, this list writes KVListEqual straight after ListBegin with no
        /// key before it. Children are dispatched by element name as in DeserializeKVListPair, and
        /// an element with no children gives ListBegin KVListEqual ListEnd.
        /// </summary>
        protected override bool DeserializeKvList(string name, XPathNavigator navigator, StringWriter cfgWriter)
        {
            bool handled = false;

            // open container
            cfgWriter.Write(CharDelimiters.CfgLibV7[CharDelimiters.ListBegin]);

            if (name == navigator.Name)
            {
                cfgWriter.Write(CharDelimiters.CfgLibV7[CharDelimiters.KVListEqual]);

                if (navigator.HasChildren)
                {
                    navigator.MoveToFirstChild();
                    do
                    {
                        if (navigator.Name == ListPair)
                        {
                            DeserializeKVListPair(navigator, cfgWriter);
                        }
                        else
                        {
                            DeserializeKVPair(navigator, cfgWriter);
                        }
                    }
                    while (navigator.MoveToNext());

                    navigator.MoveToParent();
                }

                handled = true;
            }

            // close container
            cfgWriter.Write(CharDelimiters.CfgLibV7[CharDelimiters.ListEnd]);

            return handled;
        }
    }
}
