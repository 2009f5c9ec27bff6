/*
 * Computes and applies XML deltas between configuration objects, taking every decision about
 * element kinds, keys and ordering from the class descriptions in the CfgMetadata passed to the
 * constructor. The public CreateDelta and ApplyDelta overloads step from XmlDocument to XDocument
 * to the object element under a ConfData root, checking root names along the way. Delta creation
 * cleans both objects, then differClasses compares their children and sends each difference to a
 * primitive, class-reference or list helper, which writes into the delta through addElement.
 * Applying sorts delta children by operation and passes them through applyDelta, applyDeltaClass,
 * applyDeltaList and applyDeltaKvList down to performOperation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

using Torravan.Platform.Configuration.Protocols.Metadata;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Configuration.Protocols.Utilities.Extensions;

namespace Torravan.Platform.Configuration.Protocols.Utilities
{
    /// <summary>
    /// Provides the utility functions.
    /// </summary>
    /// <remarks>
    /// For utility usage, see the mothods documentation.
    /// </remarks>
    public sealed partial class CfgUtilities
    {
        #region Public static methods

        /// <summary>
        /// Gets error code in separate parts.
        /// </summary>
        /// <param name="errorCode">The whole error code.</param>
        public static CfgErrorCode GetErrorCode(Int32 errorCode)
        {
            // The low byte becomes ErrorType, the second byte ObjectType and everything above bit
            // 15 ObjectProperty; for 0x00030205 that gives ErrorType 5, ObjectType 2 and
            // ObjectProperty 3.
            CfgErrorCode result = new CfgErrorCode();
            result.ErrorType = (CfgErrorType)( errorCode        & 0xFF);
            result.ObjectType = (CfgObjectType)((errorCode >> 8)  & 0xFF);
            result.ObjectProperty = (CfgObjectProperty)( errorCode >> 16);
            
            return result;
        }

        /// <summary>
        /// Gets error type.
        /// </summary>
        /// <param name="errorCode">The error code which is embeded by error type.</param>
        /// <returns>The CfgErrorType.</returns>
        public static CfgErrorType GetErrorType(Int32 errorCode)
        {
            // Uses the same low-byte mask as GetErrorCode, so 0x00030205 gives error type 5.
            return (CfgErrorType)(errorCode & 0xFF);
        }

        /// <summary>
        /// Converts 32-bit integer (UTC) to DateTime.
        /// </summary>
        /// <param name="utc">The utc.</param>
        /// <returns></returns>
        public static DateTime GetDateTime(Int32 utc)
        {
            // The value is a count of seconds from the Unix epoch. The epoch DateTime has
            // Unspecified kind, which ToLocalTime treats as UTC, so 3600 gives one hour past the
            // epoch shifted by the local offset. Negative counts give times before the epoch.
            return new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(utc).ToLocalTime();
        }

        /// <summary>
        /// Creates delta of two XML documents.
        /// </summary>
        /// <param name="originalObject">The original XML document.</param>
        /// <param name="changedObject">The changed XML document.</param>
        /// <returns></returns>
        public XmlDocument CreateDelta(XmlDocument originalObject, XmlDocument changedObject)
        {
            // XmlNodeReader loads a copy into an XDocument, so the cleanup and normalization that
            // the delta helpers do in place change only these copies and not the caller's
            // XmlDocument objects. Only the local name of the root is checked, so the namespace is
            // not compared.
            XDocument xOriginalObject = XDocument.Load(new XmlNodeReader(originalObject));
            if (xOriginalObject.Elements().First().Name.LocalName != ConfDataElementName)
            {
                throw new ArgumentException(ConfDataElementExceptionMessage, "originalObject");                
            }
            XDocument xChangedObject = XDocument.Load(new XmlNodeReader(changedObject));
            if (xChangedObject.Elements().First().Name.LocalName != ConfDataElementName)
            {
                throw new ArgumentException(ConfDataElementExceptionMessage, "changedObject");                
            }

            // The XDocument overload repeats the root checks before going down to the object
            // elements.
            XDocument xResult = CreateDelta(xOriginalObject, xChangedObject);
            XmlDocument result = new XmlDocument();
            // The result is copied back into a new XmlDocument by reading the XDocument.
            result.Load(xResult.CreateReader());
            return result;
        }

        /// <summary>
        /// Creates delta of two XML documents.
        /// </summary>
        /// <param name="originalObject">The original XML document.</param>
        /// <param name="changedObject">The changed XML document.</param>
        public XDocument CreateDelta(XDocument originalObject, XDocument changedObject)
        {
            // Unlike the XmlDocument overload, these elements belong to the caller's documents, so
            // cleanUpClass and normalizeClass change them during the comparison.
            XElement originalObjElement = originalObject.Elements().First();
            if (originalObjElement.Name.LocalName != ConfDataElementName)
            {
                throw new ArgumentException(ConfDataElementExceptionMessage, "originalObject");
            }
            XElement changedObjElement = changedObject.Elements().First();
            if (changedObjElement.Name.LocalName != ConfDataElementName)
            {
                throw new ArgumentException(ConfDataElementExceptionMessage, "changedObject");
            }
            // Only the first child node of each ConfData root is compared. The delta is wrapped in
            // a new ConfData root, which gives it the root shape that ApplyDelta checks for.
            return new XDocument(new XElement("ConfData".GetXName(), CreateDelta(originalObjElement.FirstNode as XElement, changedObjElement.FirstNode as XElement)));
        }

        /// <summary>
        /// Creates delta of two XML documents.
        /// </summary>
        /// <param name="originalObject">The original XML document.</param>
        /// <param name="changedObject">The changed XML document.</param>
        public XElement CreateDelta(XElement originalObject, XElement changedObject)
        {
            // A null from GetClass means the element name is not a known object class. Both sides
            // are checked, but the delta description below is taken from the changed object's
            // class only.
            if (metadata.GetClass<CfgDescriptionObject>(originalObject.Name.LocalName) == null)
            {
                throw new ArgumentException(ObjectElementExceptionMessage, "originalObject");
            }
            if (metadata.GetClass<CfgDescriptionObject>(changedObject.Name.LocalName) == null)
            {
                throw new ArgumentException(ObjectElementExceptionMessage, "changedObject");
            }

            // Delta describes the delta element for this class: createDelta uses its XName for the
            // container and its SubjectClassDescription to compare the two objects.
            ICfgClassOperationalInfo deltaDescription = metadata.GetClass<CfgDescriptionClass>(changedObject.Name.LocalName).Delta;
            return createDelta(originalObject, changedObject, deltaDescription);
        }

        /// <summary>
        /// Applies the XML validated delta to the XML object.
        /// </summary>
        /// <param name="xmlObject">The XML document to be changed with delta</param>
        /// <param name="xmlDelta">The XML document containing changes.</param>
        public XmlDocument ApplyDelta(XmlDocument xmlObject, XmlDocument xmlDelta)
        {
            // The delta is applied to an XDocument copy, which is then read back into a new
            // XmlDocument, so xmlObject itself is left unchanged.
            XDocument xObject = XDocument.Load(new XmlNodeReader(xmlObject));
            XDocument xDelta = XDocument.Load(new XmlNodeReader(xmlDelta));
            ApplyDelta(xObject, xDelta);
            XmlDocument result = new XmlDocument();
            result.Load(xObject.CreateReader());
            return result;
        }


        /// <summary>
        /// Applies the XML validated delta to the XML object.
        /// </summary>
        /// <param name="xObject">The XML document to be changed with delta</param>
        /// <param name="xDelta">The XML document containing changes</param>
        public void ApplyDelta(XDocument xObject, XDocument xDelta)
        {
            // This overload changes xObject in place; only the first child of each ConfData root
            // is used.
            XElement objectElement = xObject.Elements().First();
            if (objectElement.Name.LocalName != ConfDataElementName)
            {
                throw new ArgumentException(ConfDataElementExceptionMessage, "xObject");                
            }
            
            XElement deltaElement = xDelta.Elements().First();
            if (deltaElement.Name.LocalName != ConfDataElementName)
            {
                throw new ArgumentException(ConfDataElementExceptionMessage, "xDelta");                
            }
            ApplyDelta(objectElement.FirstNode as XElement, deltaElement.FirstNode as XElement);
        }

        /// <summary>
        /// Applies the XML validated delta to the XML object.
        /// </summary>
        /// <param name="xObject">The XML document to be changed with delta</param>
        /// <param name="xDelta">The XML document containing changes</param>
        public void ApplyDelta(XElement xObject, XElement xDelta)
        {
            // The object must name an object class and the delta must name a delta class; each
            // check reports the argument that failed.
            if (metadata.GetClass<CfgDescriptionObject>(xObject.Name.LocalName) == null)
            {
                throw new ArgumentException(ObjectElementExceptionMessage, "xObject");
            }
            CfgDescriptionObjectDelta deltaDescription = metadata.GetClass<CfgDescriptionObjectDelta>(xDelta.Name.LocalName);
            if (deltaDescription == null)
            {
                throw new ArgumentException(DeltaElementExceptionMessage, "xDelta");
            }
            
            // Delta children are sorted by their attribute's Operation value, highest first, so
            // every child of one operation kind is applied before those of lower kinds.
            // OrderByDescending is stable, so children with the same operation keep their document
            // order. The query is lazy and looks up descriptions only when applyDelta enumerates
            // it.
            IEnumerable<XElement> deltaContent = from element in xDelta.Elements()
                                                 orderby deltaDescription[element.Name.LocalName].Operation descending
                                                 select element;

            applyDelta(xObject, deltaContent, deltaDescription);
        }

        /// <summary>
        /// Gets the specific attribute value from the specific class element.
        /// </summary>
        /// <param name="parentClass">The XML element of the class which Contains the target attribute.</param>
        /// <param name="attributeName">The attribute name.</param>
        /// <returns>The attribute value.</returns>
        public Object GetAttributeValue(XElement parentClass, String attributeName)
        {
            // The element's local name selects the class description and attributeName selects the
            // attribute inside it; reading and converting the value is left to that attribute
            // description's GetValue.
            CfgDescriptionClass classDescription = metadata.GetClass<CfgDescriptionClass>(parentClass.Name.LocalName);

            CfgDescriptionAttribute attributeDescription = classDescription[attributeName];

            return attributeDescription.GetValue(parentClass);
        }
        #endregion

        #region Instance methods

        /// <summary>
        /// Every public CreateDelta and ApplyDelta overload compares the root's local name with
        /// this value before it descends.
        /// </summary>
        private const String ConfDataElementName = "ConfData";
        private const String ConfDataElementExceptionMessage = "The agrument should have 'ConfData' element as the root";
        private const String ObjectElementExceptionMessage = "The agrument should have an object element as the root";
        private const String DeltaElementExceptionMessage = "The agrument should have a delta object element as the root";

        /// <summary>
        /// Set once by the constructor; the public instance methods read every class description
        /// from it, while the private helpers are static and receive descriptions as arguments.
        /// </summary>
        private readonly CfgMetadata metadata;

        /// <summary>
        /// Initializes a new instance of the <see cref="CfgUtilities"/> class.
        /// </summary>
        /// <param name="metadata">The configuration metadata.</param>
        public CfgUtilities(CfgMetadata metadata)
        {
            this.metadata = metadata;
        }

        #endregion

        #region Private Helper Methods

        /// <summary>
        /// Builds the delta container named by the delta description, cleans both objects against
        /// the subject class description so that default and missing values look alike, then fills
        /// the container through differClasses. Both input elements are changed by the cleanup.
        /// </summary>
        private static XElement createDelta(XElement class1, XElement class2, ICfgClassOperationalInfo deltaDescription)
        {
            //Creating the delta container:
            XElement delta = new XElement(deltaDescription.XName);

            CfgDescriptionClass subjectClassDescription = deltaDescription.SubjectClassDescription;
            // After cleanup, an attribute holding "0" or an empty string on one side and missing
            // on the other is missing on both, so it produces no delta entry.
            cleanUpClass(class1, subjectClassDescription);
            cleanUpClass(class2, subjectClassDescription);
            XElement subjectClassDelta = differClasses(class1, class2, subjectClassDescription, delta);
            // differClasses has already placed list and nested-delta elements into the container
            // through its parent argument; AddFirst puts the subject class delta ahead of them,
            // and a null class delta adds nothing.
            delta.AddFirst(subjectClassDelta);
            
            return delta;
        }

        #region  Operation: Create Delta

        /// <summary>
        /// Compares original x and changed y children and returns the class-level delta, or null
        /// when it is empty. Elements that belong beside the class delta rather than inside it,
        /// such as list deletions, list changes and nested delta containers, are written into
        /// parent.
        /// </summary>
        private static XElement differClasses(XElement xClassElement, XElement yClassElement, CfgDescriptionClass classDescription, XElement parent)
        {
            IEnumerable<XNode> xClassElements = xClassElement != null? xClassElement.Nodes() : null;
            IEnumerable<XNode> yClassElements = yClassElement.Nodes();

            // Nodes() is a live view, so the empty class-reference elements that normalizeClass
            // inserts into y are seen by the diff queries built next.
            normalizeClass(yClassElement, xClassElements, yClassElements, classDescription);

            // Query 0 yields y children with no deep-equal x child, meaning added or changed
            // values; query 1 yields x children whose name is absent from y, meaning removed
            // values. For x with A=1 and B=2 and y with A=3, query 0 yields y's A and query 1
            // yields x's B. Both queries are lazy and are enumerated again by createClassWithKeys
            // and by the loop below.
            IEnumerable<XElement>[] diffQueries = new IEnumerable<XElement>[2]
            {   //A query to check elements of yClassElement that aren't present in xClassElement or have different values
                (yClassElements.Except(xClassElements, XNode.EqualityComparer))
                .Select(node => (XElement)node),
                                      
                //A query to check elements of xClassElement that aren't present in yClassElement
                (xClassElements.Except(yClassElements, CfgDescription.NameComparer))
                .Select(node => (XElement)node)
            };
            
            //Create complex class delta of y class elements relative to x class elements
            XElement delta = createClassWithKeys(yClassElement, diffQueries, classDescription);
            // Each differing element is sent to a helper chosen from its attribute type: non-list
            // primitives and links, non-list class references, or lists.
            foreach (IEnumerable<XElement> query in diffQueries)
            {
                foreach (XElement xElement in query)
                {
                    CfgDescriptionAttribute attributeDescription = classDescription[xElement.Name.LocalName]; 
                    if (!attributeDescription.IsCfgType(CfgTypeMask.List))
                    {
                        if(attributeDescription.IsCfgType(CfgTypeMask.Primitive | CfgTypeMask.Link))
                        {
                            // Both sides are looked up by the attribute's name instead of using
                            // xElement, so the same call serves additions and changes from query 0
                            // and removals from query 1; differPrimitives decides which case
                            // applies from whichever side is absent.
                            processPrimitives(xClassElement.Element(attributeDescription.XName),
                                              yClassElement.Element(attributeDescription.XName),
                                              attributeDescription,
                                              delta);
                        }
                        else if (attributeDescription.IsCfgType(CfgTypeMask.Class))
                        {
                            // Because normalizeClass gave y an element for every non-list class
                            // reference that x had, these references never appear in query 1, and
                            // xElement here is the y side. A removed reference arrives as an empty
                            // y element.
                            processClassReferences(xClassElement.Element(xElement.Name), xElement,
                                                   (CfgDescriptionAttributeReference)attributeDescription,
                                                   delta,
                                                   parent, classDescription);
                        }
                        else
                        {
                            throw new InvalidDataException();
                        }
                    }
                    else
                    {
                        // List attributes are read from both classes by processListReferences;
                        // added items go to this class delta and deleted or changed items go to
                        // parent.
                        processListReferences(xClassElement, yClassElement, (CfgDescriptionAttributeReference)attributeDescription, delta, parent);
                    }
                }
            }

            //Processing attributes with const Value (i.e. CFGFlag attribute status)
            var constQuery = from attr in classDescription.Attributes.Where(attr => attr.IsCfgType(CfgTypeMask.Primitive) && attr.Const != 0)
                                select new XElement(attr.XName, new XAttribute("value", attr.Const));
            foreach (XElement constElement in constQuery)
            {
                // Any computed entry for the same attribute is removed first, so the constant
                // replaces it instead of appearing beside it; addElement then places it by Index.
                XElement toRemove = delta.Element(constElement.Name);
                if (toRemove != null) toRemove.Remove();
                addElement(delta, constElement, classDescription);
            }

            // A null result lets callers skip the class, because addElement ignores null. A
            // non-group delta that holds only copied keys is not empty and is still returned.
            return delta != null && !delta.IsEmpty ? delta : null;
        }

        /// <summary>
        /// Adds an empty element to y for every non-list class reference that x has and y lacks,
        /// placed by attribute Index. The removed reference then shows up as a change to an empty
        /// class instead of a missing attribute. The changed object is modified in place.
        /// </summary>
        private static void normalizeClass(XElement yClass, IEnumerable<XNode> xClassElements, IEnumerable<XNode> yClassElements, CfgDescriptionClass classDescription)
        {
            //Removing nulls for class references of "y" class
            var yClassAttributesDiff = xClassElements
                .Except(yClassElements, CfgDescription.NameComparer)
                .Select(node => (XElement)node);

            foreach (XElement element in yClassAttributesDiff)
            {
                CfgDescriptionAttribute attr = classDescription[element.Name.LocalName];
                if (attr.IsCfgType(CfgTypeMask.Class) && !attr.IsCfgType(CfgTypeMask.List))
                {
                    addElement(yClass, new XElement(element.Name), classDescription);
                }
            }
        }

        /// <summary>
        /// For ordinary classes, starts the delta with copies of y's key elements so the delta
        /// identifies its object. For group classes, returns a CfgDeltaGroup holding only the
        /// group's DBID when the CfgGroup child is neither changed nor removed, and null otherwise.
        /// </summary>
        private static XElement createClassWithKeys(XElement yClass, IEnumerable<XElement>[] diffQueries, CfgDescriptionClass classDescription)
        {
            XElement delta = null;
            if (!classDescription.IsCfgType(CfgTypeMask.Group))
            {
                delta = new XElement(classDescription.XName);
                //Create a class with the same keys as in the new class
                IEnumerable<XElement> keysDelta = classDescription.GetKeys<XElement>(yClass)
                    .Select(key => new XElement(key));
                
                // Keys are added only when the class defines at least one; the lazy query is
                // enumerated again by Add.
                if (keysDelta.Count() > 0) delta.Add(keysDelta);
            }
            else
            {
                // Query 0 holds changed or added children and query 1 holds removed ones, so these
                // flags record whether CfgGroup appears in either.
                bool groupNotChanged = diffQueries[0].FirstOrDefault(element => element.Name == "CfgGroup".GetXName()) == null;
                bool groupNotDeleted = diffQueries[1].FirstOrDefault(element => element.Name == "CfgGroup".GetXName()) == null;
                if (groupNotChanged) 
                {
                    if (groupNotDeleted)
                    {
                        // Adding a DBID element that already has a parent copies it, so the
                        // changed object keeps its own DBID.
                        XElement grDelta = new XElement("CfgGroup".GetXName(), yClass.Element("CfgGroup".GetXName()).Element("DBID".GetXName()));
                        delta = new XElement("CfgDeltaGroup".GetXName(), grDelta);
                    }
                }
            }

            return delta;
        }

        /// <summary>
        /// A null result from differPrimitives means no change and adds nothing; any other result
        /// is inserted in Index order of the attribute's owning class.
        /// </summary>
        private static void processPrimitives(XElement xPrimitive, XElement yPrimitive, CfgDescriptionAttribute attributeDescription, XElement parentClass)
        {
            XElement primitiveDelta = differPrimitives(xPrimitive, yPrimitive, attributeDescription);
            addElement(parentClass, primitiveDelta, attributeDescription.Parent);
        }

        /// <summary>
        /// Without a delta description for the referenced class, the reference is either copied
        /// whole (no original) or diffed in place. With one, a separate delta container is built, a
        /// missing original becomes an empty element, and the container goes into grandParent. The
        /// class delta then goes into parent, or into the new container when the grandparent class
        /// is a group.
        /// </summary>
        private static void processClassReferences(XElement xClass, XElement yClass, CfgDescriptionAttributeReference attributeDescription, XElement parent, XElement grandParent, CfgDescriptionClass grandParentClassDescription)
        {
            CfgDescriptionClass subjectClassDescription = attributeDescription.Class;
            ICfgClassOperationalInfo deltaDescription = subjectClassDescription.Delta;
            XElement deltaClass = null;
            XElement classDelta = null;
            if (deltaDescription == null)
            {
                if (xClass == null)
                {
                    // Without an original, y is copied only when it has child elements, so an
                    // empty reference inserted by normalizeClass produces no entry.
                    classDelta = yClass != null && yClass.HasElements ? new XElement(yClass) : null;
                }
                else
                {
                    classDelta = differClasses(xClass, yClass, subjectClassDescription, xClass);
                }
            } 
            else
            {
                deltaClass = new XElement(deltaDescription.XName);
                // An empty original makes every child of y count as added.
                xClass = xClass != null ? xClass : new XElement(subjectClassDescription.XName);
                classDelta = differClasses(xClass, yClass, subjectClassDescription, deltaClass);
                // The container is inserted by the ordering of the owning class's delta
                // description even when differClasses found nothing to put in it.
                addElement(grandParent, deltaClass, attributeDescription.Parent.Delta.ClassDescription);
            }
            if (!grandParentClassDescription.IsCfgType(CfgTypeMask.Group))
            {
                addElement(parent, classDelta, grandParentClassDescription);
            } 
            else
            {
                addElement(deltaClass, classDelta, deltaDescription.ClassDescription);
            }
        }

        /// <summary>
        /// Chooses the differ routine from the list item kind: links, classes or key-value lists.
        /// Added items go to the class delta, or to the container for group classes; deleted and
        /// changed items always go to the container, ordered by the owning class's delta
        /// description.
        /// </summary>
        private static void processListReferences(XElement xClassElement, XElement yClassElement, CfgDescriptionAttributeReference attributeDescription, XElement parent, XElement grandParent)
        {
            XElement deleted = null;
            XElement changed = null;
            XElement added = null;
            CfgDescriptionClass parentClass = attributeDescription.Parent;
            if (attributeDescription.IsCfgType(CfgTypeMask.Link))
            {
                // A delta-type attribute names a different element in the objects being compared,
                // so its SubjectXName is used to find the list on both sides.
                XName attrXName = attributeDescription.IsCfgType(CfgTypeMask.Delta) ?
                    ((ICfgNameOperationalInfo)attributeDescription).SubjectXName : attributeDescription.XName;
                // For groups, the link description comes from the group delta class's Add
                // attribute with the same subject name, so added links carry that delta
                // attribute's element name.
                CfgDescriptionAttribute subjectAttributeDescription = parentClass.IsCfgType(CfgTypeMask.Group) ?
                    parentClass.Delta.ClassDescription.Attributes.First<CfgDescriptionAttribute>(attr => ((ICfgNameOperationalInfo)attr).SubjectXName == attrXName
                        && attr.Operation == CfgOperation.Add)
                        : attributeDescription;
                DifferLinkLists(xClassElement.Element(attrXName), yClassElement.Element(attrXName), (CfgDescriptionAttributeReference)subjectAttributeDescription, out deleted, out added);
            }
            else if (attributeDescription.IsCfgType(CfgTypeMask.Class))
            {
                DifferClassLists(xClassElement.Element(attributeDescription.XName), yClassElement.Element(attributeDescription.XName), attributeDescription, out deleted, out changed, out added);
            }
            else if (attributeDescription.IsCfgType(CfgTypeMask.KvList))
            {
                differKvLists(xClassElement.Element(attributeDescription.XName), yClassElement.Element(attributeDescription.XName), attributeDescription, out deleted, out changed, out added);
            }
            else
            {
                throw new InvalidDataException();
            }
            XElement parentDelta = parentClass.IsCfgType(CfgTypeMask.Group) ? grandParent : parent;
            CfgDescriptionClass parentDeltaDescription = parentClass.IsCfgType(CfgTypeMask.Group) ? attributeDescription.Parent.Delta.ClassDescription : parentClass;
            addElement(parentDelta, added, parentDeltaDescription);
            addElement(grandParent, deleted, attributeDescription.Parent.Delta.ClassDescription);
            addElement(grandParent, changed, attributeDescription.Parent.Delta.ClassDescription);
        }

        /// <summary>
        /// Matches items with the attribute's Comparer. When both lists have items, unmatched x
        /// items become key-only deletions, unmatched y items become additions, and matched pairs
        /// are compared by differKvListPairs, whose pieces join the three results. A non-empty x
        /// with a missing or empty y gives one empty deleted element, and a missing or empty x
        /// gives y as the addition.
        /// </summary>
        private static void differKvLists(XElement xList, XElement yList, CfgDescriptionAttribute attributeDescription, out XElement deleted, out XElement changed, out XElement added)
        {
            deleted = changed = added = null;
            if (xList != null && !xList.IsEmpty)
            {
                if (yList != null && !yList.IsEmpty)
                {
                    var queryDeletedCheck = xList.Nodes().Except(yList.Nodes(), attributeDescription.Comparer);
                    if (queryDeletedCheck.Count() > 0)
                    {
                        if(deleted == null)
                        {
                            deleted = new XElement(((ICfgListOperationalInfo)attributeDescription).DeletedItemsAttributeDescription.XName);
                        }
                        foreach(XNode node in queryDeletedCheck)
                        {
                            // A deleted entry keeps only the item's name and key attribute; the
                            // item must carry a key attribute.
                            deleted.Add(new XElement(((XElement)node).Name, new XAttribute("key", ((XElement)node).Attribute("key").Value)));
                        }
                    }
                    var queryAddedCheck = yList.Nodes().Except(xList.Nodes(), attributeDescription.Comparer);
                    if(queryAddedCheck.Count() > 0)
                    {
                        // Nodes that already have a parent are copied when they are added to the
                        // new element.
                        added = new XElement(yList.Name, queryAddedCheck);
                    }
                    var queryPairsToDiff = yList.Nodes().Intersect( xList.Nodes(), attributeDescription.Comparer );
                    foreach( XNode node in queryPairsToDiff)
                    {
                        XElement xPair = null;
                        XElement yPair = null;
                        XElement deltaPair = null;
                        
                        IEnumerable<XElement> listQuery = xList.Elements( ((XElement)node).Name );
                        
                        // The x counterpart is the first x item with the same name that the
                        // Comparer matches, since Intersect returns only the y side.
                        XElement nodeInList = listQuery.First( elem => attributeDescription.Comparer.Equals(elem, node));
                        differKvListPairs(nodeInList, (XElement)node, attributeDescription, out xPair, out yPair, out deltaPair);
                        if( xPair != null)
                        {
                            if(deleted == null)
                            {
                                deleted = new XElement( ((ICfgListOperationalInfo)attributeDescription).DeletedItemsAttributeDescription.XName, xPair );
                            }
                            else
                            {
                                deleted.Add(xPair);
                            }
                        }
                        // A changed piece is kept only when it has content, and it is merged into
                        // the single changed element named by the list's changed-items
                        // description.
                        if(yPair != null && !yPair.IsEmpty)
                        {
                            if (changed == null)
                            {
                                changed = new XElement( ((ICfgListOperationalInfo)attributeDescription).ChangedItemsAttributeDescription.XName, yPair );
                            }
                            else
                            {
                                changed.Add(yPair);
                            }
                        }
                        if(deltaPair != null)
                        {
                            if(added == null)
                            {
                                added = new XElement(yList.Name, deltaPair);
                            }
                            else
                            {
                                added.Add(deltaPair);
                            }
                        }
                    }
                }
                else
                {
                    // The deletion of the whole list is expressed as an empty deleted-items
                    // element with no per-item keys.
                    deleted = new XElement(((ICfgListOperationalInfo)attributeDescription).DeletedItemsAttributeDescription.XName);
                    return;
                }
            } 
            else
            {
                if (yList != null && !yList.IsEmpty)
                {
                    // yList is returned itself rather than copied; addElement copies it on
                    // insertion because it still has a parent.
                    added = yList;
                }
            }
        }

        /// <summary>
        /// Compares the children of two matched key-value items and wraps each result in an element
        /// with y's name and a copy of y's key attribute. Unmatched y children become additions and
        /// unmatched x children key-only deletions. Matched children recurse while both sides have
        /// children; a leaf pair that differs is reported as changed with all of y's attributes.
        /// </summary>
        private static void differKvListPairs(XElement xKvListElement, XElement yKvListElement, CfgDescriptionAttribute listDescription, out XElement deleted, out XElement changed, out XElement added)
        {
            deleted = changed = added = null;
            
            //Check for added elements only
            var queryAddedCheck = yKvListElement.Nodes().Except(xKvListElement.Nodes(), listDescription.Comparer);
            if(queryAddedCheck.Count() > 0)
            {
                added = new XElement( yKvListElement.Name, new XAttribute(yKvListElement.Attribute("key")), queryAddedCheck);
            }
            
            //Check for deleted elements only
            var queryDeletedCheck = xKvListElement.Nodes().Except(yKvListElement.Nodes(), listDescription.Comparer);
            if(queryDeletedCheck.Count() > 0)
            {
                deleted = new XElement(yKvListElement.Name, new XAttribute(yKvListElement.Attribute("key")));
                foreach (XNode node in queryDeletedCheck)
                {
                    deleted.Add(new XElement( ((XElement)node).Name, new XAttribute(((XElement)node).Attribute("key"))));
                }
            }
            
            //Check for pairs to diff
            if (yKvListElement.HasElements && xKvListElement.HasElements)
            {
                var queryPairsToDiff = yKvListElement.Nodes().Intersect(xKvListElement.Nodes(), listDescription.Comparer);
                if (queryPairsToDiff.Count() > 0)
                {
                    foreach (XNode node in queryPairsToDiff)
                    {
                        XElement xPair = null;
                        XElement yPair = null;
                        XElement deltaPair = null;

                        IEnumerable<XElement> listQuery = xKvListElement.Elements(((XElement)node).Name);

                        XElement nodeInList = listQuery.First(elem => listDescription.Comparer.Equals(elem, node));
                        differKvListPairs(nodeInList, (XElement)node, listDescription, out xPair, out yPair, out deltaPair);
                        if (xPair != null)
                        {
                            if (deleted == null)
                            {
                                deleted = new XElement(yKvListElement.Name, new XAttribute(yKvListElement.Attribute("key")), xPair);
                            }
                            else
                            {
                                deleted.Add(xPair);
                            }
                        }
                        if (yPair != null)
                        {
                            if (changed == null)
                            {
                                changed = new XElement(yKvListElement.Name, new XAttribute(yKvListElement.Attribute("key")), yPair);
                            }
                            else
                            {
                                changed.Add(yPair);
                            }
                        }
                        if (deltaPair != null)
                        {
                            if (added == null)
                            {
                                added = new XElement(yKvListElement.Name, new XAttribute(yKvListElement.Attribute("key")), deltaPair);
                            }
                            else
                            {
                                added.Add(deltaPair);
                            }
                        }
                    }
                }
            } 
            else
            {
                // At a leaf, x <O key="p" value="1"/> and y <O key="p" value="2"/> have nothing to
                // add or delete, are not deep-equal, and give changed <O key="p" value="2"/>.
                if(changed == null && !XNode.EqualityComparer.Equals(xKvListElement, yKvListElement))
                {
                    changed = new XElement(yKvListElement.Name);
                    foreach(XAttribute attr in yKvListElement.Attributes())
                    {
                        changed.Add(new XAttribute(attr));
                    }
                }
            }
        }

        /// <summary>
        /// primitive1 is the original and primitive2 the changed value. A change to "0" on a
        /// non-string is written as the old value, and changePrimitive turns a matching value back
        /// into "0": going from 5 to 0 gives a delta of 5, and applying it to an object holding 5
        /// writes 0. Other changes carry the new value. A CfgFlag enum item changed to "0" reaches
        /// the throw.
        /// </summary>
        private static XElement differPrimitives(XElement primitive1, XElement primitive2, CfgDescriptionAttribute attributeDescription)
        {
            if (primitive2 == null || !primitive2.HasAttributes)
            {
                // Only the original has a value, so the attribute was removed.
                return processPrimitiveExceptionalConditions(primitive1, attributeDescription, false);
            }

            if (primitive1 == null || !primitive1.HasAttributes)
            {
                // Only the changed side has a value, so the attribute was added.
                return processPrimitiveExceptionalConditions(primitive2, attributeDescription, true);
            }
            
            if ((!attributeDescription.IsCfgType(CfgTypeMask.String)) && (primitive2.Attribute("value").Value == "0"))
            {
                if ( (!attributeDescription.IsCfgType(CfgTypeMask.Enum)) || 
                     (!(attributeDescription is CfgDescriptionAttributeEnumItem<CfgFlag>)) 
                   )
                {
                    return new XElement(attributeDescription.XName, new XAttribute("value", primitive1.Attribute("value").Value));
                }
            }
            else
            {
                return  new XElement(attributeDescription.XName, new XAttribute("value", primitive2.Attribute("value").Value));
            } 
            
            throw new NotSupportedException("Type: " + attributeDescription.TypeMask + " is not a primitive type");
        }

        /// <summary>
        /// isAdded is true when only the changed side has a value and false when only the original
        /// does. An empty string or "0" produces no entry, except for CfgFlag enum items, whose
        /// value is always written. A removed string becomes an empty value, and a removed number
        /// keeps its old value so applying it writes "0": removing 7 gives 7, and applying that to
        /// 7 gives 0.
        /// </summary>
        private static XElement processPrimitiveExceptionalConditions(XElement primitive, CfgDescriptionAttribute attributeDescription, bool isAdded)
        {
            if (primitive == null || !primitive.HasAttributes)
            {
                return null;
            }
            String primitiveValue = primitive.Attribute("value").Value;
            if (attributeDescription.IsCfgType(CfgTypeMask.String))
            {
                if (primitiveValue == String.Empty)
                {
                    return null;
                }
                return new XElement(attributeDescription.XName, new XAttribute("value", isAdded ? primitiveValue : String.Empty));
            }

            if ((!attributeDescription.IsCfgType(CfgTypeMask.Enum)) || 
                (!(attributeDescription is CfgDescriptionAttributeEnumItem<CfgFlag>)) 
               )
            {
                if (primitiveValue == "0")
                {
                    return null;
                }
                return new XElement(attributeDescription.XName, new XAttribute("value", primitiveValue));
            }
            if (attributeDescription is CfgDescriptionAttributeEnumItem<CfgFlag>)
            {
                return new XElement(attributeDescription.XName, new XAttribute("value", primitiveValue));
            }

            throw new NotSupportedException("Type: " + attributeDescription.TypeMask + " is not a primitive type");
        }

        
        /// <summary>
        /// With both lists, computes added, changed and deleted items; with only the original, only
        /// deletions; with only the changed list, only additions.
        /// </summary>
        public static void DifferClassLists(XElement xList, XElement yList, CfgDescriptionAttributeReference attributeDescription, out XElement deleted, out XElement changed, out XElement added)
        {
            deleted = changed = added = null;
            
            //If there's nothing to compare between
            if (xList != null)
            {
                if (yList != null)
                {
                    getAddedClassListItemsDeltaElement(xList, yList, attributeDescription, out added);
                    getChangedClassListItemsDeltaElement(xList, yList, attributeDescription, out changed);
                    getDeletedClassListItemsDeltaElement(xList, yList, attributeDescription, out deleted);
                }
                else
                {
                    getDeletedClassListItemsDeltaElement(xList, yList, attributeDescription, out deleted);
                }
            }
            else
            {
                getAddedClassListItemsDeltaElement(xList, yList, attributeDescription, out added);
            }
        }

        /// <summary>
        /// Items are compared by deep equality: for original items with values 1 and 2 and changed
        /// items 2 and 3, the addition holds 3 and the deletion holds 1. Additions are named by the
        /// attribute's XName and deletions by its deleted-items description, found through the
        /// subject attribute for delta-type attributes. A missing side turns the whole other list
        /// into additions or deletions.
        /// </summary>
        public static void DifferLinkLists(XElement xList, XElement yList, CfgDescriptionAttribute attributeDescription, out XElement deleted, out XElement added)
        {
            deleted = added = null;
            if (xList != null)
            {
                XName deleteDeltaXName = attributeDescription.IsCfgType(CfgTypeMask.Delta)
                    ? ((ICfgListOperationalInfo)((ICfgAttributeOperationalInfo)attributeDescription).SubjectAttributeDescription).DeletedItemsAttributeDescription.XName
                    : ((ICfgListOperationalInfo)attributeDescription).DeletedItemsAttributeDescription.XName;
                if (yList != null)
                {
                    IEnumerable<XElement> addedDeltaElements = yList.Nodes()
                        .Except(xList.Nodes(), XNode.EqualityComparer)
                        .Select(node => (XElement)node);

                    added = addedDeltaElements.Count() > 0 ? new XElement(attributeDescription.XName, addedDeltaElements) : null;
                    IEnumerable<XElement> deletedDeltaElements = xList.Nodes()
                        .Except(yList.Nodes(), XNode.EqualityComparer)
                        .Select(node => (XElement)node);

                    deleted = deletedDeltaElements.Count() > 0 ? new XElement(deleteDeltaXName, deletedDeltaElements) : null;
                }
                else
                {
                    deleted = new XElement(deleteDeltaXName, xList.Elements());
                }
            }
            else if (yList != null)
            {
                added = new XElement(attributeDescription.XName, yList.Elements());
            }

        }


        /// <summary>
        /// Rejects item classes that have their own delta description. CfgID structures are matched
        /// by full deep equality; other classes use the class EqualityComparer, so an item it
        /// matches counts as existing even if other fields differ, and such items are handled by
        /// the changed-items pass. With no original, every changed item is added. The container
        /// takes the added-items name when the list provides one.
        /// </summary>
        private static void getAddedClassListItemsDeltaElement(XElement listElement1, XElement listElement2, CfgDescriptionAttributeReference attributeDescription, out XElement added)
        {
            if (attributeDescription.Class.Delta != null)
            {
                throw new NotSupportedException("Classes with defined deltas should not be in a class list's content");
            }
            added = null;
            CfgDescriptionStructure classStructure = attributeDescription.Class as CfgDescriptionStructure;
            bool isStructWithAliasName = classStructure != null && (classStructure.AliasName == "CfgID" || classStructure.Name == "CfgID");
            IEnumerable<XElement> deltaElementsToAdd = (listElement1 == null) 
                ? listElement2.Elements()
                : listElement2.Nodes().Except(listElement1.Nodes(),
                                              isStructWithAliasName
                                              ? XNode.EqualityComparer
                                              : attributeDescription.Class.EqualityComparer).Select(node => new XElement((XElement)node));
            if(deltaElementsToAdd.Count() == 0)
            {
                return;
            }
            
            ICfgListOperationalInfo listDescription = attributeDescription as ICfgListOperationalInfo;

            added = listDescription == null || listDescription.AddedItemsAttributeDescription == null
                ? new XElement(attributeDescription.XName)
                : new XElement(listDescription.AddedItemsAttributeDescription.XName);
 
            foreach(XElement item in deltaElementsToAdd)
            {
                added.Add(new XElement(item));
            }
        }

        /// <summary>
        /// Produces nothing when the list has no changed-items description. Items are y entries
        /// matched to an x entry by the class comparer but not deep-equal to any x entry; each is
        /// diffed against its original with differClasses, and a null result adds nothing.
        /// </summary>
        private static void getChangedClassListItemsDeltaElement(XElement listElement1, XElement listElement2, CfgDescriptionAttributeReference attributeDescription, out XElement changed)
        {
            changed = null;

            CfgDescriptionAttributeReference changedListItemsAttributeDescription = ((ICfgListOperationalInfo)attributeDescription).ChangedItemsAttributeDescription;
            if (changedListItemsAttributeDescription == null)
            {
                return;
            }

            if (!changedListItemsAttributeDescription.IsCfgType(CfgTypeMask.List))
            {
                throw new InvalidDataException();
            }

            IEnumerable<XNode> changedElements = listElement2.Nodes().Intersect(listElement1.Nodes(), attributeDescription.Class.EqualityComparer);
            if (changedElements.Count() == 0)
            {
                return;
            }

            IEnumerable<XNode> changedDeltaItems = changedElements.Except(listElement1.Nodes(), XNode.EqualityComparer);
            if (changedDeltaItems.Count() == 0)
            {
                return;
            }

            foreach (XElement item in changedDeltaItems)
            {
                if (changed == null)
                {
                    changed = new XElement(changedListItemsAttributeDescription.XName);
                }
                // The changed item is wrapped in a temporary element so Intersect can compare node
                // sequences; the wrapper copies the item, and Intersect returns the original from
                // the x list.
                XElement listItemOriginal = (XElement)listElement1.Nodes().Intersect(new XElement(listElement1.Name, item).Nodes(), attributeDescription.Class.EqualityComparer).First();
                XElement listItemDelta = differClasses(listItemOriginal, item, attributeDescription.Class, null);

                changed.Add(listItemDelta);
            }
        }

        /// <summary>
        /// Deleted items are x entries missing from y, matched by deep equality for CfgID
        /// structures and by the class comparer otherwise, or all x entries when y is absent. Their
        /// output form depends on the deleted-items description: DBID links, renamed key sets for
        /// alias classes, whole items with defaults filled in for other classes, or single key
        /// values for integers and strings.
        /// </summary>
        private static void getDeletedClassListItemsDeltaElement(XElement listElement1, XElement listElement2, CfgDescriptionAttributeReference attributeDescription, out XElement deleted)
        {
            CfgDescriptionAttributeReference deletedListItemsAttributeDescription = ((ICfgListOperationalInfo)attributeDescription).DeletedItemsAttributeDescription;
            if (!deletedListItemsAttributeDescription.IsCfgType(CfgTypeMask.List))
            {
                throw new InvalidDataException();
            }

            deleted = null;
            CfgDescriptionStructure classStructure = attributeDescription.Class as CfgDescriptionStructure;
            bool isStructWithAliasName = classStructure != null && (classStructure.AliasName == "CfgID" || classStructure.Name == "CfgID");
            IEnumerable<XElement> deletedElements = (listElement2 == null) 
                ? listElement1.Elements() 
                : listElement1.Nodes().Except(listElement2.Nodes(),
                                              isStructWithAliasName
                                              ? XNode.EqualityComparer
                                              : attributeDescription.Class.EqualityComparer).Select(node => (XElement)node);

            if (deletedElements.Count() == 0)
            {
                return;
            }
            if (deletedListItemsAttributeDescription.IsCfgType(CfgTypeMask.Link))
            {
                deleted = new XElement(deletedListItemsAttributeDescription.XName);
                foreach (XElement element in deletedElements)
                {
                    IEnumerable<XElement> keys = deletedListItemsAttributeDescription.Class.GetKeys<XElement>(element);
                    // The value attribute of the first key, taken through the deleted
                    // description's class, becomes a DBID element.
                    XElement deltaKey = new XElement("DBID".GetXName(), new XAttribute(keys.First().Attribute("value")));
                    deleted.Add(deltaKey);
                }
            }
            else if (deletedListItemsAttributeDescription.IsCfgType(CfgTypeMask.Class))
            {
                if (deletedListItemsAttributeDescription.Class.IsCfgType(CfgTypeMask.Alias))
                {
                    foreach (XElement element in deletedElements)
                    {
                        IEnumerable<XElement> keys = attributeDescription.Class.GetKeys<XElement>(element);
                        // An item without keys is skipped, and the remaining items are still
                        // processed.
                        if (keys.Count() == 0)
                        {
                            continue;
                        }
                        // Each key is renamed to the deleted description's attribute with the same
                        // Name or MappingName, so the entry uses the deletion class's element
                        // names.
                        XElement keyElement = new XElement(((ICfgListItemInfo)deletedListItemsAttributeDescription).ItemName.GetXName());
                        foreach (XElement key in keys)
                        {
                            var queryAux = attributeDescription.Class.Attributes
                                .SelectMany(attribute => deletedListItemsAttributeDescription.Class.Attributes,
                                            (attribute, attribute2) => new { attribute = attribute, attribute2 = attribute2 })
                                .Where(x => key.Name == x.attribute.XName && (x.attribute.Name == x.attribute2.Name || x.attribute.MappingName == x.attribute2.MappingName))
                                .Select(x => x.attribute2.Name);
                            keyElement.Add(new XElement(queryAux.First().GetXName(), new XAttribute("value", key.Attribute("value").Value)));
                        }
                        if (deleted == null)
                        {
                            deleted = new XElement(deletedListItemsAttributeDescription.XName);
                        }
                        deleted.Add(new XElement(keyElement));
                    }
                }
                else
                {
                    deleted = new XElement(deletedListItemsAttributeDescription.XName);
                    // Builds one default per attribute, an empty string for strings and "0" for
                    // everything else; the query is lazy and makes new elements each time it runs.
                    var zeroKeyElementsQuery = attributeDescription.Class.Attributes.Select(attr => (XNode)new XElement(attr.XName, new XAttribute("value", attr.IsCfgType(CfgTypeMask.String) ? String.Empty : "0")));
                    foreach(XElement item in deletedElements)
                    {
                        var keyQuery = zeroKeyElementsQuery.Except(item.Nodes(), CfgDescription.NameComparer).Select( elem2 => (XElement)elem2);
                        // Attributes the item lacks are filled with defaults in Index order, on
                        // the original's own item before it is copied; an item with int A=4 and no
                        // string B becomes A=4, B="".
                        addElements(item, keyQuery, attributeDescription.Class);
                        // AddFirst puts each copy before the previous ones, so the deleted items
                        // come out in reverse order.
                        deleted.AddFirst(new XElement(item));
                    }
                }
            }
            else if(deletedListItemsAttributeDescription.IsCfgType(CfgTypeMask.Integer | CfgTypeMask.String))
            {
                deleted = new XElement(deletedListItemsAttributeDescription.XName);
                foreach (XElement element in deletedElements)
                {
                    // Items without keys are skipped; only the first key's value attribute is
                    // written, under the list's item name.
                    XElement key = attributeDescription.Class.GetKeys<XElement>(element).FirstOrDefault();
                    if (key != null)
                    {
                        deleted.Add( new XElement(((ICfgListItemInfo)deletedListItemsAttributeDescription).ItemName.GetXName(), new XAttribute(key.Attribute("value"))));
                    }
                }
            }
            else
            {
                throw new NotSupportedException();
            }
        }
        
        #endregion

        #region Operation: Apply Delta

        /// <summary>
        /// Walks delta children in the given order. Empty elements are skipped unless they are
        /// key-value lists, where an empty element is an operation on the whole list. A non-delta
        /// class child is the subject class delta and goes to applyDeltaClass; a nested delta class
        /// recurses on the subject child named by its SubjectXName with its own children sorted by
        /// operation. Lists go to applyDeltaList or applyDeltaKvList.
        /// </summary>
        private static void applyDelta(XElement subjectClass, IEnumerable<XElement> deltaContentElements, CfgDescriptionClass deltaClassDescription)
        {
            foreach (XElement deltaClassElement in deltaContentElements)
            {
                CfgDescriptionAttributeReference deltaAttributeDescription = (CfgDescriptionAttributeReference)deltaClassDescription[deltaClassElement.Name.LocalName];
                if(!deltaClassElement.IsEmpty || deltaAttributeDescription.IsCfgType(CfgTypeMask.KvList))
                {
                    if (!deltaAttributeDescription.IsCfgType(CfgTypeMask.List))
                    {
                        if (!deltaAttributeDescription.IsCfgType(CfgTypeMask.Class))
                        {
                            throw new InvalidDataException("Attribute [" + deltaAttributeDescription.Name + "] has invalid type: " + deltaAttributeDescription.TypeMask);
                        }
                        else
                        {
                            if (!deltaAttributeDescription.IsCfgType(CfgTypeMask.Delta))
                            {
                                // The class delta must carry the same local name as the object it
                                // changes.
                                if (deltaClassElement.Name.LocalName != subjectClass.Name.LocalName)
                                {
                                    throw new ArgumentException("Invalid xml content");
                                }
                                applyDeltaClass(subjectClass, deltaClassElement, ((ICfgClassOperationalInfo)deltaClassDescription).SubjectClassDescription);
                            }
                            else
                            {
                                IEnumerable<XElement> deltaContentToApply = from element in deltaClassElement.Elements()
                                                                            orderby deltaAttributeDescription.Class[element.Name.LocalName].Operation descending
                                                                            select element;
                                XName subjectAttributeXName = ((ICfgNameOperationalInfo)deltaAttributeDescription).SubjectXName;
                                applyDelta(subjectClass.Element(subjectAttributeXName), deltaContentToApply, deltaAttributeDescription.Class);
                            }
                        }
                    }
                    else
                    {
                        XName subjectXName = ((ICfgNameOperationalInfo)deltaAttributeDescription).SubjectXName;
                        XElement listElement = subjectClass.Element(subjectXName);
                        if (!deltaAttributeDescription.IsCfgType(CfgTypeMask.KvList))
                        {
                            if (listElement == null)
                            {
                                CfgDescriptionClass listSubjectDescription = ((ICfgClassOperationalInfo)deltaClassDescription).SubjectClassDescription;
                                // A missing list is created empty at its Index position so later
                                // operations have a target.
                                addElement(subjectClass, listElement = new XElement(subjectXName), listSubjectDescription);
                            }
                            applyDeltaList(listElement, deltaClassElement, deltaAttributeDescription);
                        } 
                        else
                        {
                            applyDeltaKvList(listElement, deltaClassElement, (CfgDescriptionAttributeKvListDelta)deltaAttributeDescription);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Key attributes are skipped because they identify the object rather than change it. An
        /// attribute the subject lacks receives the delta element, copied on insertion because it
        /// still has a parent; an existing one is updated by performOperation, or by
        /// applyDeltaKvList for key-value lists.
        /// </summary>
        private static void applyDeltaClass(XElement subjectClass, XElement deltaClass, CfgDescriptionClass subjectClassDescription)
        {

            foreach (XElement deltaClassElement in deltaClass.Elements())
            {
                CfgDescriptionAttribute deltaAttributeDescription = subjectClassDescription[deltaClassElement.Name.LocalName];
                if (deltaAttributeDescription.IsKey)
                {
                    continue;
                }
                XElement subjectClassElement = subjectClass.Element(deltaClassElement.Name);
                if (subjectClassElement == null)
                {
                    addElement(subjectClass, deltaClassElement, subjectClassDescription);
                }
                else
                {
                    if (!deltaAttributeDescription.IsCfgType(CfgTypeMask.KvList))
                    {
                        performOperation(subjectClassElement, deltaClassElement, deltaAttributeDescription);
                    } 
                    else
                    {
                        applyDeltaKvList(subjectClassElement, deltaClassElement, deltaAttributeDescription);
                    }
                }
            }
        }

        /// <summary>
        /// An Add attribute appends all delta items to the list. Otherwise each delta entry is
        /// located in the list by key, by class comparer, or by CfgID keys for alias classes, and
        /// the attribute's operation is performed on it. An entry not found by class comparer is
        /// skipped, while the key searches use First and throw when nothing matches. A list left
        /// with no items is removed.
        /// </summary>
        private static void applyDeltaList(XElement subjectList, XElement deltaList, CfgDescriptionAttributeReference deltaAttributeDescription)
        {
            if (deltaAttributeDescription.Operation == CfgOperation.Add)
            {
                performOperation(subjectList, deltaList, deltaAttributeDescription);
            }
            else
            {
                XElement classToPerformOperation = null;
                foreach (XElement deltaKeyelement in deltaList.Elements())
                {
                    if (!deltaAttributeDescription.IsCfgType(CfgTypeMask.Class))
                    {
                        classToPerformOperation = findClassByKey(subjectList, deltaKeyelement, deltaAttributeDescription);
                    }
                    else if (!deltaAttributeDescription.Class.IsCfgType(CfgTypeMask.Alias))
                    {
                        classToPerformOperation = findClassByClass(subjectList, deltaKeyelement, deltaAttributeDescription);
                    }
                    else
                    {
                        classToPerformOperation = findClassByCfgId(subjectList, deltaKeyelement, deltaAttributeDescription);
                    }
                    if(classToPerformOperation != null)
                    {
                        performOperation(classToPerformOperation, deltaKeyelement, deltaAttributeDescription);
                    }
                }
                if (!subjectList.HasElements)
                {
                    subjectList.Remove();
                }
            }
        }

        /// <summary>
        /// An empty delta applies the attribute's operation to the whole subject list. Otherwise
        /// each delta item is matched in the subject by the Comparer: a match recurses one level
        /// deeper, and an unmatched item is accepted only for an Add attribute, which appends it.
        /// </summary>
        private static void applyDeltaKvList(XElement subjectList, XElement deltaList, CfgDescriptionAttribute deltaAttributeDescription)
        {
            if (!deltaList.IsEmpty)
            {
                foreach (XElement pair in deltaList.Elements())
                {
                    XElement subjPair = subjectList.Elements().FirstOrDefault( subjElement => deltaAttributeDescription.Comparer.Equals(subjElement, pair) );
                    if(subjPair == null)
                    {   
                        //If there is no such pair in subjectList, then delta pair should be added to the subject list
                        if (deltaAttributeDescription.Operation != CfgOperation.Add)
                        {
                            throw new ArgumentException("Invalid xml content");
                        }
                        performOperation(subjectList, pair, deltaAttributeDescription);
                    }
                    else
                    {
                        applyDeltaKvList(subjPair, pair, deltaAttributeDescription);
                    }
                }
            }
            else
            {
                performOperation(subjectList, deltaList, deltaAttributeDescription);
            }
        }

        /// <summary>
        /// Performs the attribute's operation. Change copies a key-value value attribute, applies a
        /// class delta, or updates a primitive through changePrimitive. Remove deletes the subject
        /// element. Add appends the delta element for key-value lists or cleaned copies of its
        /// children otherwise. Any other operation throws.
        /// </summary>
        private static void performOperation(XElement subjectElement, XElement deltaElement, CfgDescriptionAttribute attributeDescription)
        {
            switch (attributeDescription.Operation)
            {
                // ComplexChange Operation: as if compare to its old value
                case CfgOperation.Change:
                    if (attributeDescription.IsCfgType(CfgTypeMask.KvList))
                    {
                        subjectElement.Attribute("value").Value = deltaElement.Attribute("value").Value;
                    }
                    else if(attributeDescription.IsCfgType(CfgTypeMask.Class))
                    {
                        applyDeltaClass(subjectElement, deltaElement, ((CfgDescriptionAttributeReferenceClass)attributeDescription).Class);
                    }
                    else
                    {
                        changePrimitive(subjectElement, deltaElement, attributeDescription);
                    }
                    break;
                
                // Remove Operation: as if to null
                case CfgOperation.Remove:
                    if (attributeDescription.IsCfgType(CfgTypeMask.KvList))
                    {
                        XElement parent = subjectElement.Parent;
                        subjectElement.Remove();
                        // A key-value container left with no nodes is removed too, so no empty
                        // container remains after its last item is deleted.
                        if(parent.IsEmpty)
                        {
                            parent.Remove();
                        }
                    }
                    else
                    {
                        subjectElement.Remove();
                    }
                    
                    break;
                
                // Add Operation
                case CfgOperation.Add:
                    if (attributeDescription.IsCfgType(CfgTypeMask.KvList))
                    {
                        subjectElement.Add(deltaElement);
                    }
                    else
                    {
                        // Added items lose child elements whose value is empty. A child with no
                        // value attribute is kept.
                        subjectElement.Add(deltaElement.Elements().Select(element => cleanUpElement(element)));
                    }
                    break;

                default:
                    throw new InvalidOperationException("Invalid Operation: " + attributeDescription.Operation);
            }
        }

        /// <summary>
        /// For class subjects, each item's first key is compared with the delta entry; for other
        /// subjects, the item itself is compared.
        /// </summary>
        private static XElement findClassByKey(XElement classList, XElement deltaKey, CfgDescriptionAttributeReference deltaAttributeDescription)
        {
            CfgDescriptionAttributeReference subjAttrDesc = (CfgDescriptionAttributeReference)((ICfgAttributeOperationalInfo)deltaAttributeDescription).SubjectAttributeDescription;
            bool isClass = subjAttrDesc.IsCfgType(CfgTypeMask.Class);
            return classList.Elements().First(elem => deltaAttributeDescription.Comparer.Equals(isClass ? (XNode)subjAttrDesc.Class.GetKeys<XElement>(elem).First<XElement>() : elem, deltaKey));
        }

        /// <summary>
        /// FirstOrDefault returns null for an unmatched entry, which applyDeltaList then skips.
        /// </summary>
        private static XElement findClassByClass(XElement classList, XElement @class, CfgDescriptionAttributeReference deltaAttributeDescription)
        {
            return classList.Elements().FirstOrDefault(element => deltaAttributeDescription.Class.EqualityComparer.Equals(element, @class));
        }

        /// <summary>
        /// Delta keys come from the delta class and item keys from the subject class; SequenceEqual
        /// compares them pairwise in order, so both must yield the same number of keys in the same
        /// order.
        /// </summary>
        private static XElement findClassByCfgId(XElement classList, XElement @class, CfgDescriptionAttributeReference deltaAttributeDescription)
        {
            CfgDescriptionAttributeReference subjAttrDesc = (CfgDescriptionAttributeReference)((ICfgAttributeOperationalInfo)deltaAttributeDescription).SubjectAttributeDescription;
            IEnumerable<XNode> deltaKeys = deltaAttributeDescription.Class.GetKeys<XNode>(@class);
            return classList.Elements().First(elem =>
                deltaKeys.SequenceEqual(subjAttrDesc.Class.GetKeys<XNode>(elem), deltaAttributeDescription.Comparer)
            );
        }

        /// <summary>
        /// For strings, a delta without a value attribute removes the subject element, while an
        /// empty value is written as is. For enums, integers and links, a delta value equal to the
        /// current one resets it to "0" (CfgFlag enum items stay unchanged), and a different value
        /// replaces it; current 5 with delta 5 gives 0, and delta 6 gives 6.
        /// </summary>
        private static void changePrimitive(XElement subjectElement, XElement deltaElement, CfgDescriptionAttribute attributeDescription)
        {
            if (attributeDescription.IsCfgType(CfgTypeMask.String))
            {
                String value = deltaElement.Attribute("value") != null ? deltaElement.Attribute("value").Value : null;
                if (value == null)
                {
                    subjectElement.Remove();
                    return;
                }
                subjectElement.SetAttributeValue("value", deltaElement.Attribute("value").Value);
            }
            
            else if (attributeDescription.IsCfgType(CfgTypeMask.Enum | CfgTypeMask.Integer | CfgTypeMask.Link))
            {
                if (subjectElement.Attribute("value").Value.Equals(deltaElement.Attribute("value").Value))
                {
                    if ( (!attributeDescription.IsCfgType(CfgTypeMask.Enum)) || 
                         (!(attributeDescription is CfgDescriptionAttributeEnumItem<CfgFlag>)) 
                       )
                    {
                        subjectElement.SetAttributeValue("value", "0");
                    }
                }
                else
                {
                    subjectElement.SetAttributeValue("value", deltaElement.Attribute("value").Value);
                }
            }
            else
            {
                throw new InvalidDataException("Attribute [" + attributeDescription.Name + "] has invalid type: " + attributeDescription.TypeMask);
            }
        }

        #endregion

        /// <summary>
        /// Inserts after the last child whose attribute Index is below the new one, or first if
        /// none is, keeping children in description order. With existing Index 1 and 3, a new Index
        /// 2 goes after the Index 1 child; with an equal Index it goes before the existing one.
        /// Null is ignored, and an element that already has a parent is copied.
        /// </summary>
        private static void addElement(XElement subjectClass, XElement elementToAdd, CfgDescriptionClass subjectClassDescription)
        {
            if (elementToAdd == null)
            {
                return;
            }
            CfgDescriptionAttribute deltaAttributeDescription = subjectClassDescription[elementToAdd.Name.LocalName];
            XElement lastEnumeratedItem = subjectClass.Elements().LastOrDefault(element => subjectClassDescription[element.Name.LocalName].Index < deltaAttributeDescription.Index);

            if (lastEnumeratedItem != null)
            {
                lastEnumeratedItem.AddAfterSelf(elementToAdd);
            }
            else
            {
                subjectClass.AddFirst(elementToAdd);
            }
        }

        /// <summary>
        /// Elements are inserted one at a time, so each placement sees those inserted before it.
        /// </summary>
        private static void addElements(XElement subjectClass, IEnumerable<XElement> elementsToAdd, CfgDescriptionClass subjectClassDescription)
        {
            foreach (XElement elementToAdd in elementsToAdd)
            {
                addElement(subjectClass, elementToAdd, subjectClassDescription);
            }
        }

        /// <summary>
        /// Removes the children whose value attribute is empty from the delta element itself,
        /// changing the delta document, and returns the same element.
        /// </summary>
        private static XElement cleanUpElement(XElement deltaElement)
        {
            // A child with no value attribute is kept.
            deltaElement.Elements().Where(element => element.Attribute("value") != null && element.Attribute("value").Value == String.Empty).Remove();
            return deltaElement;
        }

        /// <summary>
        /// Strips default content in place: empty string values, non-string values that are empty
        /// or "0", and childless elements without attributes other than key-value lists. It then
        /// recurses into class references and into each item of class lists. An int holding "0", a
        /// string holding "" and an empty class list are all removed, while an empty key-value list
        /// is kept.
        /// </summary>
        private static void cleanUpClass(XElement @class, CfgDescriptionClass classDescription)
        {
            @class.Elements().Where(elem => elem.HasAttributes && classDescription[elem.Name.LocalName].IsCfgType(CfgTypeMask.String) && elem.Attribute("value").Value == String.Empty).Remove();
            @class.Elements().Where(elem => elem.HasAttributes && !classDescription[elem.Name.LocalName].IsCfgType(CfgTypeMask.String) && (elem.Attribute("value").Value == String.Empty || elem.Attribute("value").Value == "0")).Remove();
            @class.Elements().Where(elem => !elem.HasAttributes && !elem.HasElements && !classDescription[elem.Name.LocalName].IsCfgType(CfgTypeMask.KvList)).Remove();
            var query = @class.Elements().Where(elem => !elem.HasAttributes && elem.HasElements && ((CfgDescriptionAttributeReference)classDescription[elem.Name.LocalName]).IsCfgType(CfgTypeMask.Class));
            foreach (XElement element in query)
            {
                CfgDescriptionAttributeReference attribute = ((CfgDescriptionAttributeReference)classDescription[element.Name.LocalName]);
                if (attribute.IsCfgType(CfgTypeMask.List))
                {
                    foreach (XElement subElement in element.Elements())
                    {
                        cleanUpClass(subElement, attribute.Class);
                    }
                }
                else
                {
                    cleanUpClass(element, attribute.Class);
                }
            }
        }

        #endregion
    }
}
