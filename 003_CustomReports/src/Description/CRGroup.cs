/*
 * Groups other report elements under an optional text label and passes each tree-wide operation on
 * to them. Every override first calls the base implementation on the group itself, then repeats
 * the same call on each child in array order, so nested groups are walked depth-first. A null
 * Objects array is treated as a group with no children.
 */
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections.Generic;

using ManagedReports.Elements;
using ManagedReports.Expressions;
using ManagedReports.DataConnectors;

using CustomReports.Data;
using CustomReports.Editor;

namespace CustomReports.Description
{
    /// <summary>
    /// Un élément de type groupe, qui ne fait qu'assembler d'autres élements
    /// </summary>
    public class CRGroup : CRElement
    {
        /// <summary>
        /// Marks this element as a group for code that branches on the element kind.
        /// </summary>
        internal override CustomReportTypeElement TypeOfElement
        {
            get { return CustomReportTypeElement.Group; }
        }

        /// <summary>
        /// An empty string means no label, and ToString then falls back to a generic caption.
        /// </summary>
        internal string _Id = "";
        /// <summary>
        /// May be null; every traversal below then treats the group as having no children.
        /// </summary>
        internal CRElement[] _Objects;

        /// <summary>
        /// Identifiant textuel
        /// </summary>
        [XmlElement("id"), DefaultValue("")]
        [Category("Général")]
        [DisplayName("Notes/Commentaires")]
        public string Id
        {
            get { return _Id; }

            set { _Id = value; }
        }

        /// <summary>
        /// Eléments à placer
        /// </summary>
        [XmlElement("object"), DefaultValue(null)]
        [Category("Logique de rendu")]
        [DisplayName("Elements")]
        [Editor(typeof(CRElementsCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CRElement[] Objects
        {
            get { return _Objects; }

            set { _Objects = value; }
        }

        public override string ToString()
        {
            if (_Id != "")
                return _Id;
            return "Groupe d'éléments";
        }

        /// <summary>
        /// The base call adds the group's own contribution first, then each child adds its own, so
        /// the list comes out in pre-order.
        /// </summary>
        internal override void CollectObjects(List<CRElement> elements)
        {
            base.CollectObjects(elements);
            if (_Objects != null)
                foreach (CRElement elementToDraw in _Objects)
                    elementToDraw.CollectObjects(elements);
        }

        internal override void CollectFields(List<ManagedReports.DataConnectors.ConnectorDesc.Field> fields)
        {
            base.CollectFields(fields);
            if (_Objects != null)
                foreach (CRElement elementToDraw in _Objects)
                    elementToDraw.CollectFields(fields);
        }

        /// <summary>
        /// Unlike the other traversals, this one also skips null entries in the array, so an empty
        /// slot does not stop the callback from reaching later elements.
        /// </summary>
        public override void ExecuteCallBackOnElements(CustomReportDesc.OnElementEventHandler callback)
        {
            base.ExecuteCallBackOnElements(callback);
            if (_Objects != null)
                foreach (CRElement elementToDraw in _Objects)
                    if (elementToDraw != null)
                        elementToDraw.ExecuteCallBackOnElements(callback);
        }

        /// <summary>
        /// The base cleanup runs on the group before any child is cleaned.
        /// </summary>
        public override void Cleanup(CustomBuildArgs args)
        {
            base.Cleanup(args);
            if (_Objects != null)
                foreach (CRElement elementToDraw in _Objects)
                    elementToDraw.Cleanup(args);
        }
    }
}
