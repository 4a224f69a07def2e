using System;
using System.Collections;
using VegaControl;

namespace ObnoTor.FormFlottante
{
    // Collection de control Form
    [Serializable()]
    public class TabForms : System.Collections.CollectionBase
    {
        // Le conteneur de TabForms
        internal ConteneurTabForm _ConteneurTabForm;

        // Constructeur
        public TabForms(ConteneurTabForm ConteneurTabForm)
        {
            // This container is given to every TabForm inserted.
            _ConteneurTabForm = ConteneurTabForm;
        }

        // Indexeur
        public TabForm this[int index]
        {
            get { return (TabForm)List[index]; }
            // Replacing an item goes through OnSet, not OnInsert, so Encrage is not called; the
            // container is assigned here after the swap.
            set
            {
                List[index] = value;
                value.ConteneurTabForm = this._ConteneurTabForm;
            }
        }

        // Add un code
        public int Add(TabForm value)
        {
            return List.Add(value);
        }

        // Add un tableau de code
        public void Add(TabForm[] value)
        {
            // Each item goes through OnValidate and OnInsert. If one throws, the items added
            // before it stay in the list.
            foreach (TabForm item in value) { List.Add(item); }
        }

        // Recherche un code dans la collection
        public int IndexOf(TabForm value)
        {
            return List.IndexOf(value);
        }

        // Ins?re un code dans la collection
        public void Insert(int index, TabForm value)
        {
            List.Insert(index, value);
        }

        // Supprime un code de la collection
        public void Remove(TabForm value)
        {
            List.Remove(value);
        }

        // Contient un code ?
        public bool Contains(TabForm value)
        {
            return (List.Contains(value));
        }

        // Ajout ? la collection
        protected override void OnInsert(int index, Object value)
        {
            // Runs before the item is stored, so if Encrage throws, the item is not added.
            if (!(value is TabForm))
                throw new ArgumentException("value must be of type TabForm.", "value");

            // Assigne le conteneur
            (value as TabForm).ConteneurTabForm = this._ConteneurTabForm;
            (value as TabForm).Encrage();
        }

        // Retrait de la collection
        protected override void OnRemove(int index, Object value)
        {
            // Removal leaves the item's ConteneurTabForm set.
            if (!(value is TabForm))
                throw new ArgumentException("value must be of type TabForm.", "value");
        }

        // Modifie un ?l?ment de la collection
        protected override void OnSet(int index, Object oldValue, Object newValue)
        {
            if (!(newValue is TabForm))
                throw new ArgumentException("newValue must be of type TabForm.", "newValue");

        }

        // Validation des ?l?ments de la collection
        protected override void OnValidate(Object value)
        {
            if (!(value is TabForm))
                throw new ArgumentException("value must be of type TabForm.");
        }
    }
}
