using System;
using System.Collections.Generic;
namespace IOLicence
{
    /// <summary>
    /// Listing des droits du poste courant
    /// </summary>
    public class Rights
    {
        //array de droits
        private bool[] _Rights = new bool[(int)Enum.GetValues(typeof(CSTRights)).GetValue(Enum.GetValues(typeof(CSTRights)).Length - 1)+1];
        /// <summary>
        /// The array is sized to the highest CSTRights value plus one, so each right is indexed by
        /// its numeric value and gaps in the enum leave unused slots.
        /// </summary>
        public Rights(params CSTRights[] RightsToAdd)
        {
            for (int i = 0; i < _Rights.Length; i++)
                _Rights[i] = false;
            // Slot 0 is always granted; RevokeExcept treats it as CSTRights.NoRightsNeeded, so
            // checks against it always pass.
            _Rights[0] = true;
            //Add des droits 'normaux'
            Add(RightsToAdd);
        }
        /// <summary>
        /// Returns the rights whose slot is set, which always includes slot 0; unused slots between
        /// enum values are never set by the enum-based methods.
        /// </summary>
        public List<CSTRights> GetActifRights()
        {
            List<CSTRights> AssociatedRights = new List<CSTRights>();
            for (int i = 0; i < _Rights.Length; i++)
			{
                if (_Rights[i])
                    AssociatedRights.Add((CSTRights)i);
			}
            return AssociatedRights;
        }

        /// <summary>
        /// bValue true grants every slot and false grants only slot 0.
        /// </summary>
        public Rights(bool bValue)
        {
            for (int i = 0; i < _Rights.Length; i++)
                _Rights[i] = bValue;
            _Rights[0] = true;
        }
        //Chargement d'une série de droits depuis une chaine
        public static Rights FromString(string RightsStr, bool bDefault)
        {
            // Rights not covered by a short string keep bDefault; for example "YN" with bDefault
            // true leaves every right from index 2 on granted.
            Rights myRights = new Rights(bDefault);

            foreach (CSTRights RightNo in Enum.GetValues(typeof(CSTRights)))
            {
                // Only 'Y' or 'y' grants; any other character, such as '-' or 'N', revokes the
                // right at that position.
                if (RightsStr.Length > (int)RightNo)
                    if (RightsStr[(int)RightNo] == 'Y' || RightsStr[(int)RightNo] == 'y')
                        myRights._Rights[(int)RightNo] = true;
                    else
                        myRights._Rights[(int)RightNo] = false;
            }
            return myRights;
        }
        /// <summary>
        /// Reactualise une chaine de droits (string) en la celle si nécessaire et remplaçant le droit xxx par yyy
        /// </summary>
        /// <param name="RightsStr">chaine des droits actuels</param>
        /// <param name="RightToChange">droit à changer/affecter</param>
        /// <param name="RightValue">valeur du droit</param>
        /// <returns>chaine des droits mis à jour</returns>
        public static string ChangeStringRight(string RightsStr, CSTRights RightToChange, bool RightValue)
        {
            // The result always has the full rights length: a longer input is cut, and a shorter
            // one is padded with '-', which FromString reads as not granted.
            char[] StrToReturn = new char[(int)Enum.GetValues(typeof(CSTRights)).GetValue(Enum.GetValues(typeof(CSTRights)).Length - 1) + 1];//+1 parce que les tableaux sont numérotés de 0 à Length-1
                                                       //On calcule d'abord une liste de droits de la même longueure que les droits transmis
            int Cnt = 0;
            // The loop variable c is not used; the foreach only drives Cnt across every slot.
            foreach (char c in StrToReturn)
            {
                if (Cnt < RightsStr.Length)
                    StrToReturn[Cnt] = RightsStr[Cnt];
                else
                    StrToReturn[Cnt] = '-';
                Cnt++;
            }

            //Ensuite on parcoure les droit à affecter :
            if (RightValue)
                StrToReturn[(int)RightToChange] = 'Y';
            else
                StrToReturn[(int)RightToChange] = 'N';
            return new string(StrToReturn);
        }
        /// <summary>
        /// Reactualise une chaine de droits (string) en la celle si nécessaire et remplaçant le droit xxx par yyy
        /// </summary>
        /// <param name="RightsStr">chaine des droits actuels</param>
        /// <param name="RightsToAdd">liste de droits à changer/affecter</param>
        /// <param name="RightValue">valeur des droits</param>
        /// <returns>chaine des droits mis à jour</returns>
        public static string ChangeStringRight(string RightsStr, bool RightValue, params CSTRights[] RightsToAdd)
        {
            // Same padding rule as the single-right overload; every right in RightsToAdd receives
            // the same RightValue.
            char[] StrToReturn = new char[(int)Enum.GetValues(typeof(CSTRights)).GetValue(Enum.GetValues(typeof(CSTRights)).Length - 1) + 1];//+1 parce que les tableaux sont numérotés de 0 à Length-1
            //On calcule d'abord une liste de droits de la même longueure que les droits transmis
            int Cnt = 0;
            foreach (char c in StrToReturn)
            {
                if (Cnt < RightsStr.Length)
                    StrToReturn[Cnt] = RightsStr[Cnt];
                else
                    StrToReturn[Cnt] = '-';
                Cnt++;
            }
            //Ensuite on parcoure les droit à affecter :
            foreach (CSTRights RightToChange in RightsToAdd)
            {
                if (RightValue)
                    StrToReturn[(int)RightToChange] = 'Y';
                else
                    StrToReturn[(int)RightToChange] = 'N';
            }
            return new string(StrToReturn);
        }
        //Sauvegarde des droits sous forme de chaine
        public string SaveToString()
        {
            // Only 'Y' and '-' are written, so a string saved here reloads through FromString to
            // the same rights.
            string strReturn = "";
            lock (this)
            {
                foreach (bool bRight in _Rights)
                    if (bRight)
                        strReturn += "Y";
                    else
                        strReturn += "-";
            }
            return strReturn;
        }
        public override string ToString()
        {
            return SaveToString();
        }

        //Surcharge de l'accès aux droits
        public bool this[CSTRights iRights]
        {
            get
            {
                return _Rights[(int)iRights];
            }
            set
            {
                // The getter takes no lock; only the write is serialised.
                lock (this)
                {
                    _Rights[(int)iRights] = value;
                }
            }
        }

        //Surcharge de l'accès aux droits avec le nom d'une table
        public bool this[string Table]
        {
            get
            {
                bool bReturn = true;
                // A table needs every right listed for it, so an empty list means writing is
                // allowed.
                foreach (CSTRights r in CSTDroitsEcritureFichiers.Get(Table))
                    if (!_Rights[(int)r])
                    { bReturn = false; break; }
                return bReturn;
            }
        }

        //x && OtherRights and store it in x
        public void LogicalAnd(Rights OtherRights)
        {
            // Locks are taken in the order this, then OtherRights; two threads calling
            // a.LogicalAnd(b) and b.LogicalAnd(a) at the same time can deadlock.
            lock (this)
            {
                lock (OtherRights)
                {
                    //Création d'un nouveau tableau plus proche du if pour respecter le principe de write once
                    bool[] Droits = new bool[this._Rights.GetLength(0)];
                    for (int i = 0; i < this._Rights.GetLength(0); i++)
                    {
                        // Slot 0 stays true whatever OtherRights holds.
                        if (i == 0
                        || (this._Rights[i] && OtherRights._Rights[i])
                        )
                            Droits[i] = true;
                        else
                            Droits[i] = false;
                    }
                    this._Rights = Droits;
                }
            }
        }

        //x || OtherRights and store it in x
        public void LogicalOr(Rights OtherRights)
        {
            // The result takes the longer length; when OtherRights is at least as long, its array
            // is copied so the two never share storage. This method takes no lock.
            if (this._Rights.GetLength(0) > OtherRights._Rights.GetLength(0))
            {
                for (int i = 0; i < OtherRights._Rights.GetLength(0); i++)
                    this._Rights[i] |= OtherRights._Rights[i];
            }
            else
            {
                bool[] Old = this._Rights;
                this._Rights = new bool[OtherRights._Rights.GetLength(0)];
                OtherRights._Rights.CopyTo(this._Rights,0);
                for (int i = 0; i < Old.GetLength(0); i++)
                    this._Rights[i] |= Old[i];
            }
        }

        //True si au moins un des droits de ControlRights est présent dans x
        public bool ContainsAtLeastOne(params CSTRights[] ControlRights)
        {
            // An empty list counts as satisfied, as with ContainsAll; passing null throws.
            if (ControlRights.Length == 0) return true;
            foreach (CSTRights iRights in ControlRights)
                if (_Rights[(int)iRights])
                    return true;
            return false;
        }
        //True si x && RightsTotest == RightsTotest
        public bool ContainsAll(params CSTRights[] ControlRights)
        {
            if (ControlRights != null)
                foreach (CSTRights iRights in ControlRights)
                    if (!_Rights[(int)iRights])
                        return false;
            return true;
        }
        //True si x && RightsTotest == RightsTotest
        public bool Contains(params CSTRights[] ControlRights)
        {
            // A null or empty list counts as satisfied.
            if (ControlRights != null)
                foreach (CSTRights iRights in ControlRights)
                    if (!_Rights[(int)iRights])
                        return false;
            return true;
        }
        //True si l'un des controlrights est valide (test chaque liste de ControlRights)
        public bool Contains(CSTRights[][] ControlRights)
        {
            // Each inner array is tried as one alternative; an empty outer array returns false and
            // a null one returns true.
            if (ControlRights != null)
            {
                foreach (CSTRights[] tab in ControlRights)
                    if (Contains(tab))
                        return true;
                return false;
            }
            return true;
        }
        public void Add(params CSTRights[] RightsToAdd)
        {
            foreach (CSTRights iRights in RightsToAdd) _Rights[(int)iRights] = true;
        }
        public void Revoke(params CSTRights[] RightsToRevoke)
        {
            foreach (CSTRights iRights in RightsToRevoke) _Rights[(int)iRights] = false;
        }

        //Permet de mettre tous les droits à false sauf RightsToGrant et pas à true
        public void RevokeExcept(params CSTRights[] RightsToGrant)
        {
            // Building Excepted through the params constructor already sets slot 0; the two
            // explicit assignments keep NoRightsNeeded and Connected in every case.
            Rights Excepted = new Rights(RightsToGrant);
            //On exclut le 'NoRightsNeeded' et le connecté dans tous les cas
            Excepted[CSTRights.NoRightsNeeded] = true;
            Excepted[CSTRights.Connected] = true;

            for (int i = 0; i < _Rights.Length; i++)
                if (_Rights[i] && !Excepted[(CSTRights)i])
                    _Rights[i] = false;

        }

    }

}
