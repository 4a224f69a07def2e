/*
 * Describes one comparison used for conditional display, stores it in XML and edits it in a
 * property grid, and evaluates it against the current row while a report is drawn. Each side is
 * either a data field, a constant that may contain super variables, or the Id of another condition
 * whose boolean result becomes the operand. Cleanup rewrites the constants with static super
 * variables resolved, and Resolve reads them through SuperVar for each row. FetchCondition finds a
 * condition by Id in a shared array and hands that array to the match, so nested conditions named
 * by Field1IF or Field2IF can be found in turn. The RecordChanged operator keeps the last value it
 * saw, so its result depends on the order in which rows are resolved.
 */
using MemberwiseEqualityW2;
using VReport;
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Xml.Serialization;
using RepGestionBase;
using DocumentObjet;
using System.Drawing.Design;
using static ManagedReports.DataConnectors.ConnectorDesc;


using CustomReports.Editor;


namespace CustomReports.Description
{
    /// <summary>
    /// Condition pour affichage conditionnel
    /// </summary>
    [TypeConverter(typeof(CustomReportPropertyGridConverter<CRCondition>))]
    [Editor(typeof(NullifiableValueUITypeEditor<CRCondition>), typeof(UITypeEditor))]
    public class CRCondition
    {
        internal string _Id;
        [XmlElement("id")]
        [DefaultValueAttribute(null)]
        [CategoryAttribute("Données")]
        [DisplayNameAttribute("Identifiant")]
        [DescriptionAttribute("Identifiant de la condition")]
        public string Id { get { return _Id; } set { _Id = value; } }
        
        internal CustomReportField _Field1;
        [XmlElement("field1")]
        [DefaultValueAttribute(null)]
        [CategoryAttribute("Données")]
        [DisplayNameAttribute("Valeur 1")]
        [DescriptionAttribute("Valeur 1 de la condition")]
        [TypeConverter(typeof(CustomReportPropertyGridConverter<CustomReportField>))]
        [Editor(typeof(FieldUITypeEditor), typeof(UITypeEditor))]
        public CustomReportField Field1 { get { return _Field1; } set { _Field1 = value; } }
        
        /// <summary>
        /// Only ToString reads this level here, printing it in parentheses after the text of field
        /// 1.
        /// </summary>
        internal int _Level1 = -1;
        [XmlElement("level1")]
        [DefaultValueAttribute(-1)]
        [CategoryAttribute("Données")]
        [DisplayNameAttribute("Valeur 1, niveau de calcul")]
        [DescriptionAttribute("Index du niveau sur lequel est calculée la valeur 1, -1 pour le total général")]
        public int Level1 { get { return _Level1; } set { _Level1 = value; } }
        
        /// <summary>
        /// Used for side 1 only when Field1 is null: Field1 wins over this constant, and this
        /// constant wins over Field1IF.
        /// </summary>
        internal string _Field1Cst;
        [XmlElement("field1cst")]
        [DefaultValueAttribute(null)]
        [CategoryAttribute("Données")]
        [DisplayNameAttribute("Valeur 1 (constante)")]
        [DescriptionAttribute("Constante à substituer à la valeur 1 si elle n'est pas définie ou indisponible")]
        public string Field1Cst { get { return _Field1Cst; } set { _Field1Cst = value; } }
        
        /// <summary>
        /// Holds the Id of another CRCondition whose boolean result becomes side 1; it is looked up
        /// through _Conditions and tried only when Field1 and Field1Cst are both null.
        /// </summary>
        internal string _Field1IF;
        [XmlElement("field1IF")]
        [DefaultValueAttribute(null)]
        [CategoryAttribute("Données")]
        [DisplayNameAttribute("Valeur 1 (condition)")]
        [DescriptionAttribute("Condition à substituer à la valeur 1 si elle n'est pas définie ou indisponible")]
        public string Field1IF { get { return _Field1IF; } set { _Field1IF = value; } }
        
        internal CustomReportField _Field2;
        [XmlElement("field2")]
        [DefaultValueAttribute(null)]
        [CategoryAttribute("Données")]
        [DisplayNameAttribute("Valeur 2")]
        [DescriptionAttribute("Valeur 2 de la condition")]
        [TypeConverter(typeof(CustomReportPropertyGridConverter<CustomReportField>))]
        [Editor(typeof(FieldUITypeEditor), typeof(UITypeEditor))]
        public CustomReportField Field2 { get { return _Field2; } set { _Field2 = value; } }
        
        internal int _Level2 = -1;
        [XmlElement("level2")]
        [DefaultValueAttribute(-1)]
        [CategoryAttribute("Données")]
        [DisplayNameAttribute("Valeur 2, niveau de calcul")]
        [DescriptionAttribute("Index du niveau sur lequel est calculée la valeur 2, -1 pour le total général")]
        public int Level2 { get { return _Level2; } set { _Level2 = value; } }
        
        internal string _Field2Cst;
        [XmlElement("field2cst")]
        [DefaultValueAttribute(null)]
        [CategoryAttribute("Données")]
        [DisplayNameAttribute("Valeur 2 (constante)")]
        [DescriptionAttribute("Constante à substituer à la valeur 2 si elle n'est pas définie ou indisponible")]
        public string Field2Cst { get { return _Field2Cst; } set { _Field2Cst = value; } }
        
        internal string _Field2IF;
        [XmlElement("field2IF")]
        [DefaultValueAttribute(null)]
        [CategoryAttribute("Données")]
        [DisplayNameAttribute("Valeur 2 (condition)")]
        [DescriptionAttribute("Condition à substituer à la valeur 2 si elle n'est pas définie ou indisponible")]
        public string Field2IF { get { return _Field2IF; } set { _Field2IF = value; } }
        
        /// <summary>
        /// Selects the branch taken in Resolve: RecordChanged ignores side 2, and And/Or treat both
        /// sides as booleans.
        /// </summary>
        internal VReport.Constantes.ConditionOperator _Operator;
        [XmlElement("operator")]
        [DefaultValueAttribute(VReport.Constantes.ConditionOperator.Equal)]
        [CategoryAttribute("Données")]
        [DisplayNameAttribute("Opérateur")]
        [DescriptionAttribute("Fonction mathématique de comparaison des deux valeurs")]
        public VReport.Constantes.ConditionOperator Operator { get { return _Operator; } set { _Operator = value; } }
        
        /// <summary>
        /// Last side-1 value seen by RecordChanged. FetchCondition returns the same instance to
        /// every caller, so all elements that use this condition share one sequence of values.
        /// </summary>
        private IComparable _LastField1ValueForChangeMonitoring;
        
        /// <summary>
        /// Builds a one-line label such as "c1: A(2) &gt;= 10". A field side prints its text with
        /// its level in parentheses; otherwise the constant is printed, or the condition Id when
        /// the constant is an empty string. An unknown operator prints "?", and a null Id prints as
        /// nothing before the colon.
        /// </summary>
        public override string ToString()
        {
        	string strF1 = CRItem.FieldToString(_Field1);
        	if (strF1 == "")
        	{
        		strF1 = _Field1Cst;
        		if (strF1 == "") strF1 = _Field1IF;
        	}
        	else
        	{
        		strF1 = strF1 + "(" + _Level1.ToString() + ")";
        	}
        	string strF2 = CRItem.FieldToString(_Field2);
        	if (strF2 == "")
        	{
        		strF2 = _Field2Cst;
        		if (strF2 == "") strF2 = _Field2IF;
        	}
        	else
        	{
        		strF2 = strF2 + "(" + _Level2.ToString() + ")";
        	}
        	string symb = "?";
        	switch (_Operator)
        	{
        		case Constantes.ConditionOperator.Equal: symb = "="; break;
        		case Constantes.ConditionOperator.Different: symb = "<>"; break;
        		case Constantes.ConditionOperator.GreaterOrEqual: symb = ">="; break;
        		case Constantes.ConditionOperator.Greater: symb = ">"; break;
        		case Constantes.ConditionOperator.LessOrEqual: symb = "<="; break;
        		case Constantes.ConditionOperator.Less: symb = "<"; break;
        		case Constantes.ConditionOperator.And: symb = "AND"; break;
        		case Constantes.ConditionOperator.Or: symb = "OR"; break;
        	}
        	return (_Id == null ? "" : _Id) + ": " + strF1 + " " + symb + " " + strF2;
        }
        
        /// <summary>
        /// Array of all the report's conditions, set by FetchCondition on the instance it returns.
        /// Resolve searches it for the conditions named by Field1IF and Field2IF, so a condition
        /// not obtained through FetchCondition has no array to search.
        /// </summary>
        internal CRCondition[] _Conditions;
        
        /// <summary>
        /// Rewrites both constants in place with their static super variables resolved, so the
        /// SuperVar call in Resolve works on the resolved text. Null constants stay null.
        /// </summary>
        internal void Cleanup(CustomReports.Data.CustomBuildArgs args)
        {
			if (_Field1Cst != null)
        	{
        		_Field1Cst = args.Report.ResolveStaticSuperVars(args, _Field1Cst, false);
        	}
			if (_Field2Cst != null)
        	{
        		_Field2Cst = args.Report.ResolveStaticSuperVars(args, _Field2Cst, false);
        	}
        }
        
        /// <summary>
        /// Computes the two operands for the current row, then applies the operator. When either
        /// side is a field, that field's info converts both operands, so they compare in the
        /// field's type; if the field has no info, both stay null. Without a field, the SuperVar
        /// result or the nested condition's boolean is used as is.
        /// </summary>
        internal bool Resolve(CustomReportFormater formater, CustomReports.Drawing.CustomReportDrawingPage page, CustomReports.Drawing.CustomReportDrawingContent content)
        {
        	IComparable f1 = null;
        	IComparable f2 = null;
        	// Side 2 is taken in this order: Field2, then Field2Cst, then the nested condition
        	// Field2IF.
        	if (_Field1 != null)
        	{
        		Field.StaticFieldInfo sfi = content.Data.GetFieldInfo(_Field1);
        		if (sfi != null)
        		{
        			f1 = sfi.ConvertToComparable(content.Data.GetValue(_Field1, null, content.RowIndex));
        			if (_Field2 != null)
        			{
        				f2 = sfi.ConvertToComparable(content.Data.GetValue(_Field2, null, content.RowIndex));
					}
					else if (_Field2Cst != null)
                	{
                		f2 = sfi.ConvertToComparable(formater.SuperVar(page, content, _Field2Cst));
            		}
					else if (Field2IF != null)
					{
						// The nested condition's result is a boxed bool, used here without
						// conversion by the field info.
						f2 = (IComparable)FetchCondition(_Conditions, Field2IF).Resolve(formater, page, content);
					}
        		}
        	}
        	else if (_Field2 != null)
        	{
        		Field.StaticFieldInfo sfi = content.Data.GetFieldInfo(_Field2);
        		if (sfi != null)
        		{
        			f2 = sfi.ConvertToComparable(content.Data.GetValue(_Field2, null, content.RowIndex));
        			if (_Field1 != null)
        			{
        				f1 = sfi.ConvertToComparable(content.Data.GetValue(_Field1, null, content.RowIndex));
					}
					else if (_Field1Cst != null)
                	{
                		f1 = sfi.ConvertToComparable(formater.SuperVar(page, content, _Field1Cst));
                	}
					else if (Field1IF != null)
					{
						f1 = (IComparable)FetchCondition(_Conditions, Field1IF).Resolve(formater, page, content);
					}
        		}
        	}
        	else
        	{
				// Neither side is a field, so both operands come straight from SuperVar or from
				// nested conditions, and the comparison relies on CompareTo of the first value's
				// own type.
				if (_Field1Cst != null)
            	{
            		f1 = formater.SuperVar(page, content, _Field1Cst);
            	}
				else if (Field1IF != null)
				{
					f1 = (IComparable)FetchCondition(_Conditions, Field1IF).Resolve(formater, page, content);
				}
				if (_Field2Cst != null)
            	{
            		f2 = formater.SuperVar(page, content, _Field2Cst);
            	}
				else if (Field2IF != null)
				{
					f2 = (IComparable)FetchCondition(_Conditions, Field2IF).Resolve(formater, page, content);
				}
        	}
        	// A null side 1 sorts below every value: Equal holds only if side 2 is also null,
        	// Greater is false, LessOrEqual is true, and Less holds when side 2 is set.
        	switch (_Operator)
        	{
        		case VReport.Constantes.ConditionOperator.Equal: 
        			return (f1 == null ? f2 == null : f1.CompareTo(f2) == 0);
        		case VReport.Constantes.ConditionOperator.Different: 
        			return (f1 == null ? f2 != null : f1.CompareTo(f2) != 0);
        		case VReport.Constantes.ConditionOperator.GreaterOrEqual: 
        			return (f1 == null ? f2 == null : f1.CompareTo(f2) >= 0);
        		case VReport.Constantes.ConditionOperator.Greater: 
        			return (f1 == null ? false : f1.CompareTo(f2) > 0);
        		case VReport.Constantes.ConditionOperator.LessOrEqual: 
        			return (f1 == null ? true : f1.CompareTo(f2) <= 0);
        		case VReport.Constantes.ConditionOperator.Less: 
        			return (f1 == null ? f2 != null : f1.CompareTo(f2) < 0);
        		// Side 2 is ignored. The first non-null value returns true, and later calls return
        		// true only when the value differs from the stored one; for example, rows A, A, B
        		// give true, false, true.
        		case VReport.Constantes.ConditionOperator.RecordChanged:
        			if (_Field1 == null || f1 == null) return false;
        			if (_LastField1ValueForChangeMonitoring == null || f1.CompareTo(_LastField1ValueForChangeMonitoring) != 0)
        			{
        				_LastField1ValueForChangeMonitoring = f1;
        				return true;
        			}
        			return false;
        		// A missing operand counts as true, so it does not change the AND. Only a boxed
        		// boolean true counts as true, so any other value counts as false.
        		case VReport.Constantes.ConditionOperator.And:
        			if (f1 == null) f1 = true;
        			if (f2 == null) f2 = true;
        			return f1.Equals(true) && f2.Equals(true);
        		// A missing operand counts as false, so it does not change the OR.
        		case VReport.Constantes.ConditionOperator.Or:
        			if (f1 == null) f1 = false;
        			if (f2 == null) f2 = false;
        			return f1.Equals(true) || f2.Equals(true);
        		default: throw new NotSupportedException(LoadResources.LoadPack.Translate("Opération non supportée !"));
        	}
        }

        /// <summary>
        /// Returns the first condition whose Id matches exactly, or null for a null or empty Id, a
        /// null array or no match. It stores the array on the match so that match's own nested
        /// lookups in Resolve search the same set.
        /// </summary>
        internal static CRCondition FetchCondition(CRCondition[] conditions, string idCondition)
        {
        	if (idCondition == null || idCondition == "") return null;
			if (conditions == null) return null;
        	foreach (CRCondition c in conditions)
        	{
        		if (c._Id == idCondition) 
        		{
        			c._Conditions = conditions;
        			return c;
        		}
        	}
        	return null;
        }
    }
}
